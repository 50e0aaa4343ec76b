/*
 * Holds a label's text, font and bounding rectangle: text is value alone when name is empty,
 * otherwise value then name; ComputeForm measures that text on a temporary 1×1 bitmap and places
 * the rectangle at loc.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace RenderingPresentation
{
    public class LabelDescription
    {
        public string name = "";
        public string value;
        public string text{get{ return (name == "") ? value : value + "; " + name; }}
        public Rectangle form;
        public Font font;
        public void ComputeForm(Point loc)
        {
            using(Bitmap bm = new Bitmap(1, 1))
                using (Graphics gr = Graphics.FromImage(bm))
                {
                    Size size = gr.MeasureString(text, font).ToSize();
                    form = new Rectangle(loc, size);
                }
        }
    }
}
