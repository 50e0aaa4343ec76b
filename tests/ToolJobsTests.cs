/*
 * Runs the program's tools end to end on a small VLM volume written to a temporary file for each
 * test, acting on private controls and protected handlers through reflection as the user would.
 * xUnit makes a new instance per test, so the constructor writes a fresh file and Dispose deletes
 * it. Modal dialogs would block the test thread, so WithDialog answers them from a timer that
 * ticks inside the dialog's own message loop. The tests check the information panel and
 * synchronised cursors, the curve export to XML, the screenshot report's picture and settings, and
 * the language and settings kept across a restart.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using IntroView_JALBETOR;
using RenderingPresentation;
using ScreenShot;
using VlmFileFormat;
using ViewerControls;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's tools past the licence check, driven through its own controls: the cursors
    /// of the scan windows and the information panel, the curve export, the screenshot report,
    /// the settings with the language, About and Exit. The data set: 12 x 10 x 8 voxels, spacing
    /// 1, high values where the first index is below 6.
    /// </summary>
    public class ToolJobsTests : IDisposable
    {
        /// <summary>
        /// Cursors are found on screen by counting pixels of this colour along a column or row.
        /// </summary>
        private static readonly Color CursorLine = Color.Gray;
        /// <summary>
        /// A random file name keeps tests that run at the same time from sharing one data file.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");

        public ToolJobsTests()
        {
            var data = new ushort[12 * 10 * 8];
            // i % 12 is the first, fastest-running index, so every row of 12 has 30000 in its
            // first 6 voxels and 10000 in the rest.
            for (int i = 0; i < data.Length; i++) data[i] = (ushort)(i % 12 < 6 ? 30000 : 10000);
            VlmReaderWriter.Write(path, new VLMdescriptor(12, 10, 8, 1f, 1f, 1f), data);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>A field of o, declared by its class or a base class.</summary>
        internal static T F<T>(object o, string name)
        {
            // Walks from the runtime type up through each base class with DeclaredOnly, because
            // private fields of a base class are not returned when asking the derived type; the
            // view tests use this helper too.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, RunningProgram.Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            // A missing name fails with that name instead of a null reference further on.
            throw new MissingFieldException(name);
        }

        /// <summary>The user's click on a button that a control holds under that name.</summary>
        private static void Press(object owner, string button) =>
            typeof(Button).GetMethod("OnClick", RunningProgram.Any).Invoke(F<Button>(owner, button), new object[] { EventArgs.Empty });

        /// <summary>
        /// Sends the event to the scan's DrawingArea picture box; a double click carries a click
        /// count of 2, everything else 1.
        /// </summary>
        private static void Mouse(ScanWindow scan, string what, int x, int y, MouseButtons b = MouseButtons.Left) =>
            typeof(Control).GetMethod(what, RunningProgram.Any).Invoke(F<PictureBox>(scan, "DrawingArea"),
                new object[] { new MouseEventArgs(b, what == "OnMouseDoubleClick" ? 2 : 1, x, y, 0) });

        /// <summary>Right click on the scan, then the item of the menu that opens.</summary>
        private static void Menu(ScanWindow scan, string item)
        {
            // A right click at (10, 10) opens the drawing area's context menu.
            Mouse(scan, "OnMouseClick", 10, 10, MouseButtons.Right);
            var menu = F<ContextMenuStrip>(scan, "DrawingAreaContextMenu");
            var it = F<ToolStripMenuItem>(scan, item);
            // The item must be both in the menu and enabled before it is clicked, so an item the
            // mode does not offer fails here with its name.
            Assert.True(menu.Items.Contains(it) && it.Enabled, item + " is offered");
            it.PerformClick();
            // Closing the menu keeps it from staying open into the next step.
            menu.Close();
        }

        /// <summary>
        /// Runs act, which opens a modal dialog of type T; a timer on this thread hands the
        /// dialog to answer while it is up, which must close it.
        /// </summary>
        private static void WithDialog<T>(Action act, Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            // The flags and counter are changed only by the tick handler, which runs on this
            // thread, so no locking is needed.
            bool seen = false;
            Exception failure = null;
            int ticks = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            // act blocks in the dialog's nested message loop; a Windows Forms timer ticks in that
            // same loop, which is how this handler reaches the open dialog.
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                // seen makes the answer run once, even if the dialog is still visible on later
                // ticks.
                if (dialog != null && !seen)
                {
                    seen = true;
                    try { answer(dialog); }
                    catch (Exception ex) { failure = ex; }
                    // If answer left the dialog open it is closed here, so act can return.
                    if (dialog.Visible) dialog.Close();
                }
                else if (++ticks > 400)
                {
                    // Every tick without an answer counts; after 400 ticks of 50 ms, about 20
                    // seconds, every matching form is closed so a dialog that never appears or
                    // never closes cannot hang the test.
                    foreach (Form f in Application.OpenForms.OfType<T>().Where(f => which == null || which(f)).ToList()) f.Close();
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                // Disposed even when act throws, so the timer cannot tick into later tests.
                timer.Dispose();
            }
            Assert.True(seen, typeof(T).Name + " is shown");
            // The dialog's failure is raised only after the seen check, with the original
            // exception kept as the inner one.
            if (failure != null) throw new Exception("in the dialog: " + failure.Message, failure);
        }

        /// <summary>
        /// Waits, through Pump, until none of the four render windows reports IsBusy, so the views
        /// hold their finished images before they are checked.
        /// </summary>
        private static void Idle(RunningProgram program) =>
            RunningProgram.Pump(() => !new[] { "volumeWindow", "bscanWindow", "cscanWindow", "dscanWindow" }.Any(w => program.Field<RenderWindow>(w).IsBusy), "the views are drawn");

        /// <summary>The two values of a cursor's "(x, y)".</summary>
        private static double[] Values(ScanWindow scan) =>
            scan.CursorValueString.Trim('(', ')').Split(new[] { ", " }, StringSplitOptions.None).Select(v => double.Parse(v, CultureInfo.CurrentCulture)).ToArray();

        /// <summary>
        /// Counts how many of the n points given by at have exactly colour c, comparing ARGB
        /// values.
        /// </summary>
        private static int CountOf(Bitmap shot, Color c, Func<int, Point> at, int n) =>
            Enumerable.Range(0, n).Count(i => shot.GetPixel(at(i).X, at(i).Y).ToArgb() == c.ToArgb());

        [Fact]
        public void TheInfoPanelShowsTheLoadedSizesAndSynchronisedCursorsFollowAcrossTheBCDScans()
        {
            using (var program = RunningProgram.Start())
            {
                program.Open("test.vlm", path);
                var info = program.Field<DataSetInfoControl>("DataSetInfo");
                // Each expected size is one less than a file dimension at spacing 1: X from 12, Y
                // from 8, Z from 10.
                Assert.Equal(new[] { "11 (1) ", "7 (1) ", "9 (1) " }, new[] { "xValue", "yValue", "zValue" }.Select(v => F<string>(info, v)));

                var buttons = program.Field<ButtonsControl>("Buttons");
                // The BCD button shows the three scans together, so all three windows are drawn
                // and can be compared.
                Press(F<Control>(buttons, "BCDScan"), "BCDButton");
                Idle(program);
                ScanWindow b = program.Field<ScanWindow>("bscanWindow"), c = program.Field<ScanWindow>("cscanWindow"), d = program.Field<ScanWindow>("dscanWindow");
                var cursor = F<Control>(buttons, "Cursor");

                // Point cursors, synchronised: set on B (X across, Z down), C takes its X and D
                // its Z; the panel shows X from D, Y from B, Z from C.
                Press(cursor, "SyncButton");
                // A double click sets the point cursor on B at pixel (100, 150).
                Mouse(b, "OnMouseDoubleClick", 100, 150);
                double[] vb = Values(b), vc = Values(c), vd = Values(d);
                // With synchronisation on, C takes B's first value and D takes B's second.
                Assert.Equal(vb[0], vc[0]);
                Assert.Equal(vb[1], vd[1]);
                // On screen: C's cursor line stands at B's column, D's lies at B's row.
                Bitmap cShot = RunningProgram.Grab(F<PictureBox>(c, "DrawingArea")), dShot = RunningProgram.Grab(F<PictureBox>(d, "DrawingArea"));
                Assert.Equal(new[] { d.CursorValueString, b.CursorValueString, c.CursorValueString },
                    new[] { "xInfo", "yInfo", "zInfo" }.Select(v => F<string>(info, v)));
                // C's cursor line should cover more than 240 of the 250 pixels of column 100.
                Assert.True(CountOf(cShot, CursorLine, y => new Point(100, y), 250) > 240, "C's cursor at x 100");
                // D's cursor line should cover more than 390 of 400 pixels along row 150.
                Assert.True(CountOf(dShot, CursorLine, x => new Point(x, 150), 400) > 390, "D's cursor at y 150");
                // Column 200 has almost no cursor colour, so the counts above come from a line and
                // not from a grey picture.
                Assert.True(CountOf(cShot, CursorLine, y => new Point(200, y), 250) < 10);

                // Size cursors: a box set on C gives B its X span and D its Y span (D's across).
                Press(cursor, "SizeButton");
                // In size mode the double click on C sets a box cursor there.
                Mouse(c, "OnMouseDoubleClick", 200, 100);
                vb = Values(b); vc = Values(c); vd = Values(d);
                Assert.Equal(vc[0], vb[0]);
                // D's first value, its across axis, is checked against C's second within 0.03
                // rather than exactly.
                Assert.InRange(vd[0], vc[1] - 0.03, vc[1] + 0.03);
                // Processes pending messages before the panel's strings are read again.
                Application.DoEvents();
                Assert.Equal(new[] { d.CursorValueString, b.CursorValueString, c.CursorValueString },
                    new[] { "xInfo", "yInfo", "zInfo" }.Select(v => F<string>(info, v)));
            }
        }

        [Fact]
        public void ACurveDrawnOnTheBScanIsExportedToTheFileChosenInTheSaveDialog()
        {
            // A GUID in the name keeps the export file apart from other runs.
            string xml = Path.Combine(Path.GetTempPath(), "curves-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var program = RunningProgram.Start())
            {
                program.Open("test.vlm", path);
                var buttons = program.Field<ButtonsControl>("Buttons");
                // Only the B-scan is shown, where the curve is drawn.
                Press(F<Control>(buttons, "BCDScan"), "BScanButton");
                Idle(program);
                Press(F<Control>(buttons, "Curve"), "Button");
                Idle(program);
                ScanWindow b = program.Field<ScanWindow>("bscanWindow");
                // The curve's points are set by double clicks between the start and finish items
                // of the scan's menu.
                Menu(b, "CurveStartItem");
                Mouse(b, "OnMouseDoubleClick", 100, 50);
                Mouse(b, "OnMouseDoubleClick", 200, 150);
                Mouse(b, "OnMouseDoubleClick", 300, 50);
                Menu(b, "CurveFinishItem");

                // Mono's save dialog is a form of its own: the file name typed, then Save.
                WithDialog<Form>(() => Menu(b, "CurveExportItem"), dialog =>
                {
                    // The form's owner field holds the SaveFileDialog, whose name box and save
                    // button are filled and clicked here.
                    var owner = F<SaveFileDialog>(dialog, "owner");
                    F<ComboBox>(owner, "fileNameComboBox").Text = xml;
                    F<Button>(owner, "openSaveButton").PerformClick();
                }, f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");

                var doc = new XmlDocument();
                doc.Load(xml);
                // A missing node makes SelectSingleNode return null, so the read fails there.
                Func<string, string> text = p => doc.SelectSingleNode(p).InnerText;
                // After a load the sliders gate the whole data set: B from 0 to 7.
                Assert.Equal("test.vlm", text("/Curves/FileName"));
                Assert.Equal("B-Scan", text("/Curves/View"));
                // The B gate spans 0 to 7, the full extent of the file's 8-voxel axis.
                Assert.Equal("0 - 7", text("/Curves/PlaneGate"));
                // Exactly one curve is written.
                Assert.Single(doc.SelectNodes("/Curves/Curve"));
                // The points in the scan's units: X 0..11 across, Z 0..9 down.
                var axis = F<IdealAxisContainer>(b, "axisContainer");
                // The expected text comes from the scan's own pixel-to-unit mapping, rounded to 3
                // places, so it matches the export however wide the window is.
                Func<int, int, string> point = (x, y) => "X = " + Math.Round(axis.GetValueX(x), 3) + ", Y = " + Math.Round(axis.GetValueY(y), 3);
                Assert.Equal(point(100, 50), text("/Curves/Curve/ControlPoints/P1"));
                Assert.Equal(point(200, 150), text("/Curves/Curve/ControlPoints/P2"));
                Assert.Equal(point(300, 50), text("/Curves/Curve/ControlPoints/P3"));
                int width = F<PictureBox>(b, "DrawingArea").Width;
                // X runs from 0 to 11 over the drawing width: with a width of 600, pixel 300 maps
                // to 5.5, within 0.05.
                Assert.InRange(axis.GetValueX(300), 11 * 300.0 / width - 0.05, 11 * 300.0 / width + 0.05);
            }
            File.Delete(xml);
        }

        [Fact]
        public void TheScreenshotReportGetsThePictureOfTheViewAndItsSettings()
        {
            using (var program = RunningProgram.Start())
            {
                program.Open("test.vlm", path);
                var buttons = program.Field<ButtonsControl>("Buttons");
                // Set inside the dialog's answer and read only after WithDialog returns.
                Bitmap picture = null;
                ScreenShotSettings settings = null;
                WithDialog<ScreenShotForm>(() => Press(F<Control>(buttons, "ScreenShot"), "Button"), form =>
                {
                    picture = (Bitmap)F<PictureBox>(form, "PictureView").Image;
                    settings = F<ScreenShotSettings>(form, "settings");
                    // The close button ends the dialog from within, so WithDialog does not have to
                    // close it.
                    Press(form, "CloseButton");
                });

                // More than 1000 pixels in each value's mapped colour show that both halves of the
                // volume are in the picture.
                Assert.True(VolumeEngineTests.Count(picture, VolumeEngineTests.MapColor(30000)) > 1000, "the picture shows the volume's high values");
                Assert.True(VolumeEngineTests.Count(picture, VolumeEngineTests.MapColor(10000)) > 1000, "the picture shows the volume's low values");
                Assert.Equal(PictureEnum.Volume, settings.Scan);
                Assert.Equal(1, settings.RenderingMode);
                Assert.Equal(50, settings.DefectThreshold);
                Assert.False(settings.IsPlane);
                // Each gate spans a whole axis, from 0 to its dimension less one: 8, 10 and 12
                // voxels.
                Assert.Equal(new[] { 0f, 7f, 0f, 9f, 0f, 11f }, new[] { settings.BSGate, settings.BEGate, settings.CSGate, settings.CEGate, settings.DSGate, settings.DEGate });
                Assert.Equal("test.vlm", settings.DataSetName);
                Assert.Equal(path, settings.FileSource);
            }
        }

        [Fact]
        public void TheLanguageChangesTheTextsAndAboutAndExitKeepsTheSettingsForTheNextStart()
        {
            // The settings file is saved first and restored in the finally block, so the test
            // leaves it as it found it.
            string file = ExternalDataHelper.RegistryFileConcrete;
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            // Choosing German changes the thread's cultures, so they are kept here to be set back.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // No settings file yet: English, compressed data, zero on the object edge.
                File.Delete(file);
                using (var program = RunningProgram.Start())
                {
                    var settings = program.Field<SettingsControl>("ExpandedSettings");
                    var popup = F<SettingsPopupControl>(settings, "settingsContainer");
                    // With no settings file the defaults apply: full visualisation off and zero at
                    // the object edge.
                    Assert.Equal(new object[] { false, ZeroPosition.Object }, new object[] { settings.IsFullVizualization, settings.ZeroPositionState });
                    var menu = F<Control>(program.Field<MenuControl>("ExpandedMenu"), "menuContainer");
                    Assert.Equal("Open", F<Button>(menu, "OpenButton").Text);

                    // The language changes at once in the scan titles, the menu and the
                    // information panel.
                    F<RadioButton>(popup, "GermanRadio").PerformClick();
                    Assert.Equal("B-Bild", F<Label>(program.Field<ScanWindow>("bscanWindow"), "Titel").Text);
                    Assert.Equal("Öffnen", F<Button>(menu, "OpenButton").Text);
                    Assert.StartsWith("   Abmessungen (", F<string>(program.Field<DataSetInfoControl>("DataSetInfo"), "spacingLabel"));

                    WithDialog<AboutForm>(() => Press(menu, "AboutButton"), about =>
                    {
                        Assert.StartsWith("Dieses Programm ist", F<Label>(about, "InfoLabel").Text);
                        Press(about, "OKButton");
                    });

                    // CheckBox has no PerformClick, so its OnClick is invoked instead; the call
                    // reaches the check box's own override, which toggles it.
                    typeof(Control).GetMethod("OnClick", RunningProgram.Any).Invoke(F<CheckBox>(popup, "CompressCheck"), new object[] { EventArgs.Empty });
                    F<RadioButton>(popup, "SensorRadio").PerformClick();
                    Assert.Equal(new object[] { true, ZeroPosition.Sensor }, new object[] { settings.IsFullVizualization, settings.ZeroPositionState });

                    // Exit: Application.Exit closes the window (which saves the settings and
                    // stops the engine) and posts the quit that would end Application.Run; the
                    // message loop takes it here.
                    Press(menu, "ExitButton");
                    // Exit closes the viewer, so the form is disposed by the time the button's
                    // click returns.
                    Assert.True(program.Viewer.IsDisposed, "the window is closed");
                    // Waits up to 30 seconds for the engine thread to end.
                    Assert.True(program.EngineThread.Join(30000), "the engine stops on Exit");
                    Application.DoEvents();
                }

                // The next start reads them: the start screen speaks German, and the settings
                // come back.
                StartForm start;
                string status;
                // The start screen without a licence file reports the missing file in German,
                // which shows the chosen language was saved.
                RunningProgram.StartRefused(SoftwareTypeEnum.Concrete, out start, out status);
                Assert.Equal("Die Lizenzdatei wurde nicht gefunden.", status);
                // The cultures are set back before the second start, so the settings seen there
                // come from the saved file.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                using (var program = RunningProgram.Start())
                {
                    var settings = program.Field<SettingsControl>("ExpandedSettings");
                    // The compression and zero position chosen before Exit come back on the next
                    // start.
                    Assert.Equal(new object[] { true, ZeroPosition.Sensor }, new object[] { settings.IsFullVizualization, settings.ZeroPositionState });
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                // The earlier contents are written back, or the file made by this test is removed
                // when there was none.
                if (kept != null) File.WriteAllText(file, kept);
                else File.Delete(file);
            }
        }
    }
}
