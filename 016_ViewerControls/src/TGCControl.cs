/*
 * Draws a vertical slider for TGC in dB per length unit inside SliderArea and lets the user drag
 * its cursor, announcing changes through TgcChangedEvent. actualTgc keeps the value to restore,
 * visibleTgc the one drawn and dragged; ActivateTgc and DeactivateTgc swap between them when MIP,
 * 3D or ISO mode is chosen. Values map linearly between tgcBegin..tgcEnd and the slider height
 * inside a margin, so the cursor is placed again after every resize. DeactivateEvents freezes all
 * mouse handling.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ViewerControls
{
    public partial class TGCControl : UserControl
    {
        /* Operation modes */

        private bool isFreezed;

        /* Displayed data */

        private bool tgcEnabled;

        /// <summary>
        /// Value to restore when TGC is enabled; DeactivateTgc copies the last visible value here.
        /// </summary>
        private int actualTgc;

        /// <summary>
        /// Value drawn on the cursor and changed by dragging; 0 while TGC is disabled.
        /// </summary>
        private int visibleTgc;

        /* Variables used for positioning controls */

        // Highest and lowest have cursor partially outside this area to facilitate interaction
        private int CursorMargin = 7;

        /// <summary>
        /// Only the scale labels; dragged values are not snapped to them.
        /// </summary>
        private int[] tgcValues = { -5, 0, 5, 10, 15, 20, 25, 30 };  // must be in ascending order

        /// <summary>
        /// Lowest value, at the bottom of the track; it has no label.
        /// </summary>
        private int tgcBegin = -10;

        /// <summary>
        /// Highest value, at the top of the track.
        /// </summary>
        private int tgcEnd = 30;

        /// <summary>
        /// Y pixel of the cursor tip, shared by hit testing and drawing.
        /// </summary>
        private int tgcCursorPosition;

        /* Variables used for displaying mouse dragging behaviour */

        private bool isDraggingTgc;

        /* Variables used for drawing */

        private SolidBrush blackBrush = new SolidBrush(Color.Black);

        private SolidBrush lightgrayBrush = new SolidBrush(Color.LightGray);

        private SolidBrush grayBrush = new SolidBrush(Color.Gray);

        private SolidBrush darkgrayBrush = new SolidBrush(Color.DarkGray);

        private Pen blackBorderPen = new Pen(Color.Black);

        private Pen blackScalePen = new Pen(Color.Black, 2.0f);

        private Font cursorFont = new Font("Tahoma", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);

        private Font labelFont = new Font("Tahoma", 10.67f, FontStyle.Regular, GraphicsUnit.Pixel);

        /*************************************/

        /// <summary>
        /// Constructor.
        /// </summary>
        public TGCControl()
        {
            InitializeComponent();

            tgcCursorPosition = ConvertTgcValueToCursorPosition(0);

            // Places the cursor from visibleTgc, still 0 here, for the designer size and repaints.
            AdjustSizes();
        }

        /// <summary>
        /// Activate events.
        /// </summary>
        public void ActivateEvents()
        {
            // Mouse handling is active from construction because isFreezed starts false.
            isFreezed = false;
        }

        /// <summary>
        /// Deactivate events.
        /// </summary>
        public void DeactivateEvents()
        {
            isFreezed = true;
        }

        /// <summary>
        /// TGC property.
        /// </summary>
        public int TGC
        {
            // Only stores the value; it becomes visible when ActivateTgc runs while TGC is
            // disabled.
            set { actualTgc = value; }
            // Returns the drawn value, 0 while TGC is disabled.
            get { return visibleTgc; }
        }

        /*************************************/

        private int AreaHeight
        {
            // Track height without the top and bottom margins; a 582-pixel area gives 568.
            get { return SliderArea.Height - 2 * CursorMargin; }
        }

        /// <summary>
        /// Higher values map upward from the track bottom by 568 / 40 = 14.2 pixels per unit. Value
        /// 1 gives 575 - (int)(14.2 * 11) = 575 - 156 = 419; tgcBegin gives 575.
        /// </summary>
        private int ConvertTgcValueToCursorPosition(int value)
        {
            // Mapping from value > CursorPosition: 

            return CursorMargin + AreaHeight -
                (int)(((float)AreaHeight / (float)tgcRange) * (value - tgcBegin));
        }

        /// <summary>
        /// Inverse mapping measured down from tgcEnd, truncated by the (int) cast. Pixel 419 gives
        /// 30 - (int)(0.0704 * 412) = 30 - 29 = 1.
        /// </summary>
        private int ConvertTgcCursorPositionToValue(int cursorPosition)
        {
            // Mapping from CursorPosition > value

            return tgcEnd - (int)(((float)tgcRange / (float)AreaHeight) * (cursorPosition - CursorMargin));
        }

        /// <summary>
        /// Value span of the slider, 40 with the current bounds.
        /// </summary>
        private int tgcRange
        {
            get { return (tgcEnd - tgcBegin); }
        }

        /// <summary>
        /// Raised when the TGC value is changed by dragging the cursor; the flag tells whether dragging is still in progress.
        /// </summary>
        public event Action<int, bool> TgcChangedEvent;

        /*************************************/

        private int AdjustTgcCursorPosition(int y)
        {
            if (y < CursorMargin) return CursorMargin;
            // Clamping to the track keeps dragged values within about tgcBegin..tgcEnd.
            if (y > SliderArea.Height - CursorMargin) return (SliderArea.Height - CursorMargin);
            return y;
        }

        /*************************************/

        private void SliderArea_MouseDown(object sender, MouseEventArgs e)
        {
            // A drag begins only on a left press within 4 pixels of the cursor tip, with events
            // active and TGC enabled.
            if (!isFreezed && (e.Button == MouseButtons.Left) && (e.Y > tgcCursorPosition - 5) && (e.Y < tgcCursorPosition + 5) && tgcEnabled)
            {
                isDraggingTgc = true;
            }
        }

        private void SliderArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                // During a drag the value is derived from the clamped pixel, sent with true to
                // mark the drag as ongoing, then repainted.
                if (isDraggingTgc)
                {
                    tgcCursorPosition = AdjustTgcCursorPosition(e.Y);
                    visibleTgc = ConvertTgcCursorPositionToValue(tgcCursorPosition);
                    TgcChangedEvent(visibleTgc, true);
                    Refresh();
                }
                else if ((e.Y > tgcCursorPosition - 5) && (e.Y < tgcCursorPosition + 5) && tgcEnabled)
                {
                    // Same 4-pixel band as the MouseDown hit test, so the resize cursor marks
                    // where a drag can start.
                    Cursor = Cursors.SizeNS;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void SliderArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isFreezed && isDraggingTgc)
            {
                isDraggingTgc = false;
                // Sends the last dragged value again with false to mark the drag as finished.
                TgcChangedEvent(visibleTgc, false);
            }
        }

        /*************************************/

        private SolidBrush cursorFillBrush(bool enabled)
        {
            // Enabled: dark gray fill with black text; disabled: light gray fill with gray text.
            if (enabled)
                return darkgrayBrush;
            else
                return lightgrayBrush;
        }

        private SolidBrush cursorLabelBrush(bool enabled)
        {
            if (enabled)
                return blackBrush;
            else
                return grayBrush;
        }

        private void DrawTgcBackground(Graphics gr)
        {
            // When enabled, the margin bands are drawn lighter than the track; when disabled, the
            // whole area is light gray.
            if (tgcEnabled)
            {
                Rectangle BackgroundArea = new Rectangle(0, CursorMargin, SliderArea.Width, AreaHeight);
                gr.FillRectangle(darkgrayBrush, BackgroundArea);

                Rectangle UpperArea = new Rectangle(0, 0, SliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, UpperArea);

                Rectangle LowerArea = new Rectangle(0, SliderArea.Height - CursorMargin, SliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, LowerArea);
            }
            else
            {
                Rectangle Area = new Rectangle(0, 0, SliderArea.Width, SliderArea.Height);
                gr.FillRectangle(lightgrayBrush, Area);
            }
        }

        private void DrawTgcScale(Graphics gr)
        {
            gr.DrawLine(blackScalePen, new Point(SliderArea.Width - 16, CursorMargin),
                new Point(SliderArea.Width - 16, SliderArea.Height - CursorMargin));

            for (int i = 0; i < tgcValues.GetLength(0); i++)
            {
                gr.DrawString(tgcValues[i].ToString(), labelFont, blackBrush,
                    new Point(SliderArea.Width - 15, ConvertTgcValueToCursorPosition(tgcValues[i]) - 5));
            }
        }

        private void DrawTgcCursor(Graphics gr)
        {
            // Pointer shape: a body 2*CursorMargin tall from x=5 to Width-23 that narrows to a tip
            // on the scale line.
            GraphicsPath myGraphicsPath = new GraphicsPath();
            Point[] myPoint = new Point[5];
            myPoint[0] = new Point(SliderArea.Width - 16, tgcCursorPosition);
            myPoint[1] = new Point(SliderArea.Width - 23, tgcCursorPosition - CursorMargin);
            myPoint[2] = new Point(5, tgcCursorPosition - CursorMargin);
            myPoint[3] = new Point(5, tgcCursorPosition + CursorMargin);
            myPoint[4] = new Point(SliderArea.Width - 23, tgcCursorPosition + CursorMargin);
            myGraphicsPath.AddPolygon(myPoint);
            gr.FillPath(cursorFillBrush(tgcEnabled), myGraphicsPath);
            gr.DrawPath(blackBorderPen, myGraphicsPath);

            gr.DrawString(visibleTgc.ToString(), cursorFont, cursorLabelBrush(tgcEnabled), new Point(6, tgcCursorPosition - 8));
        }

        private void SliderArea_Paint(object sender, PaintEventArgs e)
        {
            // Painted back to front so the cursor covers scale and background.
            DrawTgcBackground(e.Graphics);
            DrawTgcScale(e.Graphics);
            DrawTgcCursor(e.Graphics);
        }

        /*************************************/

        private void AdjustSizes()
        {
            // Recomputed from the value because the same value lands on a different pixel at a new
            // height.
            tgcCursorPosition = ConvertTgcValueToCursorPosition(visibleTgc);

            Refresh();
        }

        private void TGCControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustSizes();
        }

        /*************************************/
        /// <summary>
        /// Update the language of the gui elements.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            // Builds the title from the dB resource, a slash, and the mm resource without its
            // first character.
            TitelText.Text = Dictionary.Languages.Unit.GuiResource.dB + "/" + Dictionary.Languages.Unit.GuiResource.mm.Substring(1);
            Refresh();
        }

        /// <summary>
        /// Reset window data.
        /// </summary>
        public void Reset()
        {
            // Clears both values and disables TGC until a mode method enables it.
            tgcEnabled = false;
            visibleTgc = 0;
            actualTgc = 0;
            tgcCursorPosition = ConvertTgcValueToCursorPosition(0);
            Refresh();
        }

        /// <summary>
        /// Activate MIP mode.
        /// </summary>
        public void ActivateMIPmode()
        {
            // MIP and 3D modes enable the slider; ISO mode disables it.
            ActivateTgc();
            Refresh();
        }

        /// <summary>
        /// Activate 3D mode.
        /// </summary>
        public void ActivateT3Dmode()
        {
            ActivateTgc();
            Refresh();
        }

        /// <summary>
        /// Activate ISO mode.
        /// </summary>
        public void ActivateISOmode()
        {
            DeactivateTgc();
            Refresh();
        }

        private void ActivateTgc()
        {
            // Guarded so a repeated call keeps the current visible value instead of the stored
            // one.
            if (!tgcEnabled)
            {
                tgcEnabled = true;
                tgcCursorPosition = ConvertTgcValueToCursorPosition(actualTgc);
                visibleTgc = actualTgc;
            }
        }

        private void DeactivateTgc()
        {
            if (tgcEnabled)
            {
                tgcEnabled = false;
                tgcCursorPosition = ConvertTgcValueToCursorPosition(0);
                // Saving before zeroing lets the next ActivateTgc restore the dragged value; the
                // guard keeps a repeated call from saving the 0.
                actualTgc = visibleTgc;
                visibleTgc = 0;
            }
        }
    }
}
