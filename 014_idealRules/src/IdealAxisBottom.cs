/*
 * Axis for the bottom edge; its scale is drawn with Top orientation.
 */
using System.Windows.Forms;

namespace idealRules
{
	public class IdealAxisBottom : IdealAxisControl
	{
		public IdealAxisBottom() : base(ObjectAlignment.Bottom) { }
	}
}
