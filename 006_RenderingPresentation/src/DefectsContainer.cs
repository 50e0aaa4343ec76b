using System;
using System.Drawing;

namespace RenderingPresentation
{
    /// <summary>
    /// Maps detected defects from the data bitmap to the display size, draws their centres and
    /// finds the defect under a display point.
    /// </summary>
    public class DefectsContainer
    {
        public int Width;
        public int Height;
        protected int dataWidth;
        protected int dataHeight;

        public MassCenterEnum DefectAlgorithm;
        public int DefectSizeThreshold;

        protected ushort[,] defectsMesh;
        protected PointF[] defectsCoordinates;
        protected Rectangle[] defectsSizes;
        /// <summary>
        /// Display pixels per data pixel, e.g. Width 800 over a 400 wide bitmap gives 2; both are 0
        /// / 0 until ProcessBitmap sets the data size.
        /// </summary>
        protected float scaleX { get { return (float)(Width) / (float)dataWidth; } }
        protected float scaleY { get { return (float)(Height) / (float)dataHeight; } }
        protected Pen penCenter = new Pen(new SolidBrush(Color.White), 1);


        public DefectsContainer()
        {
        }

        /// <summary>
        /// Draws crosses on DrawingGraphics according to calculated defect center.
        /// </summary>
        public void DrawDefectCenters(Graphics gr)
        {
            // Needs ProcessBitmap to have run first, since the defect arrays are filled only
            // there.
            for (int q = 0; q < defectsCoordinates.GetLength(0); q++)
            {
                int x = (int)(defectsCoordinates[q].X * scaleX);
                int y = (int)(defectsCoordinates[q].Y * scaleY);
                gr.DrawLine(penCenter, new Point(x - 3, y), new Point(x + 3, y));
                gr.DrawLine(penCenter, new Point(x, y - 3), new Point(x, y + 3));
            }
        }

        /// <summary>
        /// Stores the bitmap size for scaling and fills the mesh, centre and size arrays through
        /// the out parameters.
        /// </summary>
        public Bitmap ProcessBitmap(Bitmap defectBmp)
        {
            dataWidth = defectBmp.Width;
            dataHeight = defectBmp.Height;
            return DefectAnalysis.BitmapDefectsAndItsCharacteristics(defectBmp, DefectAlgorithm, DefectSizeThreshold, out defectsMesh, out defectsCoordinates, out defectsSizes);
        }
        /// <summary>
        /// Returns defect index, where mouse has clicked. 0 if no defect found.
        /// </summary>
        public int FindDefectCenter(Point mouseLocation, out Point defectCenter)
        {
            // Turns the display point back into data coordinates; the value is rounded down so
            // that it stays inside the mesh.
            int pixX = (int)Math.Floor(mouseLocation.X / scaleX);
            int pixY = (int)Math.Floor(mouseLocation.Y / scaleY);
            // Mesh values are 1-based defect numbers with 0 meaning none, hence the q - 1 index
            // into the arrays.
            int q = (int)defectsMesh[pixX, pixY];
            if (q == 0) defectCenter = mouseLocation;
            else defectCenter = new Point((int)(defectsCoordinates[q - 1].X * scaleX), (int)(defectsCoordinates[q - 1].Y * scaleY));
            return q;
        }
        /// <summary>
        /// Returns defect size, where mouse has clicked. 0 if no defect found.
        /// </summary>
        public int FindDefectSize(Point mouseLocation, out Rectangle defectSize)
        {
            // Same display to data mapping and 1-based lookup as FindDefectCenter; when nothing is
            // found an empty rectangle is returned.
            int pixX = (int)Math.Floor(mouseLocation.X / scaleX);
            int pixY = (int)Math.Floor(mouseLocation.Y / scaleY);
            int q = defectsMesh[pixX, pixY];
            if (q == 0) defectSize = new Rectangle();
            else defectSize = new Rectangle((int)(defectsSizes[q - 1].X * scaleX), (int)(defectsSizes[q - 1].Y * scaleY),
                (int)(defectsSizes[q - 1].Width * scaleX), (int)(defectsSizes[q - 1].Height * scaleY));
            return q;
        }
    }

}
