/*
 * Pairs a defect's pixel center point with its drawn label.
 */
using System.Drawing;

namespace RenderingPresentation
{
    public class DefectCenter
    {
        public Point center;
        public LabelDescription label;
    }
}
