/*
 * Draws a linear scale of ticks and numeric labels into a rectangle along one of four sides.
 * DrawScale asks a ScaleGenerator for tick values and label strings between the limits set by
 * SetDisplayedMinMaxValues. It then appends the unit, converts the values to pixel offsets, and
 * paints ticks before labels, because tick painting can write shifted positions back into the list
 * the labels read. The label and value lists are the generator's own containers: they are edited
 * in place here and rebuilt on each call. When both limits are equal, a single centred value is
 * drawn instead of ticks. GetTickSpacing and GetTickValues expose the last computed pixel offsets
 * and values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace idealRules
{
    /// <summary>
    /// Introduction
    /// 
    /// This class draws a linear scale.
    /// </summary>
    public class ScalePainter
    {
        /// <summary>
        /// Set by LabelsOrientationVertical. It makes the Right and Left label painters add
        /// DirectionVertical, and it makes the Right last-label clamp measure by label width
        /// instead of height.
        /// </summary>
        private bool labelsVertical;
        private bool labelsVisible;
        /// <summary>
        /// Chooses whether InsertUnitLabel appends Unit to the last label instead of the first.
        /// </summary>
        private bool unitLastLabel;

        private Font labelFont;
        /// <summary>
        /// One StringFormat shared by every DrawString call. Each branch overwrites Alignment and
        /// LineAlignment before it draws, but the DirectionVertical flag is only ever added during
        /// drawing and removed by LabelsOrientationVertical.
        /// </summary>
        private StringFormat labelFormat;
        private Brush labelBrush;
        /// <summary>
        /// X coordinate at which Left labels, the min/max labels and the Left single value start.
        /// </summary>
        private int labelStartOffset;
        /// <summary>
        /// Tick length in pixels. Top and Bottom labels are also placed at this y, and Right labels
        /// are anchored this far plus 2 from the right edge.
        /// </summary>
        private int tickLength;
        /// <summary>
        /// Start coordinate of Left and Top ticks, which run from here to tickLength.
        /// </summary>
        private int tickStartOffset;
        private Pen tickPen;
        /// <summary>
        /// Limits from SetDisplayedMinMaxValues, 0 to 100 by default. They drive both tick
        /// generation and the value-to-pixel mapping.
        /// </summary>
        private double minValue;
        private double maxValue;
        private ObjectAlignment orientation;
        /// <summary>
        /// Pixel offsets from the latest DrawScale whose limits differed. This is null until such a
        /// call, and single-value draws leave it unchanged.
        /// </summary>
        private int[] tickPosPixels_out;
        private ScaleGenerator scaleGenerator;
        /// <summary>
        /// Largest label width and height from MeasureTickLabelSpace, used to pull the last label
        /// back from the far edge.
        /// </summary>
        private float maxLabelW;
        private float maxLabelT;
        /// <summary>
        /// True when the two limits are exactly equal; it switches drawing to PaintLabel.
        /// </summary>
        private bool oneValue;
        /// <summary>
        /// The generator's tick value list received from DrawScale; null until the first DrawScale.
        /// </summary>
        List<double> _TickValues;

        /// <summary>
        /// SetDefaultParameters
        /// </summary>
        protected virtual void SetDefaultParameters()
        {
            //default
            TicksVisible = true;
            // Called from the constructor, so an override runs before any derived constructor
            // body. Pens.Black and Brushes.Black are shared library instances until ScaleColor
            // replaces them.
            tickPen = Pens.Black;
            tickStartOffset = 2;
            tickLength = 4;
            labelsVisible = true;
            // The size is given in pixels, so label size does not follow the display's
            // point-to-pixel scaling.
            labelFont = new Font("Arial", 13.3f, GraphicsUnit.Pixel);
            labelFormat = new StringFormat();
            labelBrush = Brushes.Black;
            labelStartOffset = 3;
            // Goes through the property setter, which writes scaleGenerator.IsVertical, so the
            // generator must already exist when this runs.
            ScaleOrientation = ObjectAlignment.Right;
            Unit = "";
            minValue = 0;
            maxValue = 100;
            oneValue = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ScalePainter()
        {
            // Created before SetDefaultParameters because that method sets ScaleOrientation, whose
            // setter dereferences scaleGenerator.
            scaleGenerator = new ScaleGenerator();
            SetDefaultParameters();
            scaleGenerator.IsVertical = IsVertical();
            // The generator receives Unit once, here, while it is still the empty default. The
            // generator appends its copy to the first label it builds; later changes to Unit reach
            // the labels only through InsertUnitLabel.
            scaleGenerator.Unit = Unit;
        }

        private bool IsVertical()
        {
            // Right and Left scales run down the area, so the generator sizes the tick count by
            // height; Top and Bottom scales use width.
            return ScaleOrientation == ObjectAlignment.Right ||
                   ScaleOrientation == ObjectAlignment.Left;
        }
        #region Properties
        /// <summary>
        /// gets/sets the TicksVisible property.
        /// </summary>
        public bool TicksVisible { get; set; }

        /// <summary>
        /// gets/sets the LabelsVisible property.
        /// </summary>
        public bool LabelsVisible
        {
            get { return labelsVisible; }
            set { labelsVisible = value; }
        }

        /// <summary>
        /// gets/sets the Orientation property.
        /// </summary>
        public ObjectAlignment ScaleOrientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                // Keeps the generator's axis in step with the side, so its tick count follows the
                // dimension the scale actually runs along.
                scaleGenerator.IsVertical = IsVertical();
            }
        }

        /// <summary>
        /// gets/sets the Unit property.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Write-only. Builds a new pen and brush of the given colour for ticks and labels.
        /// </summary>
        public Color ScaleColor
        {
            set
            {
                tickPen = new Pen(value);
                labelBrush = new SolidBrush(value);
            }
        }
        #endregion

        /// <summary>
        /// Finds the widest and the tallest label separately with the current labelFont. An empty
        /// list leaves both values at zero.
        /// </summary>
        private void MeasureTickLabelSpace(Graphics painter, List<string> tickLabels)
        {
            float width = 0f, height = 0f;
            for (int i = 0; i < tickLabels.Count; i++)
            {
                SizeF size = painter.MeasureString(tickLabels[i], labelFont);
                
                if (size.Width > width)
                {
                    width = size.Width;
                }
                if (size.Height > height)
                {
                    height = size.Height;
                }
            }
            maxLabelW = width;
            maxLabelT = height;
        }

        /// <summary>
        /// Paint_Ticks
        /// </summary>
        /// <param name="painter">Painter to be used for painting to a picturebox</param>
        /// <param name="bounds">Bounds</param>
        /// <param name="tickPos">Tick positions</param>
        private void PaintTicks(Graphics painter, Rectangle bounds, List<int> tickPos)
        {
            // measures[0] is the width and measures[1] the height. Ticks use coordinates relative
            // to the area's own origin; bounds.X and bounds.Y are not read.
            int[] measures = { bounds.Width, bounds.Height };
            int numberOfTicks = tickPos.Count;
            switch (ScaleOrientation)
            {
                case ObjectAlignment.Right:
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        int position = tickPos[i];
                        // A tick at offset 0 is drawn one pixel in from the top edge.
                        if (position == 0)
                        {
                            position++;
                            tickPos[0]++;
                        }
                        // A tick exactly at the bottom edge moves up 2 pixels, and the change is
                        // written into tickPos so labels and GetTickSpacing see the same position.
                        // For example, limits 0 to 100 in a 200-pixel-high area give offsets 0,
                        // 100 and 200, which become 1, 100 and 198.
                        if (position == measures[1] && measures[1] > 2)
                        {
                            position -= 2;
                            tickPos[i] -= 2;
                        }

                        // Right ticks end 2 pixels short of the right edge and extend tickLength
                        // pixels leftward.
                        painter.DrawLine(tickPen,
                                         measures[0] - 2 - tickLength, position,
                                         measures[0] - 2, position);
                    }
                    break;


                case ObjectAlignment.Left:
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        // Unlike Right, the Left branch moves only the drawn line and leaves
                        // tickPos as it is.
                        int position = tickPos[i];
                        if (position == 0)
                        {
                            position++;
                        }
                        if (measures[1] == position && measures[1] > 2)
                        {
                            position -= 2;
                        }

                        // Drawn from x = tickStartOffset to x = tickLength, so with the defaults 2
                        // and 4 the line is 2 pixels long.
                        painter.DrawLine(tickPen,
                                         tickStartOffset, position,
                                         tickLength, position);
                    }
                    break;

                case ObjectAlignment.Top:
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        int position = tickPos[i];
                        if (position == 0)
                        {
                            position++;
                        }
                        // Top and Bottom step only 1 pixel back from the far edge, and they change
                        // only the drawn line.
                        if (position == measures[0])
                        {
                            position--;
                        }

                        painter.DrawLine(tickPen,
                                         position, tickStartOffset,
                                         position, tickLength);
                    }
                    break;

                case ObjectAlignment.Bottom:
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        int position = tickPos[i];
                        if (position == measures[0])
                        {
                            position--;
                        }
                        if (position == 0)
                        {
                            position++;
                        }
                        // Bottom ticks rise tickLength pixels from the lower edge.
                        painter.DrawLine(tickPen,
                                         position, measures[1],
                                         position, measures[1] - tickLength);
                    }
                    break;

                // Reachable only with a value cast outside the four named members.
                default:
                    throw new ArgumentException();
            }
        }

        private void PaintLabels(Graphics painter, Rectangle bounds, List<int> tickPos, List<string> tickLabels, bool showMinMax)
        {
            // When showMinMax is true, tickLabels holds exactly min, the single tick label and max
            // (see DrawScale). Only the Right branch reads showMinMax.
            if (!labelsVisible)
            {
                return;
            }
            int[] measures = { bounds.Width, bounds.Height };
            int numberOfTicks = tickPos.Count;

            switch (orientation)
            {
                case ObjectAlignment.Right:
                    labelFormat.LineAlignment = StringAlignment.Far;
                    labelFormat.Alignment = StringAlignment.Center;
                    // DirectionVertical is OR'd into the shared format and is never cleared here,
                    // so it carries over to later draws until LabelsOrientationVertical turns it off.
                    if (labelsVertical && !showMinMax)
                    {
                        labelFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                    }
                    //min and max -> showed value limits
                    if (showMinMax)
                    {

                        // The min/max layout uses its own fixed, smaller font rather than
                        // labelFont.
                        Font font=new Font("Arial", 10.67f, GraphicsUnit.Pixel);

                        labelFormat.LineAlignment = StringAlignment.Near;
                        labelFormat.Alignment = StringAlignment.Near;
                        // Min is drawn at the top with Near alignment. The tick label is centred
                        // on its pixel at tickPos[0], and max is anchored by Far alignment to the
                        // bottom edge.
                        painter.DrawString(tickLabels[0], font, labelBrush, labelStartOffset, 0, labelFormat);

                        labelFormat.LineAlignment = StringAlignment.Center;
                        painter.DrawString(tickLabels[1], font, labelBrush, labelStartOffset, tickPos[0], labelFormat);

                        labelFormat.LineAlignment = StringAlignment.Far;
                        painter.DrawString(tickLabels[2], font, labelBrush, labelStartOffset, measures[1], labelFormat);
                    }
                    else
                    {
                        for (int i = 0; i < numberOfTicks; i++)
                        {
                            //alignment of the string to be drawn
                            if (i == 0)
                            {
                                labelFormat.Alignment = StringAlignment.Near;
                            }
                            else
                            {
                                labelFormat.Alignment = StringAlignment.Center;
                            }

                            float position = tickPos[i];
                            // The last label's anchor is walked back until it lies at most half a
                            // label from the bottom edge. With vertical text the label's extent
                            // along y is its width, otherwise its height. For example, a height of
                            // 200 and maxLabelT of 16 move a label at 198 to 192.
                            if (i == numberOfTicks - 1)  //last label
                            {
                                if (labelsVertical)
                                {
                                    while (position > (measures[1] - maxLabelW / 2.0f))
                                    {
                                        position--;
                                    }
                                }
                                else
                                {
                                    while (position > (measures[1] - maxLabelT / 2.0f))
                                    {
                                        position--;
                                    }
                                }
                            }
                            // The anchor x is the inner end of the tick: width minus tickLength
                            // minus 2.
                            painter.DrawString(tickLabels[i], labelFont, labelBrush,
                                               measures[0] - tickLength - 2, position,
                                               labelFormat);
                        }
                    }
                    break;

                case ObjectAlignment.Left:
                    if (labelsVertical)
                    {
                        labelFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                    }

                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        float position = tickPos[i];
                        // The first label hangs one pixel below its tick, Near in both directions.
                        // The last label is anchored Far so it sits before its tick, and the
                        // others centre on theirs. With vertical text the two alignment roles
                        // swap.
                        if (i == 0)
                        {
                            labelFormat.Alignment = StringAlignment.Near;
                            labelFormat.LineAlignment = StringAlignment.Near;
                            position++;
                        }
                        else if (i == numberOfTicks - 1)
                        {
                            if (labelsVertical)
                            {
                                labelFormat.LineAlignment = StringAlignment.Near;
                                labelFormat.Alignment = StringAlignment.Far;
                            }
                            else
                            {
                                labelFormat.Alignment = StringAlignment.Near;
                                labelFormat.LineAlignment = StringAlignment.Far;
                            }
                        }
                        else
                        {
                            if (labelsVertical)
                            {
                                labelFormat.LineAlignment = StringAlignment.Near;
                                labelFormat.Alignment = StringAlignment.Center;
                            }
                            else
                            {
                                labelFormat.Alignment = StringAlignment.Near;
                                labelFormat.LineAlignment = StringAlignment.Center;
                            }
                        }
                        painter.DrawString(tickLabels[i], labelFont, labelBrush,
                                           labelStartOffset, position,
                                           labelFormat);
                    }
                    break;

                case ObjectAlignment.Top:
                    // Labels go below the ticks at y = tickLength. The first is aligned Near at
                    // its tick, the rest are centred, and the last is pulled back to at most half
                    // the widest label from the right edge.
                    labelFormat.Alignment = StringAlignment.Center;
                    labelFormat.LineAlignment = StringAlignment.Near;
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        //alignment of the string to be drawn
                        float position = tickPos[i];
                        if (i == 0)
                        {
                            labelFormat.Alignment = StringAlignment.Near;
                        }
                        else
                        {
                            labelFormat.Alignment = StringAlignment.Center;
                        }

                        if (i == numberOfTicks - 1) //last label
                        {
                            while (position > (measures[0] - maxLabelW / 2.0f))
                            {
                                position--;
                            }
                        }
                        painter.DrawString(tickLabels[i], labelFont, labelBrush,
                                           position, tickLength,
                                           labelFormat);
                    }
                    break;

                case ObjectAlignment.Bottom:
                    // Bottom labels are placed at y = tickLength from the top of the area, the
                    // same offset the Top branch uses, with the same handling of the first and
                    // last labels.
                    labelFormat.LineAlignment = StringAlignment.Near;
                    for (int i = 0; i < numberOfTicks; i++)
                    {
                        //alignment of the string to be drawn
                        if (i == 0)
                        {
                            labelFormat.Alignment = StringAlignment.Near;
                        }
                        else
                        {
                            labelFormat.Alignment = StringAlignment.Center;
                        }

                        float position = tickPos[i];
                        if (i == numberOfTicks - 1) //last label
                        {
                            while (position > (measures[0] - maxLabelW / 2.0f))
                            {
                                position--;
                            }
                        }

                        painter.DrawString(tickLabels[i], labelFont, labelBrush,
                                           position, tickLength,
                                           labelFormat);
                    }
                    break;

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Draw the label to the selected area.
        /// 
        /// This drawing method will use one line for drawing the label, that means 
        /// it will be centered to the selected area.
        /// </summary>
        /// <param name="painter">Painter to be used for painting to a picturebox</param>
        /// <param name="bounds">Bounds</param>
        /// <param name="value">Value of the label</param>
        private void PaintLabel(Graphics painter, Rectangle bounds, double value)
        {
            // The single value is formatted with value.ToString() rather than the generator's
            // format, and is placed at the middle of the area's length.
            if (!labelsVisible)
            {
                return;
            }
            int[] measures = { bounds.Width, bounds.Height };

            switch (orientation)
            {
                case ObjectAlignment.Right:
                    labelFormat.LineAlignment = StringAlignment.Far;
                    labelFormat.Alignment = StringAlignment.Center;
                    if (labelsVertical)
                    {
                        labelFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                    }
                    painter.DrawString(value.ToString(), labelFont, labelBrush,
                                       measures[0] - tickLength - 2, (measures[1] / 2),
                                       labelFormat);
                    break;

                case ObjectAlignment.Left:
                    // Uses the same flag and alignment rules as the middle labels in the Left
                    // branch of PaintLabels.
                    if (labelsVertical)
                    {
                        labelFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
                    }
                    if (labelsVertical)
                    {
                        labelFormat.LineAlignment = StringAlignment.Near;
                        labelFormat.Alignment = StringAlignment.Center;
                    }
                    else
                    {
                        labelFormat.Alignment = StringAlignment.Near;
                        labelFormat.LineAlignment = StringAlignment.Center;
                    }
                    painter.DrawString(value.ToString(), labelFont, labelBrush, labelStartOffset, (measures[1] / 2), labelFormat);
                    break;

                case ObjectAlignment.Top:
                    labelFormat.Alignment = StringAlignment.Center;
                    labelFormat.LineAlignment = StringAlignment.Near;
                    painter.DrawString(value.ToString(), labelFont, labelBrush,
                                       (measures[0] / 2), tickLength,
                                       labelFormat);
                    break;

                case ObjectAlignment.Bottom:
                    labelFormat.LineAlignment = StringAlignment.Near;
                    // The label is centred on the middle of the width.
                    labelFormat.Alignment = StringAlignment.Center;
                    painter.DrawString(value.ToString(), labelFont, labelBrush,
                                       (measures[0] / 2), tickLength,
                                       labelFormat);
                    break;

                default:
                    throw new ArgumentException();
            }
        }

        /// <param name="g">Graphics object for painting</param>
        /// <param name="bounds">Rectangle for drawing the scale</param>
        /// <param name="paint">Whether to paint the scale could be used also just for calculation</param>
        public void DrawScale(Graphics g, Rectangle bounds, bool paint, bool showMinMax)
        {
            // The outputs are the generator's own containers, so the edits below change them in
            // place. They are cleared and refilled on the next call.
            List<string> tickLabels;
            //prepare the labels and the tick positions
            scaleGenerator.CalculateTickSpacing(bounds, minValue, maxValue, false, out tickLabels, out _TickValues);
            // The unit is added before min and max are inserted, so with showMinMax it stays on
            // the single tick's label.
            InsertUnitLabel(tickLabels);
            // The min/max layout is used only when exactly one tick label came back, which gives
            // PaintLabels the three entries min, tick and max.
            showMinMax = showMinMax && tickLabels != null && tickLabels.Count == 1;
            if (showMinMax)
            {
                tickLabels.Insert(0, CutString(minValue));
                tickLabels.Add(CutString(maxValue));
            }

            PaintTicksAndLables(g, bounds, tickLabels, paint, showMinMax);
        }

        private string CutString(double f)
        {
            // Rounds to two places and drops trailing zeros, so 3.5 shows as 3.5 and 2.0 shows as
            // 2.
            double r = Math.Round(f, 2);
            return string.Format("{0:0.##}", r);
        }

        /// <summary>
        /// Inserts the unit to the ticks
        /// </summary>
        /// <remarks>This function is virtual to give the user possibility to control exactly where the unit label will be added</remarks>
        /// <param name="tickLabels">A string array with values of ticks</param>
        protected virtual void InsertUnitLabel(List<string> tickLabels)
        {
            // An empty list gets no unit. Otherwise Unit is appended to the text of the first or
            // last entry, as chosen by UnitAtLastLabel, rather than added as a separate label.
            if (tickLabels.Count == 0)
            {
                return;
            }
            //insert unit
            if (unitLastLabel)
            {
                tickLabels[tickLabels.Count - 1] += Unit;
            }
            else
            {
                tickLabels[0] += Unit;
            }
        }

        /// <param name="painter">Graphics object for painting</param>
        /// <param name="bounds">Rectangle for drawing the scale</param>
        private void PaintTicksAndLables(Graphics painter, Rectangle bounds, List<string> tickLabels, bool paint, bool showMinMax)
        {
            // With equal limits the value-to-pixel mapping would divide by a zero length. In that
            // case only the single value is drawn and no pixel offsets are stored.
            if (!oneValue)
            {
                //the number of ticks depends on the scale length! (the longer scale the more ticks)
                //minValue and maxValue
                List<int> tickPosInPixels = scaleGenerator.GetTickSpacingInPixels(bounds, minValue, maxValue);

                // Ticks are painted first because on a Right scale they can write corrected
                // positions into the list the labels then use. MeasureTickLabelSpace must run
                // before PaintLabels, since the last-label clamp reads maxLabelW and maxLabelT.
                if (paint)
                {
                    //painting
                    PaintTicks(painter, bounds, tickPosInPixels);
                    // измерить, сколько места займут надписи
                    MeasureTickLabelSpace(painter, tickLabels);
                    PaintLabels(painter, bounds, tickPosInPixels, tickLabels, showMinMax);
                }
                // Stored after painting, so it includes any positions that PaintTicks moved.
                tickPosPixels_out = tickPosInPixels.ToArray();
            }
            else if (paint)
            {
                PaintLabel(painter, bounds, minValue);
            }
        }

        /// <summary>
        /// Set up scale limits.
        /// 
        /// This function will set up minimum and maximum values to be displayed on the scale.
        /// </summary>
        /// <param name="min">Lower limit</param>
        /// <param name="max">Upper limit</param>
        public void SetDisplayedMinMaxValues(double min, double max)
        {
            // Only stores the limits; nothing is recomputed or redrawn until the next DrawScale.
            minValue = min;
            maxValue = max;

            // Equality is exact, so limits that differ by any amount take the normal tick path.
            oneValue = minValue == maxValue;
        }

        /// <summary>
        /// gets/sets the LabelsOrientationVertical property.
        /// </summary>
        public bool LabelsOrientationVertical
        {
            set
            {
                // Write-only. Turning it off clears DirectionVertical from the shared format.
                // Turning it on sets nothing here; the label painters add the flag when they draw.
                labelsVertical = value;
                if (!value)
                {
                    labelFormat.FormatFlags &= ~StringFormatFlags.DirectionVertical;
                }
            }
        }

        public int[] GetTickSpacing()
        {
            // Returns the stored array itself, which is null before any DrawScale with differing
            // limits.
            return this.tickPosPixels_out;
        }

        public double[] GetTickValues()
        {
            // A new array copied from the tick values, or null before the first DrawScale.
            if (_TickValues != null)
            {
                return _TickValues.ToArray();
            }
            return null;
        }

        public bool UnitAtLastLabel
        {
            set
            {
                // Write-only; read by InsertUnitLabel on the next DrawScale.
                unitLastLabel = value;
            }
        }

        /// <summary>
        /// gets/sets the LabelFont property
        /// </summary>
        public Font LabelFont
        {
            get { return labelFont; }
            // Replacing it changes label drawing and measuring, but not the fixed font of the
            // min/max layout.
            set { labelFont = value; }
        }

    }
}
