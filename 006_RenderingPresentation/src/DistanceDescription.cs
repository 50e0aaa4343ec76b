/*
 * Holds a two-point pixel measurement with its label; center is the integer midpoint, so (0,0) and
 * (5,3) give (2,1).
 */
using System.Drawing;

namespace RenderingPresentation
{
    public class DistanceDescription
    {
        public bool isFull;
        public Point position1;
        public Point position2;
        public LabelDescription label = new LabelDescription();
        public Point center{get{return new Point((position1.X+position2.X)/2,(position1.Y+position2.Y)/2);}}
    }
}
