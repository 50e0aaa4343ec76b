using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GUiDictionary;
using IntroView_JALBETOR;
using VlmFileFormat;
using VolumeRenderEngine;
using ViewerControls;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 015, the program: ViewerController's start with the licence stand-in (which refuses), and
    /// the Viewer form and the engine built as the controller builds them after a valid licence.
    /// </summary>
    public class ProgramTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static object Get(object o, string name) => typeof(ViewerController).GetField(name, Any).GetValue(o);
        private static void Set(object o, string name, object value) => typeof(ViewerController).GetField(name, Any).SetValue(o, value);

        /// <summary>
        /// Runs the controller's constructor; a timer on this thread reads the start screen while
        /// its dialog is up and closes it, as the user's OK does.
        /// </summary>
        private static ViewerController StartRefused(SoftwareTypeEnum type, out StartForm seen, out string status)
        {
            StartForm shown = null;
            string text = null;
            int ticks = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var start = Application.OpenForms.OfType<StartForm>().FirstOrDefault(f => f.Visible);
                if (start != null)
                {
                    shown = start;
                    text = start.StatusText;
                    start.Close();
                }
                else if (++ticks > 600)
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                }
            };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            ViewerController controller = null;
            timer.Start();
            try
            {
                controller = new ViewerController(type);
            }
            finally
            {
                timer.Dispose();
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                if (controller != null)
                {
                    // The constructor's handlers end the process on any exception; not in the test host.
                    Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), controller, "Application_ThreadException");
                }
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), typeof(ViewerController), "CurrentDomain_UnhandledException");
            }
            seen = shown;
            status = text;
            return controller;
        }

        private static void Pump(Func<bool> done, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 60000, what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Theory]
        [InlineData(SoftwareTypeEnum.Concrete)]
        [InlineData(SoftwareTypeEnum.Metal)]
        public void WithoutALicenceTheStartScreenShowsNotFoundAndTheProgramGoesNoFurther(SoftwareTypeEnum type)
        {
            StartForm start;
            string status;
            ViewerController controller = StartRefused(type, out start, out status);

            Assert.NotNull(start);
            Assert.Equal(Dictionary.Languages.Messages.GuiResource.LicenseFileNotFound, status);
            Assert.Null(Get(controller, "guiForm"));
            Assert.False(Application.OpenForms.OfType<Viewer>().Any());
        }

        [Fact]
        public void AfterTheLicenceTheViewerOpensAVlmFileAndDrawsTheVolume()
        {
            VolumeSceneWindowTests.PlaceProgramFilesBesideHost();
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            var data = new ushort[12 * 10 * 8];
            for (int i = 0; i < data.Length; i++) data[i] = (ushort)(i % 12 < 6 ? 30000 : 10000);
            VlmReaderWriter.Write(path, new VLMdescriptor(12, 10, 8, 1f, 1f, 1f), data);

            StartForm start;
            string status;
            ViewerController controller = StartRefused(SoftwareTypeEnum.Concrete, out start, out status);

            // What the constructor does after the licence check, up to Application.Run.
            var waitHandle = new AutoResetEvent(false);
            Set(null, "RenderingWaitHandle", waitHandle);
            MethodInfo threadStart = typeof(ViewerController).GetMethod("RenderingEngineThreadStart", Any);
            var thread = new Thread(() => threadStart.Invoke(controller, null)) { IsBackground = true, Priority = ThreadPriority.Highest };
            Set(null, "RenderingThread", thread);
            thread.Start();
            waitHandle.WaitOne();
            var engine = (VolumeEngine)Get(null, "RenderingEngine");
            Viewer viewer = null;
            try
            {
                foreach (string e in new[] { "NewVScan", "NewXScan", "NewYScan", "NewZScan", "LoadError", "LoadProgress", "LoadFinished", "SaveFinished" })
                {
                    EventInfo evt = typeof(VolumeEngine).GetEvent(e);
                    evt.AddEventHandler(engine, Delegate.CreateDelegate(evt.EventHandlerType, controller, "RenderingEngine_" + e));
                }
                var types = new DataTypesSupporting { VLM = true, LBV = true, MLC = true, M3D = true, CFG = true, IVV = true };
                viewer = new Viewer(controller, ApplicationTypeEnum.Concrete, types, ActualLanguage.English);
                viewer.InitWindows(false);
                viewer.SetCursorColors(ViewerControls.ColorMapStyle.Acs);
                viewer.FontScale = 1.5f;
                viewer.FormClosing += (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), controller, "GuiForm_FormClosing");
                Set(controller, "guiForm", viewer);
                viewer.Show();
                Application.DoEvents();

                // The menu's FileLoading, as the Viewer handles it.
                typeof(Viewer).GetMethod("ExpandedMenu_FileLoading", Any).Invoke(viewer, new object[] { "test.vlm", path, "" });
                var volume = (Control)typeof(Viewer).GetField("volumeWindow", Any).GetValue(viewer);
                Pump(() => (bool)Get(controller, "isRendered") && volume.Visible
                    && typeof(RenderingPresentation.VolumeWindow).GetField("volumeBitmap", Any).GetValue(volume) != null
                    && !((RenderingPresentation.VolumeWindow)volume).IsBusy, "the volume is drawn");

                // What the screen shows of the volume window.
                Application.DoEvents();
                Rectangle onScreen = volume.RectangleToScreen(volume.ClientRectangle);
                var shot = new Bitmap(onScreen.Width, onScreen.Height);
                using (Graphics g = Graphics.FromImage(shot))
                {
                    g.CopyFromScreen(onScreen.Location, Point.Empty, onScreen.Size);
                }
                Assert.True(VolumeEngineTests.Count(shot, VolumeEngineTests.MapColor(30000)) > 20, "the volume view shows the high values");
                Assert.True(VolumeEngineTests.Count(shot, VolumeEngineTests.MapColor(10000)) > 20, "the volume view shows the low values");
            }
            finally
            {
                if (viewer != null)
                {
                    viewer.Close();
                }
                else
                {
                    engine.PushMessage(new AbortMessage());
                }
                Assert.True(thread.Join(30000), "the engine stops when the window closes");
                Set(null, "RenderingEngine", null);
                File.Delete(path);
            }
        }
    }
}
