/*
 * Shows a one-line strip with a dimensions label, the size and spacing of each axis X, Y and Z,
 * and an optional extra text per axis. The setters store preformatted strings in fields and call
 * Refresh. The Paint handler then draws everything left to right, measuring each string to place
 * the next one. X and Y colors swap through SwapColor, while Z stays green. Reset restores zero
 * values and clears the extra texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ViewerControls
{
    public class DataSetInfoControl : UserControl
    {
        /// <summary>
        /// Number of decimal places kept when SetSizeInfo rounds sizes and spacings.
        /// </summary>
        private int CommaDigits = 2;

        /// <summary>
        /// Hold "size (spacing) " without the unit. The XValue, YValue and ZValue properties append
        /// mmLabel at paint time, so a language change updates the unit without needing new values.
        /// </summary>
        protected String xValue, yValue, zValue;
        protected String mmLabel = "mm";
        protected String spacingLabel = "   Size (Spacing):";
        /// <summary>
        /// Extra per-axis texts. The Paint handler draws each one only when it is not String.Empty.
        /// </summary>
        protected String xInfo = String.Empty;
        protected String yInfo = String.Empty;
        protected String zInfo = String.Empty;

        protected Font fontLabel = new Font("Century Gothic", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);
        protected Font fontValues = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Pixel);

        protected String xLabel = "X";
        protected String yLabel = "Y";
        protected String zLabel = "Z";

        protected String XValue { get { return xValue + mmLabel; } }
        protected String YValue { get { return yValue + mmLabel; } }
        protected String ZValue { get { return zValue + mmLabel; } }

        private SolidBrush blackBrush = new SolidBrush(Color.Black);
        private SolidBrush redBrush = new SolidBrush(Color.Red);
        private SolidBrush greenBrush = new SolidBrush(Color.Green);
        private SolidBrush blueBrush = new SolidBrush(Color.Blue);

        /// <summary>
        /// When true, X is drawn red and Y blue; when false, X is blue and Y red.
        /// </summary>
        private bool swapColor;
        
        /// <summary>
        /// InitializeComponent must run first, because it sets the Font that the Paint handler
        /// measures the spacing label with and hooks up that handler.
        /// </summary>
        public DataSetInfoControl()
        {
            InitializeComponent();
            Reset();
        }

        #region Public functions

        public void SetSizeInfo(float sizeX, float sizeY, float sizeZ, float spacingX, float spacingY, float spacingZ)
        {
            // Example: sizeX 12.3456 and spacingX 0.1 give "12.35 (0.1) ", shown as "12.35 (0.1)
            // mm". ToString follows the current culture's decimal separator.
            xValue = ((float)Math.Round(sizeX, CommaDigits)).ToString() + " (" + ((float)Math.Round(spacingX, CommaDigits)).ToString() + ") ";
            yValue = ((float)Math.Round(sizeY, CommaDigits)).ToString() + " (" + ((float)Math.Round(spacingY, CommaDigits)).ToString() + ") ";
            zValue = ((float)Math.Round(sizeZ, CommaDigits)).ToString() + " (" + ((float)Math.Round(spacingZ, CommaDigits)).ToString() + ") ";

            this.Refresh();
        }

        public void SetXInfo(String info)
        {
            xInfo = info;
            this.Refresh();
        }

        public void SetYInfo(String info)
        {
            yInfo = info;
            this.Refresh();
        }

        public void SetZInfo(String info)
        {
            zInfo = info;
            this.Refresh();
        }

        /// <summary>
        /// Refresh happens once, inside ResetInfo, after all fields are set.
        /// </summary>
        public void Reset()
        {
            xValue = "0 (0) "; 
            yValue = "0 (0) ";
            zValue = "0 (0) ";

            swapColor = false;
            ResetInfo();
        }

        public void ResetXInfo()
        {
            xInfo = String.Empty;
            this.Refresh();
        }

        public void ResetYInfo()
        {
            yInfo = String.Empty;
            this.Refresh();
        }

        public void ResetZInfo()
        {
            zInfo = String.Empty;
            this.Refresh();
        }

        public void ResetInfo()
        {
            xInfo = String.Empty;
            yInfo = String.Empty;
            zInfo = String.Empty;
            this.Refresh();
        }

        public void UpdateGuiLanguage()
        {
            // Keeps the three leading spaces of the default label, so the layout matches before
            // and after a language change.
            spacingLabel = "   " + Dictionary.Languages.Process.GuiResource.Dimensions + " (" + Dictionary.Languages.Process.GuiResource.Spacings + "):";
            
            xLabel = "X";
            yLabel = "Y";
            zLabel = "Z";
            mmLabel = Dictionary.Languages.Unit.GuiResource.mm;
            this.Refresh();
        }

        /// <summary>
        /// Write-only. xBrush and yBrush read the flag at paint time.
        /// </summary>
        public bool SwapColor
        {
            set
            {
                swapColor = value;
                this.Refresh();
            }
        }
        #endregion

        private SolidBrush xBrush
        {
            get 
            {
                if (swapColor) return redBrush;
                else return blueBrush;   
            }
        }

        private SolidBrush yBrush
        {
            get 
            {
                if (swapColor) return blueBrush;
                else return redBrush;
            }
        }

        private SolidBrush zBrush
        {
            get { return greenBrush; }
        }

        #region Private functions

        /// <summary>
        /// Layout uses a running x offset: each string is drawn at textPos, then textPos grows by
        /// its measured width plus a gap. The gap is 5 after a label, 20 after a value, 30 before
        /// the info texts and 15 between them. Each value is drawn in the same brush as its axis
        /// label.
        /// </summary>
        private void DataSetInfoControl_Paint(object sender, PaintEventArgs e)
        {
            // Uses the control Font set in InitializeComponent, not fontLabel.
            e.Graphics.DrawString(spacingLabel, Font, blackBrush, new PointF(0, 1));
            int textPos = (int)e.Graphics.MeasureString(spacingLabel, Font).Width + 30;

            e.Graphics.DrawString(xLabel, fontLabel, xBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(xLabel, fontLabel).Width + 5;
            e.Graphics.DrawString(XValue, fontValues, xBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(XValue, fontValues).Width + 20;

            e.Graphics.DrawString(yLabel, fontLabel, yBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(yLabel, fontLabel).Width + 5;
            e.Graphics.DrawString(YValue, fontValues, yBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(YValue, fontValues).Width + 20;

            e.Graphics.DrawString(zLabel, fontLabel, zBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(zLabel, fontLabel).Width + 5;
            e.Graphics.DrawString(ZValue, fontValues, zBrush, new Point(textPos, 2));
            textPos += (int)e.Graphics.MeasureString(ZValue, fontValues).Width + 30;

            // Empty info texts are skipped entirely, so later ones move left rather than leaving a
            // gap.
            if (xInfo != String.Empty)
            {
                e.Graphics.DrawString(xInfo, fontValues, xBrush, new Point(textPos, 2));
                textPos += (int)e.Graphics.MeasureString(xInfo, fontValues).Width + 15;
            }

            if (yInfo != String.Empty)
            {
                e.Graphics.DrawString(yInfo, fontValues, yBrush, new Point(textPos, 2));
                textPos += (int)e.Graphics.MeasureString(yInfo, fontValues).Width + 15;
            }

            if (zInfo != String.Empty)
            {
                e.Graphics.DrawString(zInfo, fontValues, zBrush, new Point(textPos, 2));
                textPos += (int)e.Graphics.MeasureString(zInfo, fontValues).Width + 30;
            }

        }

        #region Windows standard generated stuff

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode None and pixel-sized fonts keep the drawn layout at fixed pixel sizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DataSetInfoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Font = new System.Drawing.Font("Century Gothic", 14.67F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "DataSetInfoControl";
            this.Size = new System.Drawing.Size(698, 20);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DataSetInfoControl_Paint);
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
