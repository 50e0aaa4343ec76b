using System;
using System.Windows.Forms;
using idealRules;
using System.Drawing;

namespace RenderingPresentation
{
    /// <summary>
    /// Owns the horizontal and vertical rulers plus the corner label, and tracks rotation in
    /// quarter turns (0 to 3) and the two flip flags.
    /// </summary>
    public class IdealAxisContainer
    {
        protected int scaleThickness;
        protected IdealAxisControl XScale;
        protected IdealAxisControl YScale;
        public AxisLabel XYLabel;
        public int rotationNumber;
        public bool isHFlipped;
        public bool isVFlipped;

        /// <summary>
        /// Returns an array of controls in form: x Scale, y Scale, XY label
        /// </summary>
        public Control[] Controls
        {
            get
            {
                return new Control[] { this.XScale, this.YScale, this.XYLabel };
            }
        }

        /// <summary>
        /// Creates a new axis container.
        /// </summary>
        /// <param name="scaleThickness"></param>
        /// <param name="xlabel"></param>
        /// <param name="ylabel"></param>
        public IdealAxisContainer(int scaleThickness, string xlabel, string ylabel)
        {
            this.scaleThickness = scaleThickness;

            this.XScale = CreateScale(ObjectAlignment.Top);
            this.YScale = CreateScale(ObjectAlignment.Left);

            this.XYLabel = new AxisLabel();
            this.XYLabel.Dock = DockStyle.None;
            this.XYLabel.BringToFront();
            this.XYLabel.XLabel = xlabel;
            this.XYLabel.YLabel = ylabel;
        }
        /// <summary>
        /// Range starts at 0..0 until SetSizes is called, so SizeX and SizeY are 0 for a new scale.
        /// </summary>
        protected IdealAxisControl CreateScale(ObjectAlignment orient)
        {
            IdealAxisControl result = new IdealAxisControl(orient);
            result.Dock = DockStyle.None;
            result.SetMinMaxValue(0, 0);
            result.AxisColor = Color.LightYellow;
            result.DecreaseBorders = true;
            result.BringToFront();
            return result;
        }

        /// <summary>
        /// Places scales to an area beginning at offset to actual area.
        /// </summary>
        public void PlaceScales(int width, int height, int offset)
        {
            // The X ruler starts after the corner label and the Y ruler starts below it, so the
            // label fills the scaleThickness square at the top-left.
            this.XScale.Size = new Size(width - scaleThickness, scaleThickness);
            this.XScale.Location = new Point(scaleThickness, offset);
            this.YScale.Size = new Size(scaleThickness, height - offset - scaleThickness);
            this.YScale.Location = new Point(0, offset + scaleThickness);            
            this.XYLabel.Location = new Point(0, offset);
            this.XScale.Refresh();
            this.YScale.Refresh();
        }
        /// <summary>
        /// Places scale to an area beginning at offset to actual area. It moves scale to the center and scales to special ratio.
        /// </summary>
        public void PlaceScales(int width, int height, int offset, double scale)
        {
            // Sizes the rulers by value range divided by scale, e.g. a range of 400 at scale 2
            // gives a 200 pixel ruler, centred in the space left after the corner.
            this.XScale.Size = new Size((int)((double)this.SizeX / scale), scaleThickness);
            this.XScale.Location = new Point(scaleThickness + (width - scaleThickness - XScale.Width) / 2, offset);
            this.YScale.Size = new Size(scaleThickness, (int)((double)this.SizeY / scale));
            this.YScale.Location = new Point(0, offset + scaleThickness + (height - offset - scaleThickness - YScale.Height) / 2);
        }
        /// <summary>
        /// Sets min and max sizes for both scales.
        /// </summary>
        public void SetSizes(double xmin, double xmax, double ymin, double ymax)
        {
            XScale.SetMinMaxValue(xmin, xmax);
            YScale.SetMinMaxValue(ymin, ymax);
        }
        
