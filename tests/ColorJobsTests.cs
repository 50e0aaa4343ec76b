using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenderingDataBaseLibrary;
using RenderingPresentation;
using VlmFileFormat;
using ViewerControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's colour, threshold, opacity, gain, TGC and defect jobs, driven through the
    /// Viewer's own controls as the user works them, checked on what the views show. The data is a
    /// 12 x 10 x 8 VLM volume of 10000 with 30000 in its first half along x.
    /// </summary>
    public class ColorJobsTests : IDisposable
    {
        private const ushort High = 30000, Low = 10000;

        private readonly string appData = Path.Combine(Path.GetTempPath(), "cj-" + Guid.NewGuid().ToString("N"));
        private readonly string previousAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");

        public ColorJobsTests()
        {
            Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            var data = new ushort[12 * 10 * 8];
            for (int i = 0; i < data.Length; i++) data[i] = i % 12 < 6 ? High : Low;
            VlmReaderWriter.Write(path, new VLMdescriptor(12, 10, 8, 1f, 1f, 1f), data);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousAppData);
            Directory.Delete(appData, true);
            File.Delete(path);
        }

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, RunningProgram.Any).GetValue(o);

        private static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, RunningProgram.Any).Invoke(o, args);

        private static MouseEventArgs Mouse(int x, int y, int clicks = 1) => new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0);

        /// <summary>The colour a view shows for a sample under a scale of the engine's.</summary>
        private static Color MapColor(Action<ColorMaps> scale, ushort sample)
        {
            var maps = new ColorMaps();
            scale(maps);
            return new ColorSpectrum(512, maps.ColorMapPoints.ToDictionary(p => p.AmplitudeInPercent, p => p.CurrentColor)).GetColor(sample * 2 / 65535f);
        }

        /// <summary>
        /// The program with the test's data set open, its window made smaller by the user (each
        /// view is drawn on the CPU).
        /// </summary>
        private RunningProgram Open()
        {
            var program = RunningProgram.Start();
            program.Viewer.ClientSize = new Size(900, 700);
            program.Open("test.vlm", path);
            return program;
        }

        /// <summary>Waits until every view has answered what was asked of it.</summary>
        private static void Drawn(RunningProgram program)
        {
            RunningProgram.Pump(() => new[] { "volumeWindow", "bscanWindow", "cscanWindow", "dscanWindow" }
                .All(w => !program.Field<RenderWindow>(w).IsBusy), "the views are drawn");
        }

        private static int Count(Control view, Color color) => VolumeEngineTests.Count(RunningProgram.Grab(view), color);

        /// <summary>Drags a slider's cursor with the mouse, as its area's handlers see it.</summary>
        private static void Drag(Control slider, string area, int x, int from, int to)
        {
            object sender = Field<Control>(slider, area);
            Call(slider, area + "_MouseDown", sender, Mouse(x, from));
            Call(slider, area + "_MouseMove", sender, Mouse(x, to));
            Call(slider, area + "_MouseUp", sender, Mouse(x, to));
        }

        /// <summary>
        /// Runs what opens a modal dialog; a timer answers the dialog as the user does as soon as
        /// it shows.
        /// </summary>
        private static void Answer<TForm>(Action<TForm> answer, Action open) where TForm : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                open();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>Double-clicks the slider and types the value into the input dialog it opens.</summary>
        private static void Type(ThresholdOpacityControl thop, int x, decimal value)
        {
            object area = Field<Control>(thop, "ThOpSliderArea");
            Answer<InputValueForm>(input =>
            {
                input.input.Value = value;
                Call(input, "buttonApply_Click", null, EventArgs.Empty);
            }, () => Call(thop, "ThOpSliderArea_MouseDoubleClick", area, Mouse(x, 300, 2)));
        }

        [Fact]
        public void ThePresetScalesAndAUserTableChangeTheViewsColours()
        {
            // A user table kept in the colour table folder: black to magenta.
            ExternalDataHelper.CheckColorTablePath();
            var blend = new ColorBlend { Colors = new[] { Color.Black, Color.Magenta }, Positions = new[] { 0f, 1f } };
            CLThelper.WriteCLT(Path.Combine(ExternalDataHelper.ColorTablePath, "Magenta.clt"), CLThelper.ColorBlend2LutEntries(blend));

            using (var program = Open())
            {
                var thop = program.Field<ThresholdOpacityControl>("ThresholdOpacity");
                var volume = program.Field<Control>("volumeWindow");
                var presets = new (string Item, Action<ColorMaps> Scale)[]
                {
                    ("OlympusStyle", m => m.SetOlympusColorMap()), ("InderStyle", m => m.SetInderColorMap()),
                    ("GreyStyle", m => m.SetGreyColorMap()), ("AcsStyle", m => m.SetAcsColorMap()),
                };
                foreach (var preset in presets)
                {
                    Field<ToolStripMenuItem>(thop, preset.Item).PerformClick();
                    Drawn(program);
                    Bitmap shot = RunningProgram.Grab(volume);
                    Assert.True(VolumeEngineTests.Count(shot, MapColor(preset.Scale, High)) > 20, preset.Item + ": high");
                    Assert.True(VolumeEngineTests.Count(shot, MapColor(preset.Scale, Low)) > 20, preset.Item + ": low");
                }

                // The user table, found in the folder at the start, in the colour menu.
                var menu = Field<ContextMenuStrip>(thop, "ColorMapStyleSelection");
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Magenta").PerformClick();
                Drawn(program);
                byte[,] user = { { 0, 0, 0, 0 }, { 100, 255, 0, 255 } };
                Assert.True(Count(volume, MapColor(m => m.SetUserColorMap(user), High)) > 20, "user");
            }
        }

        [Fact]
        public void ThresholdOpacityGainAndTgcDraggedOrTypedChangeTheViews()
        {
            using (var program = Open())
            {
                var thop = program.Field<ThresholdOpacityControl>("ThresholdOpacity");
                var gain = program.Field<GainControl>("Gain");
                var tgc = program.Field<TGCControl>("Tgc");
                var volume = program.Field<Control>("volumeWindow");
                Color high = MapColor(m => m.SetAcsColorMap(), High), low = MapColor(m => m.SetAcsColorMap(), Low);
                Assert.True(Count(volume, low) > 20);

                // Threshold dragged from 0 to 40 %: the low values (30 %) are no longer shown.
                int ThOp(int value) => (int)Call(thop, "ConvertThOpValueToCursorPosition", value);
                Drag(thop, "ThOpSliderArea", 40, ThOp(0), ThOp(40));
                Drawn(program);
                Assert.Equal(40, thop.Threshold);
                Assert.True(Count(volume, high) > 20, "threshold: high");
                Assert.True(Count(volume, low) < 5, "threshold: low");

                // Typed in: back to 20 %, the low values come back.
                Type(thop, 40, 20);
                Drawn(program);
                Assert.Equal(20, thop.Threshold);
                Assert.True(Count(volume, low) > 20, "typed threshold: low");

                // Gain dragged up: the low values are drawn amplified.
                int G(int value) => (int)Call(gain, "ConvertGainValueToCursorPosition", value);
                Drag(gain, "GainSliderArea", 10, G(0), G(6));
                Drawn(program);
                Assert.InRange(gain.Gain, 5, 6);
                Color amplified = MapColor(m => m.SetAcsColorMap(), (ushort)(Low * Math.Pow(10, gain.Gain / 20.0)));
                Assert.True(Count(volume, amplified) > 20, "gain: amplified");
                Assert.True(Count(volume, low) < 5, "gain: low");

                // Texture mode, opacity typed in: the volume is drawn otherwise.
                program.Call("Buttons_TextureEnabling");
                Drawn(program);
                Bitmap texture = RunningProgram.Grab(volume);
                Type(thop, Field<Control>(thop, "ThOpSliderArea").Width - 5, 80);
                Drawn(program);
                Assert.Equal(80, thop.Opacity);
                int changed = VolumeEngineTests.Changed(texture, RunningProgram.Grab(volume));
                Assert.True(changed > 100, "opacity: " + changed);

                // TGC dragged (dB/m) on a volume of one value at every depth, 990 mm deep, in the
                // B-scan alone (depth downwards): at 0 its rows are one colour; at 30 dB/m the deep
                // rows are drawn amplified and the shallowest row stays as it was.
                VlmReaderWriter.Write(path, new VLMdescriptor(12, 10, 8, 1f, 110f, 1f), Enumerable.Repeat(Low, 12 * 10 * 8).ToArray());
                program.Open("test.vlm", path);
                program.Call("Buttons_BScanEnabling");
                Drawn(program);
                var bscan = Field<Control>(program.Field<ScanWindow>("bscanWindow"), "DrawingArea");
                Bitmap flat = RunningProgram.Grab(bscan);
                int T(int value) => (int)Call(tgc, "ConvertTgcValueToCursorPosition", value);
                Drag(tgc, "SliderArea", 10, T(0), T(30));
                Drawn(program);
                Assert.InRange(tgc.TGC, 29, 30);
                int[] atZero = VolumeEngineTests.Pixels(flat), at30 = VolumeEngineTests.Pixels(RunningProgram.Grab(bscan));
                // Within the frame line along the right and bottom edges.
                int width = flat.Width, rows = flat.Height - 3;
                int Middle(int[] pixels, int y) => pixels[y * width + width / 2];
                bool Near(int a, int b) => VolumeSceneWindowTests.Near(Color.FromArgb(a), Color.FromArgb(b), 6);
                for (int y = 0; y < rows; y++)
                {
                    Assert.All(Enumerable.Range(0, width - 3), x => Assert.Equal(Middle(atZero, y), atZero[y * width + x]));
                }
                // The top row lies a fraction of a millimetre deep: one colour step may change.
                Assert.True(Near(Middle(atZero, 0), Middle(at30, 0)), "tgc: shallowest row");
                Assert.False(Near(Middle(at30, 0), Middle(at30, rows - 1)), "tgc: deepest row");
            }
        }

        /// <summary>Pixels of the defect overlay: the defects are drawn black over the scan.</summary>
        private static Point[] Defects(Control view)
        {
            Bitmap shot = RunningProgram.Grab(view);
            int[] pixels = VolumeEngineTests.Pixels(shot);
            // Within the edges (a dark frame line runs along them).
            return Enumerable.Range(0, pixels.Length).Select(i => new Point(i % shot.Width, i / shot.Width))
                .Where(p => p.X > 2 && p.Y > 2 && p.X < shot.Width - 3 && p.Y < shot.Height - 3)
                .Where(p => VolumeSceneWindowTests.Near(Color.FromArgb(pixels[p.Y * shot.Width + p.X]), Color.Black, 6)).ToArray();
        }

        [Fact]
        public void DefectsOnInTheirModesWithTheirThresholdsAndOff()
        {
            using (var program = Open())
            {
                program.Call("Buttons_BCDEnabling");
                Drawn(program);
                var defect = Field<DefectControl>(program.Field<ButtonsControl>("Buttons"), "Defect");
                var thop = program.Field<ThresholdOpacityControl>("ThresholdOpacity");
                var bscan = program.Field<ScanWindow>("bscanWindow");
                var area = Field<Control>(bscan, "DrawingArea");
                var cursors = Field<CursorsContainer>(bscan, "cursorsContainer");
                Assert.Empty(Defects(area));

                // Centre: the high half (above the 50 % defect threshold) is marked; a double
                // click on it labels its centre.
                Call(defect, "PositionButton_Click", null, EventArgs.Empty);
                Drawn(program);
                Point[] marked = Defects(area);
                Assert.True(marked.Length > 50, "defects shown: " + marked.Length);
                var on = new Point((int)marked.Average(p => p.X), (int)marked.Average(p => p.Y));
                void DoubleClick() => Call(bscan, "DrawingArea_MouseDoubleClick", area, Mouse(on.X, on.Y, 2));
                DoubleClick();
                Assert.Single(Field<System.Collections.IDictionary>(cursors, "detectedCenterDefects"));

                // Distance: two double clicks give one full distance; size: one gives its size.
                Call(defect, "DistanceButton_Click", null, EventArgs.Empty);
                Drawn(program);
                DoubleClick();
                DoubleClick();
                var distances = Field<System.Collections.IDictionary>(cursors, "detectedDefectDistances");
                Assert.True(distances.Values.Cast<DistanceDescription>().Single().isFull);
                Call(defect, "SizeButton_Click", null, EventArgs.Empty);
                Drawn(program);
                DoubleClick();
                Assert.Single(Field<System.Collections.IDictionary>(cursors, "detectedDefectSizes"));

                // Defect threshold dragged above the high values: nothing is a defect any more.
                int ThOp(int value) => (int)Call(thop, "ConvertThOpValueToCursorPosition", value);
                Drag(thop, "ThOpSliderArea", 10, ThOp(50), ThOp(95));
                Drawn(program);
                Assert.True(thop.ThresholdDefect >= 94);
                Assert.Empty(Defects(area));
                Drag(thop, "ThOpSliderArea", 10, ThOp(thop.ThresholdDefect), ThOp(50));
                Drawn(program);
                Assert.True(Defects(area).Length > 50, "defects back");

                // Defect size threshold above the marked area's size: it is no longer shown.
                var settings = program.Field<SettingsControl>("ExpandedSettings");
                Answer<DefectSizeThresholdForm>(form =>
                {
                    form.DefectSizeThreshold = 100000;
                    Call(form, "OKButton_Click", null, EventArgs.Empty);
                }, () => Call(settings, "DefectLabel_MouseClick", null, Mouse(1, 1)));
                Assert.Equal(100000, settings.DefectSizeThreshold);
                Assert.Empty(Defects(area));

                // Off: the same button again.
                Answer<DefectSizeThresholdForm>(form =>
                {
                    form.DefectSizeThreshold = 0;
                    Call(form, "OKButton_Click", null, EventArgs.Empty);
                }, () => Call(settings, "DefectLabel_MouseClick", null, Mouse(1, 1)));
                Assert.True(Defects(area).Length > 50, "defects back");
                Call(defect, "SizeButton_Click", null, EventArgs.Empty);
                Drawn(program);
                Assert.Empty(Defects(area));
            }
        }
    }
}
