/*
 * Axis for the top edge; its scale uses Bottom orientation.
 */
using System.Windows.Forms;

namespace idealRules
{
	public class IdealAxisTop : IdealAxisControl
	{
		public IdealAxisTop() : base(ObjectAlignment.Top) { }
    }
}
