/*
 * Draws a vertical dB slider inside GainSliderArea and lets the user drag its cursor with the left
 * mouse button, reporting each new value through GainChangedEvent. Two values are kept: actualGain
 * holds the gain to restore and visibleGain the one drawn and dragged, and ActivateGain and
 * DeactivateGain move the value between them as display modes switch. Pixel positions come from a
 * linear mapping between negGain..posGain and the slider height minus a margin at each end, so the
 * cursor is placed again on every resize. Mouse handling does nothing while DeactivateEvents has
 * frozen the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ViewerControls
{
    public partial class GainControl : UserControl
    {
        /* Operation modes */

        private bool isFreezed;

        /* Displayed data */

        private bool gainEnabled;

        /// <summary>
        /// Stored gain that becomes visible when gain is activated; DeactivateGain writes the last
        /// visible value back here so it survives a mode without gain.
        /// </summary>
        private int actualGain;

        /// <summary>
        /// Gain currently drawn on the cursor and changed by dragging; held at 0 while gain is
        /// disabled.
        /// </summary>
        private int visibleGain;

        /* Variables used for positioning controls */

        // Highest and lowest have cursor partially outside this area to facilitate interaction
        private int CursorMargin = 7;

        /// <summary>
        /// These are only the scale labels; dragging is not snapped to them.
        /// </summary>
        private int[] gainValues = { 0, 10, 20, 30, 40, 50, 60 };  // must be in ascending order (first the negative values in ascending order)

        /// <summary>
        /// Top of the value range, mapped to pixel CursorMargin.
        /// </summary>
        private int posGain = 60;

        /// <summary>
        /// Bottom of the value range, mapped to pixel Height - CursorMargin; it gets no scale
        /// label.
        /// </summary>
        private int negGain = -10;

        /// <summary>
        /// Y pixel of the cursor tip inside GainSliderArea, read by both the mouse hit test and the
        /// drawing code.
        /// </summary>
        private int gainCursorPosition;

        /* Variables used for displaying mouse dragging behaviour */

        private bool isDraggingGain;

        private InputValueForm inputDialog = new InputValueForm();

        /* Variables used for drawing */

        private SolidBrush whiteBrush = new SolidBrush(Color.White);

        private SolidBrush blackBrush = new SolidBrush(Color.Black);

        private SolidBrush blackTransBrush = new SolidBrush(Color.FromArgb(100, Color.Black));

        private SolidBrush lightgrayBrush = new SolidBrush(Color.LightGray);

        private SolidBrush grayBrush = new SolidBrush(Color.Gray);

        private SolidBrush darkgrayBrush = new SolidBrush(Color.DarkGray);

        private SolidBrush goldBrush = new SolidBrush(Color.Gold);

        private Pen whiteBorderPen = new Pen(Color.White);

        private Pen blackBorderPen = new Pen(Color.Black);

        private Pen whiteScalePen = new Pen(Color.White, 2.0f);

        private Pen blackScalePen = new Pen(Color.Black, 2.0f);

        private Font cursorFont = new Font("Tahoma", 13.3f, FontStyle.Bold, GraphicsUnit.Pixel);

        private Font labelFont = new Font("Tahoma", 10.67f, FontStyle.Regular, GraphicsUnit.Pixel);

        /*************************************/

        /// <summary>
        /// Constructor.
        /// </summary>
        public GainControl()
        {
            InitializeComponent();

            inputDialog.StartPosition = FormStartPosition.Manual;
            inputDialog.ClientSize = inputDialog.Size;

            gainCursorPosition = ConvertGainValueToCursorPosition(0);

            // Places the cursor from visibleGain, still 0 here, for the designer size and
            // repaints.
            AdjustSizes();
        }

        /// <summary>
        /// Activate events.
        /// </summary>
        public void ActivateEvents()
        {
            // isFreezed starts false, so mouse handling is active until DeactivateEvents is
            // called.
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
        /// Gain property.
        /// </summary>
        public int Gain
        {
            // Setting only stores the value to restore; the cursor moves to it when ActivateGain
            // runs while gain is disabled.
            set { actualGain = value; }
            // Returns the drawn value, which is 0 while gain is disabled rather than the last
            // value set.
            get { return visibleGain; }
        }

        /*************************************/

        private int GainHeight
        {
            // Usable track height: the slider area minus CursorMargin at top and bottom; a
            // 582-pixel area gives 568.
            get { return GainSliderArea.Height - 2 * CursorMargin; }
        }

        /// <summary>
        /// Higher values map upward: the track bottom (CursorMargin + GainHeight) minus the offset
        /// from negGain times pixels per dB. With GainHeight 568 and range 70, value 0 gives 575 -
        /// (int)(8.114 * 10) = 575 - 81 = 494, and negGain gives 575.
        /// </summary>
        private int ConvertGainValueToCursorPosition(int value)
        {
            // Mapping from value > CursorPosition: 

            return CursorMargin + GainHeight -
                (int)(((float)GainHeight / (float)GetGainRange()) * (value - negGain));
        }

        /// <summary>
        /// Inverse of the mapping above, measured down from posGain; the (int) cast truncates
        /// toward zero. Pixel 494 gives 60 - (int)(0.1232 * 487) = 60 - 60 = 0.
        /// </summary>
        private int ConvertGainCursorPositionToValue(int cursorPosition)
        {
            // Mapping from CursorPosition > value

            return posGain - (int)(((float)GetGainRange() / (float)GainHeight) * (cursorPosition - CursorMargin));
        }

        private int GetGainRange()
        {
            return (posGain - negGain);
        }

        /// <summary>
        /// Raised when the gain is changed by dragging the cursor; the flag tells whether dragging is still in progress.
        /// </summary>
        public event Action<int, bool> GainChangedEvent;

        /*************************************/

        private int AdjustGainCursorPosition(int y)
        {
            if (y < CursorMargin) return CursorMargin;
            // Clamping to the track keeps dragged values within about negGain..posGain.
            if (y > GainSliderArea.Height - CursorMargin) return (GainSliderArea.Height - CursorMargin);
            return y;
        }

        /*************************************/

        private void GainSliderArea_MouseDown(object sender, MouseEventArgs e)
        {
            // A drag starts only on a left press within 4 pixels above or below the cursor tip,
            // with events active and gain enabled.
            if (!isFreezed && (e.Button == MouseButtons.Left) && (e.Y > gainCursorPosition - 5) && (e.Y < gainCursorPosition + 5) &&
                gainEnabled)
            {
                isDraggingGain = true;
            }
        }

        private void GainSliderArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isFreezed)
            {
                // While dragging, the cursor follows the clamped mouse Y, the value is read back
                // from that pixel, and listeners get it with true to mark an ongoing drag before
                // the repaint.
                if (isDraggingGain)
                {
                    gainCursorPosition = AdjustGainCursorPosition(e.Y);
                    visibleGain = ConvertGainCursorPositionToValue(gainCursorPosition);
                    GainChangedEvent(visibleGain, true);
                    Refresh();
                }
                else if ((e.Y > gainCursorPosition - 5) && (e.Y < gainCursorPosition + 5) && gainEnabled)
                {
                    // Hovering uses the same 4-pixel band as the MouseDown hit test, so the resize
                    // cursor shows exactly where a drag can start.
                    Cursor = Cursors.SizeNS;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void GainSliderArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isFreezed && isDraggingGain)
            {
                isDraggingGain = false;
                // The final notification with false marks the end of the drag and repeats the last
                // value sent during movement.
                GainChangedEvent(visibleGain, false);
            }
        }

        /*************************************/

        private SolidBrush cursorFillBrush(bool enabled)
        {
            // Enabled cursors get a dark gray fill with black text, disabled ones light gray with
            // gray text.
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

        /// <summary>
        /// Enabled: dark track between the margins with light strips in the margin bands; disabled:
        /// the whole area light gray.
        /// </summary>
        private void DrawGainBackground(Graphics gr)
        {
            if (gainEnabled)
            {
                Rectangle BackgroundArea = new Rectangle(0, CursorMargin, GainSliderArea.Width, GainHeight);
                gr.FillRectangle(darkgrayBrush, BackgroundArea);

                Rectangle UpperArea = new Rectangle(0, 0, GainSliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, UpperArea);

                Rectangle LowerArea = new Rectangle(0, GainSliderArea.Height - CursorMargin, GainSliderArea.Width, CursorMargin);
                gr.FillRectangle(lightgrayBrush, LowerArea);
            }
            else
            {
                Rectangle Area = new Rectangle(0, 0, GainSliderArea.Width, GainSliderArea.Height);
                gr.FillRectangle(lightgrayBrush, Area);
            }
        }

        private void DrawGainScale(Graphics gr)
        {
            // The scale line sits 16 pixels from the right edge; the cursor tip touches it and
            // labels go just to its right.
            gr.DrawLine(blackScalePen, new Point(GainSliderArea.Width - 16, CursorMargin),
                new Point(GainSliderArea.Width - 16, GainSliderArea.Height - CursorMargin));

            for (int i = 0; i < gainValues.GetLength(0); i++)
            {
                // Each label is raised 5 pixels so its text sits roughly centred on its value's
                // pixel.
                gr.DrawString(gainValues[i].ToString(), labelFont, blackBrush,
                    new Point(GainSliderArea.Width - 15, ConvertGainValueToCursorPosition(gainValues[i]) - 5));
            }
        }

        private void DrawGainCursor(Graphics gr)
        {
            // Five-point pointer: a body from x=5 to Width-23, 2*CursorMargin tall, narrowing to a
            // tip on the scale line at the cursor's Y.
            GraphicsPath myGraphicsPath = new GraphicsPath();
            Point[] myPoint = new Point[5];
            myPoint[0] = new Point(GainSliderArea.Width - 16, gainCursorPosition);
            myPoint[1] = new Point(GainSliderArea.Width - 23, gainCursorPosition - CursorMargin);
            myPoint[2] = new Point(5, gainCursorPosition - CursorMargin);
            myPoint[3] = new Point(5, gainCursorPosition + CursorMargin);
            myPoint[4] = new Point(GainSliderArea.Width - 23, gainCursorPosition + CursorMargin);
            myGraphicsPath.AddPolygon(myPoint);
            gr.FillPath(cursorFillBrush(gainEnabled), myGraphicsPath);
            gr.DrawPath(blackBorderPen, myGraphicsPath);

            gr.DrawString(visibleGain.ToString(), cursorFont, cursorLabelBrush(gainEnabled), new Point(6, gainCursorPosition - 8));
        }

        private void GainSliderArea_Paint(object sender, PaintEventArgs e)
        {
            // The cursor is drawn last so it covers the scale and background.
            DrawGainBackground(e.Graphics);
            DrawGainScale(e.Graphics);
            DrawGainCursor(e.Graphics);
        }

        /*************************************/

        private void AdjustSizes()
        {
            // The pixel mapping depends on height, so after a resize the cursor is placed again
            // from the kept value, not the old pixel.
            gainCursorPosition = ConvertGainValueToCursorPosition(visibleGain);

            Refresh();
        }

        private void ThresholdOpacityGainControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustSizes();
        }


        /*************************************/
        /// <summary>
        /// Update the language of the gui elements.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            // Replaces the designer's fixed title with the resource text for the current language.
            GainTitelText.Text = Dictionary.Languages.Unit.GuiResource.dB;
            Refresh();
        }

        /// <summary>
        /// Reset window data.
        /// </summary>
        public void Reset()
        {
            // Clears both stored and visible gain and leaves gain disabled until a mode method
            // enables it.
            gainEnabled = false;
            visibleGain = 0;
            actualGain = 0;
            gainCursorPosition = ConvertGainValueToCursorPosition(0);
            Refresh();
        }

        /// <summary>
        /// Activate MIP mode.
        /// </summary>
        public void ActivateMIPmode()
        {
            // MIP, 3D and defect-up modes enable the gain slider; ISO mode disables it.
            ActivateGain();
            Refresh();
        }

        /// <summary>
        /// Activate 3D mode.
        /// </summary>
        public void ActivateT3Dmode()
        {
            ActivateGain();
            Refresh();
        }


        /// <summary>
        /// Activate ISO mode.
        /// </summary>
        public void ActivateISOmode()
        {
            DeactivateGain();
            Refresh();
        }
        public void ActivateDefectUpMode()
        {
            ActivateGain();
            Refresh();
        }

        private void ActivateGain()
        {
            // The guard keeps a repeated call from replacing the current visible value with the
            // stored one.
            if (!gainEnabled)
            {
                gainEnabled = true;
                gainCursorPosition = ConvertGainValueToCursorPosition(actualGain);
                visibleGain = actualGain;
            }
        }

        private void DeactivateGain()
        {
            if (gainEnabled)
            {
                gainEnabled = false;
                gainCursorPosition = ConvertGainValueToCursorPosition(0);
                // The visible value is saved before being zeroed so the next ActivateGain restores
                // it; the guard keeps a repeated call from saving that 0.
                actualGain = visibleGain;
                visibleGain = 0;
            }
        }
    }
}
