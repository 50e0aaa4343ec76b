/*
 * Axis for the left edge; its scale uses Right orientation.
 */
using System.Windows.Forms;

namespace idealRules
{
	public class IdealAxisLeft : IdealAxisControl
	{
		public IdealAxisLeft() : base(ObjectAlignment.Left) { }
	}
}
