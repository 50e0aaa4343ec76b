/*
 * Checks how the ruler controls choose ticks, through what a shown and painted ruler exposes.
 * Ruler places a fresh axis in a form and sets its unit and range. It paints the axis to a bitmap,
 * then reads tick values and pixels from the control and labels from its private scale generator
 * by reflection. The last test skips the control and calls the generator's six-parameter
 * CalculateTickSpacing directly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using idealRules;
using Xunit;

namespace Tests
{
    public class IdealRulesTests
    {
        /// <summary>
        /// Private instance members only, because the painter and generator fields read below are
        /// not public.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Shows a ruler in a form, as a scan window places it, sets its range in mm and paints it;
        /// returns its tick values, tick pixels and labels.
        /// </summary>
        private static (double[] values, int[] pixels, List<string> labels) Ruler(IdealAxisControl axis, Size size, double min, double max)
        {
            using (var form = new Form())
            {
                // Without Dock None the form's layout could change the given size, and every
                // expected pixel depends on that size.
                axis.Dock = DockStyle.None;
                axis.Size = size;
                form.Controls.Add(axis);
                form.Show();
                axis.Unit = "mm";
                axis.SetMinMaxValue(min, max);
                // The tick labels are read only after this paint.
                using (var bmp = new Bitmap(size.Width, size.Height))
                    axis.DrawToBitmap(bmp, axis.ClientRectangle);
                var painter = axis.GetType().BaseType.GetField("scale", Any).GetValue(axis);
                var generator = painter.GetType().GetField("scaleGenerator", Any).GetValue(painter);
                var labels = (List<string>)generator.GetType().GetProperty("TickLabels").GetValue(generator);
                return (axis.GetTickPositions_units(), axis.GetTickPositions_px(), labels.ToList());
            }
        }

        /// <summary>
        /// Only the first label carries the unit: Labels(20, 40) gives "20mm", "40".
        /// </summary>
        private static string[] Labels(params double[] values) =>
            values.Select((v, i) => v.ToString() + (i == 0 ? "mm" : "")).ToArray();

        [Fact]
        public void RangeNotStartingAtZeroGetsRoundTicksInsideIt()
        {
            // A vertical ruler 250 pixels long (its border takes the last row).
            var r = Ruler(new IdealAxisLeft(), new Size(26, 251), 13, 87);

            Assert.Equal(new[] { 20.0, 40, 60, 80 }, r.values);
            // Pixels follow (v - 13) * 250 / 74 truncated, so 60 gives 158.8 and is expected as
            // 158.
            Assert.Equal(new[] { 23, 91, 158, 226 }, r.pixels);
            Assert.Equal(Labels(20, 40, 60, 80), r.labels);
        }

        [Fact]
        public void SmallRangesKeepTheirEdgeTicksAndDistinctLabels()
        {
            var r = Ruler(new IdealAxisTop(), new Size(250, 26), 0, 0.3);
            Assert.Equal(new[] { 0, 0.1, 0.2, 0.3 }, r.values.Select(v => System.Math.Round(v, 9)));
            // 0.2 maps to 166.7 over 250 pixels and is expected truncated to 166.
            Assert.Equal(new[] { 0, 83, 166, 250 }, r.pixels);
            Assert.Equal(Labels(0, 0.1, 0.2, 0.3), r.labels);

            r = Ruler(new IdealAxisTop(), new Size(250, 26), 0, 0.05);
            Assert.Equal(new[] { 0, 0.01, 0.02, 0.03, 0.04, 0.05 }, r.values.Select(v => System.Math.Round(v, 9)));
            Assert.Equal(new[] { 0, 50, 100, 150, 200, 250 }, r.pixels);
            Assert.Equal(Labels(0, 0.01, 0.02, 0.03, 0.04, 0.05), r.labels);
        }

        [Fact]
        public void NiceLimitsOnAShortAreaGiveOneTickAtTheMinimum()
        {
            // Under 50 pixels the step is zero; the nice-limits mode then takes the single tick.
            var generator = System.Activator.CreateInstance(typeof(IdealAxisControl).Assembly.GetType("idealRules.ScaleGenerator"));
            // The last two entries are out slots that Invoke writes back into this array; they are
            // read below as labels and values.
            var args = new object[] { new Rectangle(0, 0, 40, 26), 13.0, 87.0, true, null, null };
            generator.GetType().GetMethods().Single(m => m.Name == "CalculateTickSpacing" && m.GetParameters().Length == 6).Invoke(generator, args);
            Assert.Equal(new[] { 13.0 }, (List<double>)args[5]);
            Assert.Equal(new[] { "13" }, (List<string>)args[4]);
        }
    }
}
