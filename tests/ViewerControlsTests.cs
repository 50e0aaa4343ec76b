/*
 * Drives the viewer's threshold/opacity column, colour-table editor, menu and settings controls in
 * real forms, and checks what they report and what survives a restart. Each test runs in its own
 * temporary config folder, set through XDG_CONFIG_HOME and restored and deleted on Dispose. Files
 * written by a test's first form are therefore what its second form reads. Private members are
 * reached by reflection through Field and Call, and mouse handlers are invoked directly with built
 * event arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GUiDictionary;
using IDealColorLut;
using ViewerControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The viewer's side controls as the main form hosts them. Each test gets its own user
    /// application data folder (XDG_CONFIG_HOME under Mono), where the settings file and the
    /// colour tables are kept.
    /// </summary>
    public class ViewerControlsTests : IDisposable
    {
        /// <summary>
        /// Includes Public so that the same helpers find both public and private instance members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh, empty folder.
        /// </summary>
        private readonly string appData = Path.Combine(Path.GetTempPath(), "vc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites the variable; it is null when the variable was
        /// unset, and Dispose then removes the variable again.
        /// </summary>
        private readonly string previousAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ViewerControlsTests()
        {
            Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousAppData);
            // Recursive, so the settings file and any saved colour tables are removed as well.
            Directory.Delete(appData, true);
        }

        /// <summary>
        /// An unknown name makes GetField return null, and GetValue then throws
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Overloads are told apart only by argument count; a null argument plays no part in the
        /// choice and is simply passed on.
        /// </summary>
        private static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);

        private static MouseEventArgs Mouse(int x, int y, int clicks = 1) => new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0);

        /// <summary>
        /// The threshold/opacity column as the main form docks it, with its user colour tables
        /// loaded (Viewer constructor) and every event it raises recorded.
        /// </summary>
        private static ThresholdOpacityControl ShowThresholdOpacity(Form form, List<string> reports)
        {
            // Dock Right keeps the 120-pixel width and stretches the height to the 697-pixel
            // client area.
            var thop = new ThresholdOpacityControl { Size = new Size(120, 697), Dock = DockStyle.Right };
            form.ClientSize = new Size(400, 697);
            form.Controls.Add(thop);
            form.Show();
            thop.LoadUserColorMaps();
            // Handlers are attached after LoadUserColorMaps, so reports hold only what the test
            // itself triggers.
            thop.ColorMapStyleChangedEvent += style => reports.Add("style " + style);
            thop.ThresholdChangedEvent += (v, dragging) => reports.Add("threshold " + v + " " + dragging);
            thop.OpacityChangedEvent += (v, dragging) => reports.Add("opacity " + v + " " + dragging);
            thop.DefectThresholdChangedEvent += (v, dragging) => reports.Add("defect " + v + " " + dragging);
            return thop;
        }

        private static byte[] Row(byte[,] map, int i) => new[] { map[i, 0], map[i, 1], map[i, 2], map[i, 3] };

        [Fact]
        public void AColourTableEditedInTheEditorIsSavedAsCltAndComesBackAsAUserScale()
        {
            var reports = new List<string>();
            using (var form = new Form())
            {
                var thop = ShowThresholdOpacity(form, reports);
                // Editor in the colour menu: the editor opens on the scale in use (Inder).
                Field<ToolStripMenuItem>(thop, "StyleEditor").PerformClick();
                var editor = Field<ColorTableForm>(thop, "colorDialog");
                editor.SelectColorTable();
                var lut = Field<ColorLutControl>(editor, "ColorLut");
                Assert.Equal(13, lut.GetLutData().Count);
                byte[,] original = thop.ColorMap;

                // The second stop (10 %) is dragged to 15 %; the first stays where it is.
                int X(int percent) => 10 + percent * (lut.ClientSize.Width - 20) / 100;
                int y = lut.ClientSize.Height - 5;
                // The 0 % stop is tried first; the empty reports here and the row 0 check below
                // show that it neither moves nor raises an event.
                Call(lut, "OnMouseDown", Mouse(X(0), y));
                Call(lut, "OnMouseMove", Mouse(X(5), y));
                Call(lut, "OnMouseUp", Mouse(X(5), y));
                Assert.Empty(reports);
                Call(lut, "OnMouseDown", Mouse(X(10), y));
                Call(lut, "OnMouseMove", Mouse(X(15), y));
                Call(lut, "OnMouseUp", Mouse(X(15), y));

                // Moving the 10 % stop raises exactly one event, which switches the style to User.
                Assert.Equal(new[] { "style User" }, reports);
                // Row 1's first byte now holds 15, the percent the stop was dragged to.
                Assert.Equal(new byte[] { 15, 205, 202, 255 }, Row(thop.ColorMap, 1));
                Assert.Equal(new byte[] { 0, 255, 255, 255 }, Row(thop.ColorMap, 0));

                // Save writes the editor's table under the name given (here "Mine").
                CLThelper.WriteCLT(Path.Combine(ExternalDataHelper.ColorTablePath, "Mine.clt"), lut.GetLutData());
                // Reset in the list's context menu brings the table back as it was before the edit.
                Call(editor, "contextMenuItem_Click", null, EventArgs.Empty);
                // The reset restores only the live map; the file already written keeps the edit,
                // as the second run checks.
                Assert.Equal(Row(original, 1), Row(thop.ColorMap, 1));
                editor.Dispose();
            }

            // The next run finds the table in the colour menu and uses it.
            reports.Clear();
            using (var form = new Form())
            {
                var thop = ShowThresholdOpacity(form, reports);
                var menu = Field<ContextMenuStrip>(thop, "ColorMapStyleSelection");
                // Single fails if the menu lists no table named Mine, or two of them.
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Mine").PerformClick();

                Assert.Equal(new[] { "style User" }, reports);
                byte[,] map = thop.ColorMap;
                Assert.Equal(13, map.GetLength(0));
                // The edited stop comes back from the file, even though the first run reset its
                // map after saving.
                Assert.Equal(new byte[] { 15, 205, 202, 255 }, Row(map, 1));
                Assert.Equal(new byte[] { 100, 255, 0, 0 }, Row(map, 12));
            }
        }

        [Fact]
        public void DraggingTheThresholdAndOpacityCursorsReportsTheValues()
        {
            var reports = new List<string>();
            using (var form = new Form())
            {
                var thop = ShowThresholdOpacity(form, reports);
                thop.ActivateMIPmode();
                var area = Field<Control>(thop, "ThOpSliderArea");
                // Uses the control's own conversion, so the drags hit the cursors whatever the
                // slider's scale.
                int Y(int value) => (int)Call(thop, "ConvertThOpValueToCursorPosition", value);
                // Presses at from, then moves and releases at to. A drag that grabs a cursor
                // reports its value twice: dragging True on the move, False on release.
                void Drag(int x, int from, int to)
                {
                    Call(thop, "ThOpSliderArea_MouseDown", area, Mouse(x, Y(from)));
                    Call(thop, "ThOpSliderArea_MouseMove", area, Mouse(x, Y(to)));
                    Call(thop, "ThOpSliderArea_MouseUp", area, Mouse(x, Y(to)));
                }

                // Both drags start at Y(0), where the cursors sit at first. The x position picks
                // the cursor: 40 takes the threshold, 5 pixels from the right edge takes the
                // opacity.
                Drag(40, 0, 40);
                Drag(area.Width - 5, 0, 70);
                // A press away from both cursors moves nothing.
                Drag(40, 90, 20);

                // The press at 90 adds nothing to these four reports.
                Assert.Equal(new[] { "threshold 40 True", "threshold 40 False", "opacity 70 True", "opacity 70 False" }, reports);
                Assert.Equal(40, thop.Threshold);
                Assert.Equal(70, thop.Opacity);
            }
        }

        [Fact]
        public void LanguageOptionsAndRecentFileAreKeptInTheSettingsFileBetweenRuns()
        {
            // An empty file is enough, since only the reported title and the recent-file button
            // are checked.
            string data = Path.Combine(appData, "data");
            Directory.CreateDirectory(data);
            string scan = Path.Combine(data, "scan.vlm");
            File.WriteAllText(scan, "");
            var titles = new List<string>();

            // First run: a file is opened, German, compressed data and zero in the centre are
            // chosen, and the program closes (Viewer.CloseForm).
            using (var form = new Form())
            {
                var settings = new SettingsControl(false, false);
                var menu = new MenuControl();
                form.Controls.Add(settings);
                form.Controls.Add(menu);
                // Attached before SetApplicationType and SetDataTypes; the second run checks the
                // stored values right after those calls, without showing its form.
                menu.RegValuesReadEvent += (full, zero, th) => { settings.IsFullVizualization = full; settings.ZeroPositionState = zero; settings.DefectSizeThreshold = th; };
                menu.FileLoading += (title, path, item) => titles.Add(title);
                menu.SetApplicationType(ApplicationTypeEnum.Concrete);
                menu.SetDataTypes(new DataTypesSupporting { VLM = true });
                form.Show();
                Assert.Equal(new Size(66, 66), Field<PictureBox>(menu, "IWPictureBox").Image.Size);

                // The open dialog hands its file to LoadFile.
                menu.GetType().GetField("fileName", Any).SetValue(menu, scan);
                // fileName is set directly and LoadFile is called, as happens with the open
                // dialog's result.
                Call(menu, "LoadFile");

                var popup = Field<SettingsPopupControl>(settings, "settingsContainer");
                var languages = new List<ActualLanguage>();
                settings.LanguageChangingEvent += languages.Add;
                Field<RadioButton>(popup, "GermanRadio").Checked = true;
                Field<CheckBox>(popup, "CompressCheck").Checked = true;
                Field<RadioButton>(popup, "CenterRadio").Checked = true;
                // Compress and centre raise no language event; Single also fails on a duplicate
                // German report.
                Assert.Equal(ActualLanguage.German, Assert.Single(languages));

                // Close writes the settings file from the values passed in.
                menu.Close(settings.CurrentLanguage, settings.IsFullVizualization, settings.ZeroPositionState, settings.DefectSizeThreshold);
            }
            Assert.Equal(new[] { "scan.vlm" }, titles);
            // The concrete application type selects concrete.xml, written under the per-test
            // folder.
            Assert.True(File.Exists(Path.Combine(appData, "RALNONO-Solutions", "IntroView", "Options", "concrete.xml")));

            // Second run: the language is read before the form is built, the rest as the menu
            // loads its settings.
            Assert.Equal(ActualLanguage.German, SettingsReader.ReadLanguageConcrete());
            // No metal settings were written in this folder, and the metal reader gives Default.
            Assert.Equal(ActualLanguage.Default, SettingsReader.ReadLanguageMetal());
            using (var form = new Form())
            {
                var settings = new SettingsControl(false, false);
                var menu = new MenuControl();
                form.Controls.Add(settings);
                form.Controls.Add(menu);
                menu.RegValuesReadEvent += (full, zero, th) => { settings.IsFullVizualization = full; settings.ZeroPositionState = zero; settings.DefectSizeThreshold = th; };
                menu.SetApplicationType(ApplicationTypeEnum.Concrete);
                menu.SetDataTypes(new DataTypesSupporting { VLM = true });

                // False because compressed data was chosen in the first run.
                Assert.False(settings.IsFullVizualization);
                Assert.Equal(ZeroPosition.Center, settings.ZeroPositionState);
                // The file opened in the first run is the first recent button.
                Assert.Equal("scan.vlm", Field<List<Button>>(menu, "RecentButtons")[0].Text);
            }
        }
    }
}
