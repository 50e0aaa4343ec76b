using System.Drawing;

namespace RenderingPresentation
{
    /// <summary>
    /// Rectangle of a size annotation paired with its label.
    /// </summary>
    public class SizeDescription
    {
        public Rectangle sizeForm;
        public LabelDescription label;
    }
}