        /// <summary>
        /// Returns absolute value of x size.
        /// </summary>
        public double SizeX { get { return Math.Abs(XScale.MaxValue - XScale.MinValue); } }
        /// <summary>
        /// Returns absolute value of y size.
        /// </summary>
        public double SizeY { get { return Math.Abs(YScale.MaxValue - YScale.MinValue); } }

        /// <summary>
        /// Returns image containing x scale.
        /// </summary>
        public Bitmap GetXScaleImage()
        {
            Bitmap xBmp = new Bitmap(XScale.Width, XScale.Height);
            XScale.DrawToBitmap(xBmp, XScale.ClientRectangle);
            return xBmp;
        }
        /// <summary>
        /// Returns image containing y scale.
        /// </summary>
        public Bitmap GetYScaleImage()
        {
            Bitmap yBmp = new Bitmap(YScale.Width, YScale.Height);
            YScale.DrawToBitmap(yBmp, YScale.ClientRectangle);
            return yBmp;
        }
        /// <summary>
        /// Returns image containing x and y labels.
        /// </summary>
        public Bitmap GetXYLabelImage()
        {
            Bitmap xyBmp = new Bitmap(XYLabel.Width, XYLabel.Height);
            XYLabel.DrawToBitmap(xyBmp, XYLabel.ClientRectangle);
            return xyBmp;
        }

        /// <summary>
        /// Holds a ruler's min and max so the two rulers can exchange ranges without one
        /// overwriting the other first.
        /// </summary>
        private class ScaleInfo
        {            
            public double minValue;
            public double maxValue;

            public void SwapValues()
            {
                double toswap = minValue;
                minValue = maxValue;
                maxValue = toswap;
            }
            public static ScaleInfo GetScaleInfo(IdealAxisControl scale)
            {
                ScaleInfo info = new ScaleInfo();
                info.minValue = scale.MinValue;
                info.maxValue = scale.MaxValue;
                return info;
            }
            public static void SetScaleInfo(IdealAxisControl scale, ScaleInfo scaleInfo)
            {
                scale.SetMinMaxValue(scaleInfo.minValue, scaleInfo.maxValue);
            }
        }

        /// <summary>
        /// Rotate scale rulers clockwise.
        /// </summary>
        public void RotateClockwise()
        {
            //now rotate inside
            bool temp = isHFlipped;
            // A quarter turn turns horizontal into vertical, so the two flip flags trade places.
            this.isHFlipped = this.isVFlipped;
            this.isVFlipped = temp;
            // Adding 1 modulo 4 keeps rotationNumber in 0..3; e.g. 3 becomes 0.
            this.rotationNumber = (this.rotationNumber + 1) % 4;
            _RotateClockwise();
        }
        /// <summary>
        /// Rotate scale rulers anticlockwise.
        /// </summary>
        public void RotateAnticlockwise()
        {
            //now rotate inside
            bool temp = isHFlipped;
            this.isHFlipped = this.isVFlipped;
            this.isVFlipped = temp;
            // Adding 3 modulo 4 is one step back without going negative; e.g. 0 becomes 3.
            this.rotationNumber = (this.rotationNumber + 3) % 4;
            _RotateAnticlockwise();
        }
        /// <summary>
        /// Flips horizontaly without changing rotation number.
        /// </summary>
        public void FlipHorizontal()
        {
            this.isHFlipped = !isHFlipped;            
            _FlipHorizontal();
        }
        /// <summary>
        /// Flips vertically without changing rotation number.
        /// </summary>
        public void FlipVertical()
        {
            this.isVFlipped = !isVFlipped;
            _FlipVertical();
        }

        /// <summary>
        /// Moves everything back to default state.
        /// </summary>
        public void ResetRotation()
        {
            // Flips are undone first, then rotation; each undo step calls the private helpers
            // directly so the flags and rotationNumber are cleared explicitly here.
            if (isHFlipped)
            {
                _FlipHorizontal();
                this.isHFlipped = false;
            }
            if (isVFlipped)
            {
                _FlipVertical();
                this.isVFlipped = false;
            }

            // Each anticlockwise quarter turn undoes one clockwise step, so rotationNumber steps
            // count down to 0.
            if (rotationNumber > 0)
                while (rotationNumber != 0)
                {
                    _RotateAnticlockwise();
                    rotationNumber--;
                }
        }

