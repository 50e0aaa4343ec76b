/*
 * Names the side of its area that a scale is drawn along.
 */
using System.Windows.Forms;
namespace idealRules
{    
    public enum ObjectAlignment
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
