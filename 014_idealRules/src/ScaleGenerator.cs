using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace idealRules
{
    internal class ScaleGenerator
    {
        /// <summary>
        /// Контейнер синтезированных значений на шкале
        /// </summary>
        private List<double> tickPositions = new List<double>();
        /// <summary>
        /// Контейнер синтезированных подписей на шкале
        /// </summary>
        private List<string> tickLabels = new List<string>();
        /// <summary>
        /// Tick positions in pixels
        /// </summary>
        private List<int> tickPosPixels;
        /// <summary>
        /// Размерность (measurement) шкалы
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// Ориентация шкалы
        /// </summary>
        public bool IsVertical { get; set; }
        /// <summary>
        /// Оси
        /// </summary>
        public List<double> TickPositions { get { return tickPositions; } }
        /// <summary>
        /// Подписи
        /// </summary>
        public List<string> TickLabels { get { return tickLabels; } }

        /// <summary>
        /// Convert floating point to integer
        /// </summary>
        /// <param name="x">Value to be converted</param>
        /// <returns>Rounded integer value</returns>
        private int FloatToInt(double x)
        {

            // Adds 1/256 toward the value's sign, then truncates. Values just short of a whole
            // number round up, and anything else is cut. Example: 4.8 gives 4, and 2.998 gives 3.
            float round = 0.00390625f;
            round = (x >= 0) ? round : -round;
            return (int)(x + round);
        }

        /// <summary>
        /// Calculate the nice number (0.1, 0.2, 0.5, 1 etc.)
        /// </summary>
        /// <param name="n">Number</param>
        /// <param name="roundUp">Whether the number should be round up</param>
        /// <returns>Rounded number</returns>
        private double NiceNumber(double n, bool roundUp)
        {
            if (roundUp)
            {
                if (n <= 1.0)
                {
                    return 1.0;
                }
                if (n <= 2.0)
                {
                    return 2.0;
                }
                if (n <= 5.0)
                {
                    return 5.0;
                }
                return 10;
            }
            else
            {
                if (n < 1.5)
                {
                    return 1.0;
                }
                if (n <= 3.0)
                {
                    return 2.0;
                }
                if (n <= 7.0)
                {
                    return 5.0;
                }
                return 10;
            }
        }

        /// <summary>
        /// Calculate
        /// 
        /// This function calculates the number, where the tick is to be drawn.
        /// </summary>
        /// <returns>Spacing between ticks in real world coordinates</returns>
        private double CalculateNiceMinMax(Rectangle bounds, ref double min, ref double max, out int numberOfTicks)
        {
            numberOfTicks = 0;
            //equal -- setup default precision 5%
            if (min == max)
            {
                //is it zero?
                if (Math.Abs(min) < 1E-20 && Math.Abs(max) < 1E-20) //zero, so specify limits manually
                {
                    // Zero cannot be widened by a percentage, so a fixed ±0.01 is used.
                    min = -0.01;
                    max = 0.01;
                }
                else
                {
                    min = min * 0.95;
                    max = max * 1.05;
                }
            }
            else if (Math.Abs(max - min) < 1E-20) //too small to be correctly displayed, f.ex. 9.999999999E-21
            {
                min = min * 0.95;
                max = max * 1.05;
            }

            double displayedRange = max - min;
            //is it negative?
            bool isNegativeRange = false;
            if (displayedRange < 0)
            {
                isNegativeRange = true;
                displayedRange *= -1;
            }

            int dimension = (IsVertical) ? bounds.Height : bounds.Width;

            // About one tick per 50 pixels. Example: a height of 240 gives 4.
            int maxTicks = FloatToInt(dimension / 50.0f);   //default 50 pixels tick spacing

            //prevent overflow
            if (maxTicks == 0)
            {
                // Areas under about 50 pixels return a spacing of 0; Calculate then makes a single
                // tick at min.
                return 0.0;
            }

            // Example for 0..100 and 4 ticks: spacing 25, power 1, fraction 2.5, nice 5, step 50.
            // That gives min 0, max 100 and 3 ticks.
            double spacing = displayedRange / maxTicks;
            int power = (int)Math.Floor(Math.Log10(spacing));
            double fraction = spacing * Math.Pow(10, -power);
            double niceFraction = NiceNumber(fraction, true);

            niceFraction *= Math.Pow(10, power);
            if (isNegativeRange)
            {
                // For a reversed range, min is rounded down in magnitude and max up, so both ends
                // still enclose the data.
                min = Math.Ceiling(min / niceFraction) * niceFraction;
                max = Math.Floor(max / niceFraction) * niceFraction;
            }
            else
            {
                min = Math.Floor(min / niceFraction) * niceFraction;
                max = Math.Ceiling(max / niceFraction) * niceFraction;
            }
            double newRange = max - min;
            numberOfTicks = (int)(Math.Floor(newRange / niceFraction) + 1);

            return niceFraction;

        }

        /// <summary>
        /// Generate labels and tick positions
        /// 
        /// This function generates labels and tick positions from specified parameters
        /// and stores the values to appropriate containers for later use.
        /// </summary>
        /// <param name="min">Minimum value of the scale</param>
        /// <param name="max">Maximum value of the scale</param>
        /// <param name="tickInterval">Tick interval</param>
        private void GenerateTickLabels(double min, double max, double tickInterval)
        {
            tickPositions.Clear();    //clear any old values
            tickLabels.Clear();
            // m is the sign of the direction, so reversed ranges step downward.
            double m = (max > min) ? 1 : -1;
            double range = (max - min) * m;

            // Tick count from the step. Values just under a whole number are rounded up, so float
            // error does not drop the last tick.
            int numberOfTicks = FloatToInt(range / tickInterval);
            // One decimal, and one more for each power of ten the step lies under 0.1, so a step
            // of 0.05 shows 0.05, 0.1, 0.15.
            string format = "{0:0." + new string('#', Math.Max(1, (int)Math.Ceiling(-Math.Log10(tickInterval)))) + "}";

            //generate tick positions and labels
            for (int i = 0; i <= numberOfTicks && i < 200; i++)
            {
                double value = (min + (i * m * tickInterval));
                tickPositions.Add(value);
                // Rounding to 6 places removes float noise.
                tickLabels.Add(string.Format(format, Math.Round(value, 6)));
            }
            //unit
            tickLabels[0] += Unit;
        }

        public void CalculateTickSpacing(Rectangle bounds, double minimum, double maximum, bool usingNiceMinMax)
        {
            Calculate(ref bounds, minimum, maximum, usingNiceMinMax);
        }

        public void CalculateTickSpacing(Rectangle bounds, double minimum, double maximum, bool usingNiceMinMax, out List<string> tickLabels, out List<double> tickValues)
        {
            Calculate(ref bounds, minimum, maximum, usingNiceMinMax);
            // Returns the generator's internal lists, not copies. Callers' changes stay until the
            // next calculation clears them.
            tickLabels = this.tickLabels;
            tickValues = tickPositions;
        }

        private void Calculate(ref Rectangle bounds, double minimum, double maximum, bool usingNiceMinMax)
        {

            double currentMinValue = minimum;
            double currentMaxValue = maximum;

            int numberOfTicks = 0;
            double spaceBetweenTicks = CalculateNiceMinMax(bounds, ref currentMinValue, ref currentMaxValue, out numberOfTicks);

            //generate labels, tick positions and value of each tick
            if (usingNiceMinMax && spaceBetweenTicks != 0)
            {
                // Ticks are laid out from the raw limits with the nice step, without moving them
                // onto round values. A zero step (a short area) gets the single tick below.
                GenerateTickLabels(minimum, maximum, spaceBetweenTicks);
                return;
            }

            if (spaceBetweenTicks == 0)
            {
                tickPositions.Clear();
                tickLabels.Clear();
                tickPositions.Add(currentMinValue);
                tickLabels.Add(string.Format("{0:0.#}", Math.Round(currentMinValue, 6)));
                return;
            }

            //adjust tick position -- the ticks should stay within minimum and maximum
            if (minimum < maximum)
            {
                // The nice limits were rounded outward; these loops step them back inside the
                // requested limits, so every tick lies within [minimum, maximum]. A limit off by
                // less than 1/256 of a step (float error, as 3 * 0.1 > 0.3) counts as inside.
                while (minimum - currentMinValue > spaceBetweenTicks / 256)
                {
                    currentMinValue += spaceBetweenTicks;
                }
                while (currentMaxValue - maximum > spaceBetweenTicks / 256)
                {
                    currentMaxValue -= spaceBetweenTicks;
                }
            }
            else
            {
                // Same adjustment for a reversed range, stepping in the opposite direction.
                while (currentMinValue - minimum > spaceBetweenTicks / 256)
                {
                    currentMinValue -= spaceBetweenTicks;
                }
                while (maximum - currentMaxValue > spaceBetweenTicks / 256)
                {
                    currentMaxValue += spaceBetweenTicks;
                }
            }

            GenerateTickLabels(currentMinValue, currentMaxValue, spaceBetweenTicks);

        }

        /// <param name="bounds">Designated scale bounds. It's important 
        /// to calculate spacing not from min-max values, which can
        /// lie outside the scale.</param>
        /// <param name="minimum">Designated min value of the scale</param>
        /// <param name="maximum">Designated max value of the scale</param>
        /// <returns>Labels spacing in pixels</returns>
        public List<int> GetTickSpacingInPixels(Rectangle bounds, double minimum, double maximum)
        {
            double dPos2Pixels = 0;
            double length = maximum - minimum;

            //length of the scale in pixels
            double widthInPixels = bounds.Width;
            double heightInPixels = bounds.Height;

            if (IsVertical)
            {
                dPos2Pixels = heightInPixels / length;
            }
            else
            {
                dPos2Pixels = widthInPixels / length;
            }

            //recalculate positions of the ticks to pixels
            int numberOfTicks = tickPositions.Count;

            tickPosPixels = new List<int>();
            for (int i = 0; i < numberOfTicks; i++)
            {
                // Uses the same rounding rule as the tick count, so a tick exactly at maximum
                // lands on the last pixel.
                int newTickPos = FloatToInt((tickPositions[i] - minimum) * dPos2Pixels);
                tickPosPixels.Add(newTickPos);
            }
            return tickPosPixels;
        }

    }
}
