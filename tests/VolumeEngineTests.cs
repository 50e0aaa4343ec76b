using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using RenderingDataBaseLibrary;
using VlmFileFormat;
using VolumeRenderEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 017's VolumeEngine driven as 015's ViewerController drives it: built on its own thread that
    /// then runs the message loop, its events listened to, messages pushed, stopped by AbortMessage.
    /// The data is a 12 x 10 x 8 VLM volume (file axes) of 10000 with 30000 in the octant at the
    /// origin, so that each view (a largest-value projection) shows both values.
    /// </summary>
    public class VolumeEngineTests
    {
        private const int DimX = 12, DimY = 10, DimZ = 8;
        private const ushort Low = 10000, High = 30000;

        private class Frame
        {
            public string View; public Bitmap Image; public long Time; public MessageType Type;
        }

        /// <summary>The engine's thread and what its events raised, as the controller listens.</summary>
        private class EngineRun
        {
            public VolumeEngine Engine;
            public Exception Failure;
            public readonly BlockingCollection<Frame> Frames = new BlockingCollection<Frame>();
            public readonly BlockingCollection<DataSetInfo> Loaded = new BlockingCollection<DataSetInfo>();
            public readonly BlockingCollection<bool> Errors = new BlockingCollection<bool>();
            private readonly Thread thread;

            public EngineRun()
            {
                VolumeSceneWindowTests.PlaceProgramFilesBesideHost();
                var ready = new AutoResetEvent(false);
                thread = new Thread(() =>
                {
                    try { Engine = new VolumeEngine { DoNotUseZeroValues = false }; }
                    finally { ready.Set(); }
                    try { Engine.MessageQueue(); }
                    catch (Exception e) { Failure = e; }
                }) { IsBackground = true };
                thread.Start();
                Assert.True(ready.WaitOne(30000) && Engine != null, "the engine is built on its thread");
                Engine.NewVScan += (a, b, t, m) => Frames.Add(new Frame { View = "V", Image = a, Time = t, Type = m });
                Engine.NewXScan += (a, b, t, m) => Frames.Add(new Frame { View = "X", Image = a, Time = t, Type = m });
                Engine.NewYScan += (a, b, t, m) => Frames.Add(new Frame { View = "Y", Image = a, Time = t, Type = m });
                Engine.NewZScan += (a, b, t, m) => Frames.Add(new Frame { View = "Z", Image = a, Time = t, Type = m });
                Engine.LoadError += r => Errors.Add(r);
                Engine.LoadFinished += i => Loaded.Add(i);
            }

            /// <summary>The controller's FormClosing: AbortMessage; true when the loop has ended.</summary>
            public bool Stop()
            {
                Engine.PushMessage(new AbortMessage());
                return thread.Join(30000);
            }

            /// <summary>FileLoading as the controller pushes it.</summary>
            public void LoadStart(string path)
            {
                Engine.PushMessage(new LoadStartMessage(path, "", false, ZeroPositionEnum.Edge, "en-GB"));
            }

            public Frame Next(string view, Message answered)
            {
                Frame f;
                while (Frames.TryTake(out f, 30000))
                    if (f.View == view && f.Type == answered.MessageType && f.Time == answered.TimeStamp) return f;
                throw new TimeoutException(view + " never answered " + answered.MessageType + (Failure != null ? ": " + Failure : ""));
            }
        }

        /// <summary>The samples, x fastest, of a volume of the given sizes.</summary>
        private static ushort[] Octant(int dimX, int dimY, int dimZ)
        {
            var data = new ushort[dimX * dimY * dimZ];
            for (int z = 0; z < dimZ; z++)
                for (int y = 0; y < dimY; y++)
                    for (int x = 0; x < dimX; x++)
                        data[(z * dimY + y) * dimX + x] = (x < dimX / 2 && y < dimY / 2 && z < dimZ / 2) ? High : Low;
            return data;
        }

        private static string WriteVlm()
        {
            var data = Octant(DimX, DimY, DimZ);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            VlmReaderWriter.Write(path, new VLMdescriptor(DimX, DimY, DimZ, 1f, 1f, 1f), data);
            return path;
        }

        /// <summary>The engine's first colour map (Acs) at a 15-bit sample scaled to 16 bits.</summary>
        internal static Color MapColor(ushort sample)
        {
            var maps = new ColorMaps();
            maps.SetAcsColorMap();
            return new ColorSpectrum(512, maps.ColorMapPoints.ToDictionary(p => p.AmplitudeInPercent, p => p.CurrentColor)).GetColor(sample * 2 / 65535f);
        }

        /// <summary>How many pixels are within 6 of the colour in each channel.</summary>
        internal static int Count(Bitmap bitmap, Color color) => Count(bitmap, c => VolumeSceneWindowTests.Near(c, color, 6));

        internal static int Count(Bitmap bitmap, Func<Color, bool> test) => Pixels(bitmap).Count(argb => test(Color.FromArgb(argb)));

        /// <summary>The pixels of a bitmap, row by row, as ARGB.</summary>
        internal static int[] Pixels(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var pixels = new int[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * bitmap.Width, bitmap.Width);
            bitmap.UnlockBits(data);
            return pixels;
        }

        /// <summary>How many pixels differ between two pictures of one size.</summary>
        internal static int Changed(Bitmap before, Bitmap after)
        {
            int[] a = Pixels(before), b = Pixels(after);
            return Enumerable.Range(0, b.Length).Count(i => a[i] != b[i]);
        }

        /// <summary>Loads the file and starts the volume view as the controller's StartRendering does.</summary>
        private static Frame LoadAndStart(EngineRun run, string path)
        {
            run.LoadStart(path);
            DataSetInfo info;
            Assert.True(run.Loaded.TryTake(out info, 30000), "load finished" + (run.Failure != null ? ": " + run.Failure : ""));
            Assert.False(info.IsOneSlice || info.IsNoVolume);
            var start = new StartRenderingMessage(new Size(160, 160), 0.0f, 0.0f, 0.0f, 50.0f, "Y", "Z", "X");
            run.Engine.PushMessage(start);
            return run.Next("V", start);
        }

        [Fact]
        public void VlmFileLoadsAndTheVolumeAndTheThreeScansShowItsValues()
        {
            string path = WriteVlm();
            var run = new EngineRun();
            try
            {
                Bitmap volume = LoadAndStart(run, path).Image;
                Color low = MapColor(Low), high = MapColor(High);
                Assert.True(Count(volume, high) > 1000 && Count(volume, low) > 1000, "the volume's largest values along the rays: " + Count(volume, low) + " / " + Count(volume, high));

                // BCDZoom: all four views at once.
                var sizes = new ActualScanSizeMessage(new Size(160, 160), new Size(120, 100), new Size(120, 100), new Size(120, 100));
                run.Engine.PushMessage(sizes);
                Assert.True(Count(run.Next("V", sizes).Image, high) > 1000);
                foreach (string view in new[] { "X", "Y", "Z" })
                {
                    Bitmap scan = run.Next(view, sizes).Image;
                    int lows = Count(scan, low), highs = Count(scan, high);
                    Assert.True(lows > 1000 && highs > 1000, view + " scan shows both values: " + lows + " / " + highs);
                }
                Assert.True(run.Stop(), "the engine thread ends");
                Assert.Null(run.Failure);
            }
            finally
            {
                run.Stop();
                File.Delete(path);
            }
        }

        [Fact]
        public void IvvFileWhoseReaderGivesNoBitCountShowsItsValuesApart()
        {
            // An .ivv as the engine's Save writes it; its reader leaves the bit count to the data.
            var data = Octant(DimZ, DimY, DimX);
            var bytes = new byte[data.Length * 2];
            Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ivv");
            new DataSetLoading.IvvDataSetWriter { FileName = path, Type = DataSetLoading.DataSetType.JALBETOR_LBV, DimX = DimZ, DimY = DimY, DimZ = DimX, SizeX = 7, SizeY = 9, SizeZ = 11, Data = bytes }.Write();
            var run = new EngineRun();
            try
            {
                Bitmap volume = LoadAndStart(run, path).Image;
                int lows = Count(volume, MapColor(Low)), highs = Count(volume, MapColor(High));
                Assert.True(lows > 1000 && highs > 1000, "15-bit samples scaled as such: " + lows + " / " + highs);

                // A thin volume, two samples across and large in the others: its coarse surface
                // grid keeps one cell across instead of none.
                var thin = new byte[2 * 700 * 600 * 2];
                Buffer.BlockCopy(Enumerable.Repeat(High, thin.Length / 2).ToArray(), 0, thin, 0, thin.Length);
                new DataSetLoading.IvvDataSetWriter { FileName = path, Type = DataSetLoading.DataSetType.JALBETOR_LBV, DimX = 2, DimY = 700, DimZ = 600, SizeX = 1, SizeY = 70, SizeZ = 60, Data = thin }.Write();
                Assert.True(Count(LoadAndStart(run, path).Image, MapColor(High)) > 1000, "the thin volume is shown");
                Assert.True(run.Stop(), "the engine thread ends");
            }
            finally
            {
                run.Stop();
                File.Delete(path);
            }
        }

        [Fact]
        public void UnknownExtensionAndBrokenFileGiveALoadErrorAndTheEngineGoesOn()
        {
            string unknown = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xyz");
            File.WriteAllText(unknown, "no data");
            // Two bytes where the reader reads its header's first number: the reader throws.
            string good = WriteVlm(), broken = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ivv");
            File.WriteAllBytes(broken, new byte[2]);
            var run = new EngineRun();
            try
            {
                // A setting, a click and a save before any file: nothing to apply or write, and
                // the save still finishes.
                var saved = new ManualResetEventSlim();
                run.Engine.SaveFinished += saved.Set;
                run.Engine.PushMessage(new ThresholdMessage(20, false));
                run.Engine.PushMessage(new MouseButtonDownMessage(System.Windows.Forms.MouseButtons.Left, Point.Empty));
                run.Engine.PushMessage(new SaveDataMessage(broken + ".ivv", false));
                Assert.True(saved.Wait(30000) && !File.Exists(broken + ".ivv"), "the save finishes" + (run.Failure != null ? ": " + run.Failure : ""));

                bool report;
                run.LoadStart(unknown);
                Assert.True(run.Errors.TryTake(out report, 30000) && report, "an unknown extension is a reported load error");

                // A broken file after a good one: the good load's result must not pass for it.
                LoadAndStart(run, good);
                run.LoadStart(broken);
                Assert.True(run.Errors.TryTake(out report, 30000) && report, "a broken file is a reported load error");
                DataSetInfo info;
                Assert.False(run.Loaded.TryTake(out info, 500), "no load finished for the broken file");

                // The file closed while it still loads (the reader held at its first progress
                // until the close is handled): that load shows nothing and reports no error, and
                // the next load is shown.
                Action<int, string> closeOnce = null;
                closeOnce = (percent, comment) =>
                {
                    run.Engine.LoadProgress -= closeOnce;
                    run.Engine.PushMessage(new CloseFileMessage());
                    Thread.Sleep(500);
                };
                run.Engine.LoadProgress += closeOnce;
                run.LoadStart(good);
                Assert.False(run.Loaded.TryTake(out info, 2000), "no load finished for the closed file");
                Assert.False(run.Errors.TryTake(out report, 0), "no load error for the closed file");
                LoadAndStart(run, good);

                Assert.True(run.Stop(), "the engine thread ends");
                Assert.Null(run.Failure);
            }
            finally
            {
                run.Stop();
                File.Delete(unknown);
                File.Delete(good);
                File.Delete(broken);
            }
        }

        [Fact]
        public void TgcRequestIsAnsweredWithTheRenderedView()
        {
            string path = WriteVlm();
            var run = new EngineRun();
            try
            {
                Bitmap before = LoadAndStart(run, path).Image;
                // TGCChanged: the control's value over 1000; the view answers under its type and
                // time, drawn with the gain that grows with depth.
                var tgc = new TGCMessage(1000 / 1000f);
                run.Engine.PushMessage(tgc);
                Assert.True(Changed(before, run.Next("V", tgc).Image) > 1000, "the view changes");
                Assert.True(run.Stop(), "the engine thread ends");
                Assert.Null(run.Failure);
            }
            finally
            {
                run.Stop();
                File.Delete(path);
            }
        }
    }
}
