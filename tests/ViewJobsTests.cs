using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenderingPresentation;
using SliceTrackBar;
using VlmFileFormat;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The view jobs through the running program, acting on the controls as the user does: which
    /// view is shown (volume, B, C, D, all), the render mode, the zoom of the scans, the volume
    /// overview inset, turning, panning and zooming the volume by mouse, wheel and move pad, the
    /// gate mode and the origin arrows, and the planes and gates on the sliders. The data is a
    /// 24 x 12 x 8 VLM volume (file axes): 30000 where x &lt; 12, else 20000 where y &lt; 6, else
    /// 10000. In the program's views the B-scan shows file x across and y down, the C-scan x and z,
    /// the D-scan z and y (each the largest value along the third axis); the C slider moves along
    /// file y.
    /// </summary>
    public class ViewJobsTests
    {
        private const int DimX = 24, DimY = 12, DimZ = 8;
        private static readonly Color High = VolumeEngineTests.MapColor(30000);
        private static readonly Color Mid = VolumeEngineTests.MapColor(20000);
        private static readonly Color Low = VolumeEngineTests.MapColor(10000);

        private static string MakeVlm()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            var data = new ushort[DimX * DimY * DimZ];
            for (int z = 0; z < DimZ; z++)
                for (int y = 0; y < DimY; y++)
                    for (int x = 0; x < DimX; x++)
                        data[(z * DimY + y) * DimX + x] = (ushort)(x < DimX / 2 ? 30000 : y < DimY / 2 ? 20000 : 10000);
            VlmReaderWriter.Write(path, new VLMdescriptor(DimX, DimY, DimZ, 1f, 1f, 1f), data);
            return path;
        }

        /// <summary>The program started and the data set opened from the menu's FileLoading.</summary>
        private static RunningProgram Open(string path)
        {
            var p = RunningProgram.Start();
            p.Open("views.vlm", path);
            return p;
        }

        /// <summary>A click on a button of one of the Viewer's controls ("Buttons.BCDScan" ...).</summary>
        private static void Click(RunningProgram p, string control, string button)
        {
            object owner = p.Viewer;
            foreach (string name in control.Split('.'))
            {
                owner = ToolJobsTests.F<object>(owner, name);
            }
            ToolJobsTests.F<Button>(owner, button).PerformClick();
            Settle(p);
        }

        private static void Mouse(Control control, string what, MouseButtons button, int x, int y, int delta = 0)
        {
            typeof(Control).GetMethod("On" + what, RunningProgram.Any).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
        }

        /// <summary>Runs the message loop until every view has its answer from the engine.</summary>
        private static void Settle(RunningProgram p)
        {
            RunningProgram.Pump(() => new[] { "volumeWindow", "bscanWindow", "cscanWindow", "dscanWindow" }.All(w => !p.Field<RenderWindow>(w).IsBusy),
                "the views have their images");
        }

        /// <summary>
        /// Mouse, wheel and move pad moves ask for no answer: runs the message loop until the volume
        /// window shows a new image.
        /// </summary>
        private static void NewVolumeImage(RunningProgram p, Action act)
        {
            var volume = p.Field<VolumeWindow>("volumeWindow");
            var image = typeof(VolumeWindow).GetField("volumeBitmap", RunningProgram.Any);
            object before = image.GetValue(volume);
            act();
            RunningProgram.Pump(() => image.GetValue(volume) != before, "the volume view shows a new image");
            Settle(p);
        }

        private static Bitmap Grab(RunningProgram p, string window)
        {
            return RunningProgram.Grab(p.Field<Control>(window));
        }

        private static Bitmap Corner(Bitmap shot)
        {
            return shot.Clone(new Rectangle(shot.Width - 300, shot.Height - 300, 300, 300), shot.PixelFormat);
        }

        private static bool White(Color c) => c.R > 250 && c.G > 250 && c.B > 250;

        private static bool Same(Bitmap a, Bitmap b)
        {
            return a.Size == b.Size && VolumeEngineTests.Pixels(a).SequenceEqual(VolumeEngineTests.Pixels(b));
        }

        [Fact]
        public void TheViewButtonsShowEachViewTheZoomKeepsTheAspectAndTheOverviewInsetShowsTheVolume()
        {
            string path = MakeVlm();
            using (var p = Open(path))
            {
                var area = p.Field<Control>("ViewArea");

                Click(p, "Buttons.BCDScan", "BScanButton");
                var scan = p.Field<ScanWindow>("bscanWindow");
                Assert.Same(scan, area.Controls.Cast<Control>().Single());
                var b = Grab(p, "bscanWindow");
                Assert.True(VolumeEngineTests.Count(b, High) > 1000 && VolumeEngineTests.Count(b, Mid) > 1000 && VolumeEngineTests.Count(b, Low) > 1000, "the B-scan shows all three values");

                // Real aspect ratio: the B-scan (23 x 11 mm) is drawn at one scale on both axes,
                // leaving bands of the window free; fit to window fills the window again.
                int filled = VolumeEngineTests.Count(b, High);
                Click(p, "Buttons.Zoom", "ProportionButton");
                Size drawn = scan.DrawingAreaSize;
                Assert.InRange(drawn.Width / (double)drawn.Height, 23 / 11.0 - 0.05, 23 / 11.0 + 0.05);
                Assert.InRange(VolumeEngineTests.Count(Grab(p, "bscanWindow"), High), 1000, filled * 9 / 10);
                Click(p, "Buttons.Zoom", "FitToScreenButton");
                Assert.Equal(filled, VolumeEngineTests.Count(Grab(p, "bscanWindow"), High));

                // The overview: the volume in a 300 x 300 inset at the B-scan's lower right corner.
                Click(p, "Buttons.VolumeOverview", "Button");
                var volume = p.Field<Control>("volumeWindow");
                Assert.Same(scan, volume.Parent);
                var corner = Corner(Grab(p, "bscanWindow"));
                Assert.True(VolumeEngineTests.Count(corner, White) > 1000 && VolumeEngineTests.Count(corner, High) > 100, "the inset shows the volume");
                Click(p, "Buttons.VolumeOverview", "Button");
                Assert.Null(volume.Parent);
                Assert.Equal(0, VolumeEngineTests.Count(Corner(Grab(p, "bscanWindow")), White));

                Click(p, "Buttons.BCDScan", "CScanButton");
                Assert.Same(p.Field<Control>("cscanWindow"), area.Controls.Cast<Control>().Single());
                var c = Grab(p, "cscanWindow");
                Assert.True(VolumeEngineTests.Count(c, High) > 1000 && VolumeEngineTests.Count(c, Mid) > 1000, "the C-scan shows the high and the middle value");
                Assert.Equal(0, VolumeEngineTests.Count(c, Low));

                Click(p, "Buttons.BCDScan", "DScanButton");
                var d = Grab(p, "dscanWindow");
                Assert.True(VolumeEngineTests.Count(d, High) > 1000, "the D-scan shows the high value");
                Assert.Equal(0, VolumeEngineTests.Count(d, Mid) + VolumeEngineTests.Count(d, Low));

                Click(p, "Buttons.BCDScan", "BCDButton");
                foreach (string w in new[] { "bscanWindow", "cscanWindow", "dscanWindow", "volumeWindow" })
                {
                    Assert.True(p.Field<Control>(w).Visible && p.Field<Control>(w).Width < area.Width * 2 / 3, w + " in its quarter");
                    Assert.True(VolumeEngineTests.Count(Grab(p, w), High) > 100, w + " shows the data");
                }
                Assert.True(VolumeEngineTests.Count(Grab(p, "bscanWindow"), Low) > 100 && VolumeEngineTests.Count(Grab(p, "cscanWindow"), Low) == 0, "each quarter shows its own scan");

                Click(p, "Buttons.BCDScan", "VolumeButton");
                Assert.Same(volume, area.Controls.Cast<Control>().Single());
                var v = Grab(p, "volumeWindow");
                Assert.True(VolumeEngineTests.Count(v, High) > 1000 && VolumeEngineTests.Count(v, Mid) > 100 && VolumeEngineTests.Count(v, White) > 1000, "the volume is drawn on its background");
            }
            File.Delete(path);
        }

        [Fact]
        public void RenderModesMouseWheelMovePadAndOriginArrowsChangeTheVolumeView()
        {
            string path = MakeVlm();
            using (var p = Open(path))
            {
                // In the view of all three scans, where the volume takes a quarter.
                Click(p, "Buttons.BCDScan", "BCDButton");
                var raycast = Grab(p, "volumeWindow");
                Click(p, "Buttons.RenderMode", "TextureButton");
                Assert.False(Same(raycast, Grab(p, "volumeWindow")), "texture mapping draws otherwise than raycasting");
                Click(p, "Buttons.RenderMode", "RaycastButton");
                Assert.True(Same(raycast, Grab(p, "volumeWindow")), "raycasting again draws as at the start");

                // The origin arrows are drawn from the start: the button's first click hides them.
                Func<Color, bool> red = col => col.R > 200 && col.G < 60 && col.B < 60;
                Assert.True(VolumeEngineTests.Count(raycast, red) > 20, "the red origin arrow is drawn");
                Click(p, "Buttons.OriginSystem", "Button");
                Assert.Equal(0, VolumeEngineTests.Count(Grab(p, "volumeWindow"), red));
                Click(p, "Buttons.OriginSystem", "Button");
                Assert.True(VolumeEngineTests.Count(Grab(p, "volumeWindow"), red) > 20, "the arrows are back");

                // Left drag turns, right drag pans, the wheel zooms in.
                var area = ToolJobsTests.F<Control>(p.Field<RenderWindow>("volumeWindow"), "DrawingArea");
                var before = Grab(p, "volumeWindow");
                NewVolumeImage(p, () =>
                {
                    Mouse(area, "MouseDown", MouseButtons.Left, 200, 200);
                    Mouse(area, "MouseMove", MouseButtons.Left, 260, 220);
                    Mouse(area, "MouseUp", MouseButtons.Left, 260, 220);
                });
                var turned = Grab(p, "volumeWindow");
                Assert.False(Same(before, turned), "the drag turns the volume");
                NewVolumeImage(p, () =>
                {
                    Mouse(area, "MouseDown", MouseButtons.Right, 200, 200);
                    Mouse(area, "MouseMove", MouseButtons.Right, 150, 200);
                    Mouse(area, "MouseUp", MouseButtons.Right, 150, 200);
                });
                var panned = Grab(p, "volumeWindow");
                Assert.False(Same(turned, panned), "the drag pans the volume");
                NewVolumeImage(p, () => Mouse(p.Viewer, "MouseWheel", MouseButtons.None, 0, 0, 120));
                Assert.True(VolumeEngineTests.Count(Grab(p, "volumeWindow"), White) < VolumeEngineTests.Count(panned, White), "the wheel zooms in");

                // The move pad over the volume: held arrow turns, held zoom-in zooms in.
                Click(p, "Buttons.Moving", "Button");
                var pad = p.Field<ViewerControls.VolumeMoveControl>("RotationZoom");
                Assert.Same(p.Field<Control>("volumeWindow"), pad.Parent);
                before = Grab(p, "volumeWindow");
                var right = ToolJobsTests.F<Control>(pad, "rightButton");
                NewVolumeImage(p, () => Mouse(right, "MouseDown", MouseButtons.Left, 5, 5));
                NewVolumeImage(p, () => Mouse(right, "MouseUp", MouseButtons.Left, 5, 5));
                turned = Grab(p, "volumeWindow");
                Assert.False(Same(before, turned), "the pad turns the volume");
                var zoomIn = ToolJobsTests.F<Control>(pad, "zoomInButton");
                NewVolumeImage(p, () => Mouse(zoomIn, "MouseDown", MouseButtons.Left, 5, 5));
                NewVolumeImage(p, () => Mouse(zoomIn, "MouseUp", MouseButtons.Left, 5, 5));
                Assert.True(VolumeEngineTests.Count(Grab(p, "volumeWindow"), White) < VolumeEngineTests.Count(turned, White), "the pad zooms in");

                // The surface at a threshold of 40 % (set as the threshold control sets it): the
                // gold iso-surface between 30000 and the lower values at x = 12.
                Click(p, "Buttons.RenderMode", "SurfaceButton");
                Func<Color, bool> gold = col => col.R > 100 && col.G > 60 && col.B < 60 && col.R >= col.G;
                Assert.True(VolumeEngineTests.Count(Grab(p, "volumeWindow"), gold) < 50, "no surface at a threshold of 0");
                p.Call("ThresholdOpacity_ThresholdChangedEvent", 40, false);
                Settle(p);
                Assert.True(VolumeEngineTests.Count(Grab(p, "volumeWindow"), gold) > 500, "the surface is drawn");

                // In a scan view the arrows' button leaves the views free: the next view button works.
                Click(p, "Buttons.BCDScan", "BScanButton");
                Click(p, "Buttons.OriginSystem", "Button");
                Click(p, "Buttons.BCDScan", "CScanButton");
                Assert.Same(p.Field<Control>("cscanWindow"), p.Field<Control>("ViewArea").Controls.Cast<Control>().Single());
            }
            File.Delete(path);
        }

        [Fact]
        public void SlidersMoveGatesAndPlanesCutModeClipsTheOtherScansCrossSectionsShowAndResetRestores()
        {
            string path = MakeVlm();
            using (var p = Open(path))
            {
                Click(p, "Buttons.BCDScan", "BCDButton");
                var sliders = p.Field<Control>("PlaneGateSliders");
                var handle = ToolJobsTests.F<TrackHandle>(ToolJobsTests.F<SliceTrackBarControl>(sliders, "CSlider"), "handle");
                Func<int, int> pixel = slice => (int)typeof(TrackHandle).GetMethod("SliceToPixel", RunningProgram.Any).Invoke(handle, new object[] { slice });
                Action<int, int> drag = (from, to) =>
                {
                    Mouse(handle, "MouseDown", MouseButtons.Left, 10, pixel(from));
                    Mouse(handle, "MouseMove", MouseButtons.Left, 10, pixel(to));
                    Mouse(handle, "MouseUp", MouseButtons.Left, 10, pixel(to));
                    Settle(p);
                };

                // The C gate's start dragged to y = 6: the C-scan and, in cut mode, the B-scan lose
                // the middle value (y < 6).
                var volume = Grab(p, "volumeWindow");
                int mid = VolumeEngineTests.Count(Grab(p, "cscanWindow"), Mid);
                drag(0, 6);
                Assert.True(VolumeEngineTests.Count(Grab(p, "cscanWindow"), Mid) < mid / 10, "the C-scan loses the middle value");
                Assert.True(VolumeEngineTests.Count(Grab(p, "cscanWindow"), Low) > 100, "the C-scan shows the gate's values");
                Assert.True(VolumeEngineTests.Count(Grab(p, "bscanWindow"), Mid) > 100, "full mode: the B-scan keeps the whole data");
                Assert.False(Same(volume, Grab(p, "volumeWindow")), "the volume is cut at the gate");
                int bMid = VolumeEngineTests.Count(Grab(p, "bscanWindow"), Mid);
                Click(p, "Buttons.GateMode", "Button");
                Assert.True(VolumeEngineTests.Count(Grab(p, "bscanWindow"), Mid) < bMid / 10, "cut mode: the B-scan is cut at the C gate");
                Click(p, "Buttons.GateMode", "Button");
                Assert.Equal(bMid, VolumeEngineTests.Count(Grab(p, "bscanWindow"), Mid));

                // The cross sections of the C gate shown and hidden from the slider's menu.
                volume = Grab(p, "volumeWindow");
                ToolJobsTests.F<ToolStripMenuItem>(sliders, "CVisibleItem").PerformClick();
                Settle(p);
                Assert.False(Same(volume, Grab(p, "volumeWindow")), "the gate's cross sections are drawn");
                ToolJobsTests.F<ToolStripMenuItem>(sliders, "CVisibleItem").PerformClick();
                Settle(p);
                Assert.True(Same(volume, Grab(p, "volumeWindow")), "and hidden again");

                // Reset from the slider's menu: the gate spans the data again.
                ToolJobsTests.F<ToolStripMenuItem>(sliders, "CResetItem").PerformClick();
                Settle(p);
                Assert.Equal(mid, VolumeEngineTests.Count(Grab(p, "cscanWindow"), Mid));

                // Plane mode: the C-scan is the slice at the plane, y = 0 then y = 8.
                Click(p, "PlaneGateSliders", "PlaneButton");
                var c = Grab(p, "cscanWindow");
                Assert.True(VolumeEngineTests.Count(c, Mid) > 1000 && VolumeEngineTests.Count(c, Low) == 0, "the slice at y = 0");
                drag(0, 8);
                c = Grab(p, "cscanWindow");
                Assert.True(VolumeEngineTests.Count(c, Low) > 1000 && VolumeEngineTests.Count(c, Mid) < 1000, "the slice at y = 8");

                // In the C-scan view the cross sections' menu leaves the views free.
                Click(p, "Buttons.BCDScan", "CScanButton");
                ToolJobsTests.F<ToolStripMenuItem>(sliders, "CVisibleItem").PerformClick();
                Settle(p);
                Click(p, "Buttons.BCDScan", "DScanButton");
                Assert.Same(p.Field<Control>("dscanWindow"), p.Field<Control>("ViewArea").Controls.Cast<Control>().Single());
            }
            File.Delete(path);
        }
    }
}
