/*
 * Paints a small square with a light yellow fill, a black frame and a diagonal from the top-left
 * corner to the bottom-right corner, with the X label above the diagonal and the Y label below it.
 * Each label's colour comes from its text. Swap exchanges the two strings but requests no repaint,
 * so the new order appears on the next paint.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RenderingPresentation
{
    public class AxisLabel : UserControl
    {
        private string xLabel;
        private string yLabel;

        /// <summary>
        /// Creates a new AxisLabels.
        /// </summary>
        public AxisLabel()
        {
            // Layout is suspended while size and the paint handler are set, then resumed with
            // false so no immediate layout pass runs.
            this.SuspendLayout();

            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "AxisLabel";
            // The 25 by 25 pixel size matches the label offsets of 2 and 12 and the 12-pixel font
            // used when painting.
            this.Size = new Size(25, 25);

            this.Paint += new PaintEventHandler(AxisLabel_Paint);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets/sets X label.
        /// </summary>
        public string XLabel
        {
            get { return xLabel; }
            set { xLabel = value; }
        }
        /// <summary>
        /// Gets/sets Y label.
        /// </summary>
        public string YLabel
        {
            get { return yLabel; }
            set { yLabel = value; }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "x" or a null label falls to the default black.
        /// </summary>
        private Color LabelToColor(string label)
        {
            switch (label)
            {
                case ("X"): return Color.Blue;
                case ("Y"): return Color.Red;
                case ("Z"): return Color.LimeGreen;
                default: return Color.Black;
            }
        }

        private void AxisLabel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(Color.LightYellow), 0, 0, this.Width, this.Height);

            //frame
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f), new Point(0, 0), new Point(Width, 0));
            // The right and bottom edges use Width - 1 and Height - 1 because a line at Width or
            // Height would lie outside the client area.
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f), new Point(0, 0), new Point(0, Height));
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f), new Point(Width - 1, 0), new Point(Width - 1, Height));
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f), new Point(0, Height - 1), new Point(Width, Height - 1));

            // Draw a diagonal line.
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black), 1.0f), new Point(0, 0), new Point(Width, Height));

            //labels
            e.Graphics.DrawString(xLabel, new Font("Tahoma", 12, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(LabelToColor(xLabel)), 12, 2);
            // Y is drawn at (2, 12) and X at (12, 2), which puts them on opposite sides of the
            // diagonal.
            e.Graphics.DrawString(yLabel, new Font("Tahoma", 12, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(LabelToColor(yLabel)), 2, 12);
        }

        /// <summary>
        /// Swaps X and Y labels.
        /// </summary>
        public void Swap()
        {
            string temp = xLabel;
            xLabel = yLabel;
            yLabel = temp;
        }        
    }
}