        /// <summary>
        /// After a clockwise turn the X ruler takes the old Y range reversed and the Y ruler takes
        /// the old X range unchanged.
        /// </summary>
        private void _RotateClockwise()
        {
            IdealAxisContainer.ScaleInfo sX = IdealAxisContainer.ScaleInfo.GetScaleInfo(XScale);
            IdealAxisContainer.ScaleInfo sY = IdealAxisContainer.ScaleInfo.GetScaleInfo(YScale);
            sY.SwapValues();
            IdealAxisContainer.ScaleInfo.SetScaleInfo(XScale, sY);
            IdealAxisContainer.ScaleInfo.SetScaleInfo(YScale, sX);

            this.XYLabel.Swap();
        }
        /// <summary>
        /// Mirror of the clockwise turn: the old X range is reversed before it goes to the Y ruler,
        /// and X takes the old Y range as is.
        /// </summary>
        private void _RotateAnticlockwise()
        {
            IdealAxisContainer.ScaleInfo sX = IdealAxisContainer.ScaleInfo.GetScaleInfo(XScale);
            IdealAxisContainer.ScaleInfo sY = IdealAxisContainer.ScaleInfo.GetScaleInfo(YScale);
            sX.SwapValues();
            IdealAxisContainer.ScaleInfo.SetScaleInfo(XScale, sY);
            IdealAxisContainer.ScaleInfo.SetScaleInfo(YScale, sX);

            this.XYLabel.Swap();
        }
        /// <summary>
        /// A flip just reverses the ruler by swapping its min and max.
        /// </summary>
        private void _FlipHorizontal()
        {
            IdealAxisContainer.ScaleInfo sX = IdealAxisContainer.ScaleInfo.GetScaleInfo(XScale);
            sX.SwapValues();
            IdealAxisContainer.ScaleInfo.SetScaleInfo(XScale, sX);
        }
        private void _FlipVertical()
        {
            IdealAxisContainer.ScaleInfo sY = IdealAxisContainer.ScaleInfo.GetScaleInfo(YScale);
            sY.SwapValues();
            IdealAxisContainer.ScaleInfo.SetScaleInfo(YScale, sY);
        }

        /// <summary>
        /// Returns actual axis position of some value on X axis.
        /// </summary>
        public int GetPositionX(double val)
        {
            return XScale.GetCurrentPosition(val);
        }

        /// <summary>
        /// Returns actual axis position of some value on Y axis.
        /// </summary>
        public int GetPositionY(double val)
        {
            return YScale.GetCurrentPosition(val);
        }

        /// <summary>
        /// Returns actual (user-seen) value on X axis.
        /// </summary>
        public float GetValueX(int pos)
        {
            return (float)XScale.GetCurrentValue(pos);
        }
        /// <summary>
        /// Returns actual (user-seen) value on Y axis.
        /// </summary>
        public float GetValueY(int pos)
        {
            return (float)YScale.GetCurrentValue(pos);
        }

        /// <summary>
        /// Returns user-seen size in X axis direction of one display pixel.
        /// </summary>
        public float DisplayToWorldX
        {
            // The value change over one pixel; the sign is negative when the ruler runs from high
            // to low, as after a flip.
            get { return (float)(GetValueX(1) - GetValueX(0)); }
        }
        /// <summary>
        /// Returns user-seen size in Y axis direction of one display pixel.
        /// </summary>
        public float DisplayToWorldY
        {
            get { return (float)(GetValueY(1) - GetValueY(0)); }
        }
        /// <summary>
        /// Resets all rotations flips etc.
        /// </summary>
        public void Reset()
        {
            rotationNumber = 0;
            isHFlipped = false;
            isVFlipped = false;
        }
    }

}
