/*
 * Drives a running instance of the program through its menu handlers, reached by reflection, to
 * open, draw, reload, save and close data sets. Each test first writes a small data set into its
 * own temporary folder, using only the two sample values High and Low. It then opens the file
 * either by filling the recent-file list or by answering the open dialog. After waiting for the
 * program to draw, it checks the outcome through a screenshot of the volume view, counting the
 * pixels that carry each value's colour, or through private fields read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataSetLoading;
using IntroView_JALBETOR;
using ViewerControls;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 2-5 through the program: a data set of each type opened from the menu (Open, the
    /// quick-load icon, a recent-file button), drawn, reloaded, saved as .ivv and opened again, closed; a bad file's load error.
    /// </summary>
    public class DataSetJobsTests : IDisposable
    {
        /// <summary>
        /// High and Low are the only two sample values written, so the screenshot can tell the data
        /// set's two halves apart by the colour each one maps to.
        /// </summary>
        private const ushort High = 30000, Low = 10000;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh random folder; the
        /// constructor creates it and Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DataSetJobsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The delete is recursive, so it removes every file the test wrote without listing
            // them.
            Directory.Delete(folder, true);
        }

        /// <summary>Puts the file in the menu's first recent slot and clicks its button, as the user does.</summary>
        private static void OpenRecent(RunningProgram program, string path)
        {
            // The path goes into slot 0 of the menu's private recent-files array, so the first
            // recent button then refers to this file.
            MenuControl menu = program.Field<MenuControl>("ExpandedMenu");
            ((string[])typeof(MenuControl).GetField("recentFiles", RunningProgram.Any).GetValue(menu))[0] = path;
            Button button = ((List<Button>)typeof(MenuControl).GetField("RecentButtons", RunningProgram.Any).GetValue(menu))[0];
            // The click handler is called directly with a synthetic single left click, so no real
            // mouse input or visible window position is needed.
            typeof(MenuControl).GetMethod("RecentButton_MouseClick", RunningProgram.Any).Invoke(menu, new object[] { button, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        /// <summary>How many pixels of the volume view show each of the colour scale's colours of these samples (15-bit).</summary>
        private static int[] CountOnVolume(RunningProgram program, params ushort[] samples)
        {
            // The screenshot is disposed after counting; each sample is mapped to its colour on
            // the scale, and the pixels of exactly that colour are counted.
            using (Bitmap shot = RunningProgram.Grab(program.Field<Control>("volumeWindow")))
                return samples.Select(s => VolumeEngineTests.Count(shot, VolumeEngineTests.MapColor(s))).ToArray();
        }

        /// <summary>The volume view shows both halves of the data set: the high and the low values (as 15-bit samples).</summary>
        private static void AssertVolumeShows(RunningProgram program, ushort high, ushort low)
        {
            // More than 20 pixels of each colour must be present; this allows for edges and
            // shading while still requiring both halves to be visible.
            int[] counts = CountOnVolume(program, high, low);
            Assert.True(counts[0] > 20, "the volume view shows the high values");
            Assert.True(counts[1] > 20, "the volume view shows the low values");
        }

        /// <summary>An .ivv volume, 6 x 4 x 4 (GL X fastest), high in the first half along GL Z.</summary>
        private string WriteIvv()
        {
            // There are 6 * 4 * 4 = 96 voxels at two bytes each, which gives 192 bytes.
            var bytes = new byte[6 * 4 * 4 * 2];
            // Each GL Z slice holds 6 * 4 = 24 voxels, so i / 24 is the slice number. Slices 0 and
            // 1 are High and slices 2 and 3 are Low; for example, i = 47 is still slice 1, and i =
            // 48 starts slice 2.
            for (int i = 0; i < bytes.Length / 2; i++)
                BitConverter.GetBytes(i / 24 < 2 ? High : Low).CopyTo(bytes, i * 2);
            string path = Path.Combine(folder, "volume.ivv");
            new IvvDataSetWriter { FileName = path, Type = DataSetType.JALBETOR_LBV, DimX = 6, DimY = 4, DimZ = 4, SizeX = 5, SizeY = 3, SizeZ = 3, Data = bytes }.Write();
            return path;
        }

        /// <summary>An .m3d film of 21 frames of 6 x 4 floats beside its params.txt, high in the left columns.</summary>
        private string WriteM3d()
        {
            // The frame geometry and the frame count of 21 are given in params.txt next to the
            // data file; the binary data has no header.
            File.WriteAllLines(Path.Combine(folder, "params.txt"), new[]
            {
                "frame height: 4", "frame width: 6", "frame top: 0", "frame bottom: 3", "frame left: 0", "frame right: 5",
                "step x: 1", "step y: 1", "frame count: 21", "frame step: 0.5"
            });
            // The data holds 21 * 4 * 6 floats, one row of six after another. The condition n % 6
            // < 3 makes the first three columns of every row High, and the values are stored as
            // fractions of 32767.
            using (var data = new BinaryWriter(File.Create(Path.Combine(folder, "saft_data.bin"))))
                for (int n = 0; n < 21 * 4 * 6; n++)
                    data.Write(n % 6 < 3 ? High / 32767f : Low / 32767f);
            string path = Path.Combine(folder, "scan.m3d");
            // The .m3d file is written empty; the film itself is in the params.txt and
            // saft_data.bin files beside it.
            File.WriteAllText(path, "");
            return path;
        }

        /// <summary>An .mlc grid of three rows of 6 x 4 frames ("1-v.vwr") and its .par, high in the left columns.</summary>
        private string WriteMlc()
        {
            string path = Path.Combine(folder, "scan.mlc");
            File.WriteAllLines(path, new[] { "MLC", "Type:VOLUME" });
            // The .par file is written as key:value lines; its numbers are passed through exactly
            // as listed.
            File.WriteAllLines(Path.Combine(folder, "scan.par"), new[] { "20:10", "21:2", "35:1", "36:1", "63:5", "64:3", "65:6", "66:4" });
            // Three frame files, 1-1.vwr to 1-3.vwr, each hold 24 uint samples, with the left
            // three of every six columns High.
            for (int v = 1; v <= 3; v++)
                using (var data = new BinaryWriter(File.Create(Path.Combine(folder, "1-" + v + ".vwr"))))
                    for (int n = 0; n < 4 * 6; n++)
                        data.Write((uint)(n % 6 < 3 ? High : Low));
            return path;
        }

        /// <summary>An .lbv folder of 2 x 2 frames "H-V" of 3 x 4 samples; the first frames along the scan high.</summary>
        private string WriteLbv() => DataSetLoadingTests.WriteLbv(folder, (h, v, k, i) => h == 1 ? High : Low);

        /// <summary>
        /// Clicks the menu's Open button or the quick-load icon; in the open dialog that follows
        /// types the file's path and presses Open, as the user does.
        /// </summary>
        private static void OpenThroughDialog(RunningProgram program, string path, string handler)
        {
            // The timer is started before the handler runs. The handler does not return while its
            // dialog is open, and this timer, ticking every 50 ms on the message loop that keeps
            // running meanwhile, is what fills in the dialog and closes it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The dialog is found among the open forms by its full type name, and only once it
                // is visible.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");
                if (dialog != null)
                {
                    // The timer is stopped first so that a later tick cannot type the path or
                    // press Open a second time.
                    timer.Stop();
                    // The file-name box is the dialog's editable combo box, the one with the
                    // DropDown style.
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            };
            timer.Start();
            MenuControl menu = program.Field<MenuControl>("ExpandedMenu");
            // The handler gets the menu itself as sender; once it returns the dialog has closed
            // and loading has begun, so the timer can be disposed.
            typeof(MenuControl).GetMethod(handler, RunningProgram.Any).Invoke(menu, new object[] { menu, EventArgs.Empty });
            timer.Dispose();
        }

        /// <summary>
        /// The four cases cover every format and all three ways of opening; .mlc and .lbv both go
        /// through the recent button.
        /// </summary>
        [Theory]
        [InlineData("ivv", "OpenButton_Click")]
        [InlineData("m3d", "QuickLoadPictureBox_Click")]
        [InlineData("mlc", "RecentButton_MouseClick")]
        [InlineData("lbv", "RecentButton_MouseClick")]
        public void EachConcreteTypeOpensFromTheMenuWithItsProgressAndIsDrawn(string type, string control)
        {
            // Only one writer runs, and its path is the file that gets opened.
            string path = type == "ivv" ? WriteIvv() : type == "m3d" ? WriteM3d() : type == "mlc" ? WriteMlc() : WriteLbv();

            using (var program = RunningProgram.Start())
            {
                if (control == "RecentButton_MouseClick")
                    OpenRecent(program, path);
                else
                    OpenThroughDialog(program, path, control);
                program.WaitDrawn();

                AssertVolumeShows(program, High, Low);
                // The image can be drawn before loading is over, so the test waits until the
                // viewer's private load timer stops before it checks that the label reads 100%.
                var timer = (Timer)typeof(Viewer).GetField("loadTimer", RunningProgram.Any).GetValue(program.Viewer);
                RunningProgram.Pump(() => !timer.Enabled, "the load progress reaches 100");
                var load = program.Field<LoadControl>("load");
                Assert.Equal("100%", ((Label)typeof(LoadControl).GetField("PercentLabel", RunningProgram.Any).GetValue(load)).Text);
            }
        }

        /// <summary>
        /// Reads and closes the load error the program shows, as the user's OK does; lists what it said.
        /// </summary>
        private static Timer AnswerDialogs(out List<string> seen)
        {
            // A lambda cannot capture an out parameter, so the tick handler fills the list through
            // the local alias asked.
            var asked = seen = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The visible error forms are copied into a list first, because closing a form
                // changes Application.OpenForms while it is being enumerated.
                foreach (ErrorForm error in Application.OpenForms.OfType<ErrorForm>().Where(f => f.Visible).ToList())
                {
                    asked.Add("ErrorForm: " + ((Label)typeof(ErrorForm).GetField("ErrorMessageLabel", RunningProgram.Any).GetValue(error)).Text);
                    error.Close();
                }
            };
            timer.Start();
            // The caller owns the returned timer; disposing it in the test's using block ends the
            // polling.
            return timer;
        }

        private static MenuControl Menu(RunningProgram program) => program.Field<MenuControl>("ExpandedMenu");

        private static void Click(MenuControl menu, string handler) => typeof(MenuControl).GetMethod(handler, RunningProgram.Any).Invoke(menu, new object[] { menu, EventArgs.Empty });

        private static bool SaveEnabled(MenuControl menu)
        {
            // The Save button lives on the menu's private popup, so reaching it takes reflection.
            var popup = (MenuPopupControl)typeof(MenuControl).GetField("menuContainer", RunningProgram.Any).GetValue(menu);
            return popup.SaveButton.Enabled;
        }

        [Fact]
        public void ABadFileShowsTheWrongFormatErrorAndNoDataSetIsOpen()
        {
            string path = Path.Combine(folder, "bad.ivv");
            // The file is only eight bytes long, which is too short to be a valid .ivv volume.
            File.WriteAllBytes(path, new byte[] { 64, 0, 0, 0, 99, 0, 0, 0 });
            List<string> seen;

            using (var program = RunningProgram.Start())
            using (AnswerDialogs(out seen))
            {
                OpenRecent(program, path);
                // The test waits until the dialog timer has recorded at least one error.
                RunningProgram.Pump(() => seen.Count > 0, "the load error is shown");
                // A last round of events runs after the error form closes, before the program's
                // state is checked.
                Application.DoEvents();

                // Exactly one message must appear, and it must be the localized wrong-format text.
                Assert.Equal(new[] { "ErrorForm: " + Dictionary.Languages.Messages.GuiResource.MessageWrongFileFormat }, seen);
                // A failed load must leave no view control and no enabled Save button, and the
                // controller must not be marked as rendered.
                Assert.Empty(program.Field<PictureBox>("ViewArea").Controls);
                Assert.False(SaveEnabled(Menu(program)));
                Assert.False((bool)RunningProgram.Get(program.Controller, "isRendered"));
            }
        }

        [Fact]
        public void ReloadReadsTheFileAgainAndDrawsWhatItNowHolds()
        {
            string path = WriteIvv();
            using (var program = RunningProgram.Start())
            {
                OpenRecent(program, path);
                program.WaitDrawn();
                // The file changes on disk: all its samples are now high.
                var bytes = File.ReadAllBytes(path);
                // Bytes from offset 64 onward are overwritten two at a time with High, and
                // everything before that offset is kept. After the reload, a count of zero Low
                // pixels shows that the file was read again rather than the earlier data being
                // reused.
                for (int i = 64; i < bytes.Length; i += 2)
                    BitConverter.GetBytes(High).CopyTo(bytes, i);
                File.WriteAllBytes(path, bytes);

                Click(Menu(program), "QuickReloadPictureBox_Click");
                program.WaitDrawn();

                int[] counts = CountOnVolume(program, High, Low);
                Assert.True(counts[0] > 20, "the reloaded volume shows the high values");
                Assert.Equal(0, counts[1]);
            }
        }

        [Fact]
        public void SaveWritesAnIvvThatOpensAgainWithTheSameVolume()
        {
            // The source is an .m3d film, so a successful reopen shows that saving converts it
            // into a readable .ivv volume.
            string path = WriteM3d();
            string saved = Path.Combine(folder, "saved.ivv");
            using (var program = RunningProgram.Start())
            {
                OpenRecent(program, path);
                program.WaitDrawn();

                program.Call("ExpandedMenu_FileSaving", saved);
                // The progress flag is already set as soon as the call returns, so saving
                // continues after the call. The test waits for the flag to clear before it checks
                // that the file exists.
                Assert.True((bool)typeof(Viewer).GetField("isProgressBarActive", RunningProgram.Any).GetValue(program.Viewer), "saving shows its progress bar");
                RunningProgram.Pump(() => !(bool)typeof(Viewer).GetField("isProgressBarActive", RunningProgram.Any).GetValue(program.Viewer), "the save finishes");
                Assert.True(File.Exists(saved));

                // The saved file is reopened through the recent button, and both halves must still
                // show.
                OpenRecent(program, saved);
                program.WaitDrawn();
                AssertVolumeShows(program, High, Low);
            }
        }

        [Fact]
        public void CloseEmptiesTheViewAndReleasesTheDataSet()
        {
            string path = WriteIvv();
            using (var program = RunningProgram.Start())
            {
                OpenRecent(program, path);
                program.WaitDrawn();
                // The engine's private context is non-null while a data set is loaded; the close
                // check waits for it to become null.
                var engineContext = typeof(VolumeRenderEngine.VolumeEngine).GetField("context", RunningProgram.Any);
                Assert.NotNull(engineContext.GetValue(program.Engine));

                Click(Menu(program), "CloseButton_Click");
                // Releasing the data set can happen later than the click, so the test keeps
                // pumping messages until it does.
                RunningProgram.Pump(() => engineContext.GetValue(program.Engine) == null, "the engine releases the data set");

                var view = program.Field<PictureBox>("ViewArea");
                Assert.Empty(view.Controls);
                Assert.False(SaveEnabled(Menu(program)));
                // After closing, the centre of the empty view must be plain white.
                using (Bitmap shot = RunningProgram.Grab(view))
                    Assert.Equal(Color.White.ToArgb(), shot.GetPixel(shot.Width / 2, shot.Height / 2).ToArgb());
            }
        }
    }
}
