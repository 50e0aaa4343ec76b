/*
 * Axis for the right edge; its scale uses Left orientation.
 */
using System.Windows.Forms;

namespace idealRules
{
	public class IdealAxisRight : IdealAxisControl
	{
		public IdealAxisRight() : base(ObjectAlignment.Right) { }
	}
}
