/*
 * Renders a small synthetic block volume through one volume window and three scan windows, and
 * checks the colours of pixels where the block, the empty box and the background project. Scene
 * makes and configures all four windows, and each test then changes one setting and renders again.
 * ProbedVolumeWindow projects a world point through the window's camera to a bitmap pixel, so a
 * test can sample the block's centre. PlaceProgramFilesBesideHost runs before any window is made,
 * so that the windows find their font and shader files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OpenTK;
using RenderingBaseLibrary;
using RenderingDataBaseLibrary;
using RenderingDataBaseLibrary.Objects;
using RenderingSimpleVolumeLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's scene windows made and driven as 017's VolumeRenderingContext makes and drives them,
    /// on a 24 x 16 x 12 volume of zeros holding a block (x 8..15, y 4..11, z 3..8) of 40000 where
    /// y &lt; 8 and 60000 where y &gt;= 8.
    /// </summary>
    public class VolumeSceneWindowTests
    {
        private const int DimX = 24, DimY = 16, DimZ = 12;
        /// <summary>
        /// As fractions of 65535, Low is about 0.61 and High about 0.92, so the two halves of the
        /// block fall on different parts of the colour map.
        /// </summary>
        private const ushort Low = 40000, High = 60000;

        /// <summary>The volume window, with its camera open to the test to find the block's pixels.</summary>
        private class ProbedVolumeWindow : VolumeSceneWindow
        {
            public ProbedVolumeWindow() : base(DirectionColorType.RGB_COLOR, StartPositionType.LOWERLEFT) { }

            /// <summary>
            /// Multiplies the point as a row vector by the view matrix and then by the projection
            /// matrix, divides by W, and maps the normalised x and y from -1..1 to 0..width and
            /// 0..height. Y is flipped because bitmap rows run downward: a point at the normalised
            /// centre (0, 0) lands at (width / 2, height / 2).
            /// </summary>
            public Point Pixel(Vector3 world)
            {
                Vector4 clip = new Vector4(world, 1) * _camera.GetViewMatrix() * _camera.GetProjectionMatrix();
                return new Point((int)((clip.X / clip.W + 1) * _camera.ViewportWidth / 2),
                                 (int)((1 - clip.Y / clip.W) * _camera.ViewportHeight / 2));
            }
        }

        /// <summary>
        /// Static, so the copy happens at most once for all the tests in a run.
        /// </summary>
        private static bool programFilesPlaced;

        /// <summary>
        /// The code reads its font and shaders from the program's folder (the executable's and the
        /// application base); under the test host that is the host's folder, so the files the build
        /// put beside the tests go there too, as they stand beside the program.
        /// </summary>
        internal static void PlaceProgramFilesBesideHost()
        {
            // Once a run: a file rewritten while a window reads it would be read in part.
            if (programFilesPlaced) return;
            programFilesPlaced = true;
            string from = System.IO.Path.GetDirectoryName(typeof(VolumeSceneWindowTests).Assembly.Location);
            foreach (string host in new[] { AppDomain.CurrentDomain.BaseDirectory, System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) })
            {
                // The tests' own folder already holds the files, so a host folder that equals it
                // after trimming a trailing '/' is skipped.
                if (System.IO.Path.GetFullPath(host).TrimEnd('/') == from) continue;
                foreach (string folder in new[] { "Fonts", "shaders" })
                {
                    // The folder is created first so that the copies have a place to go;
                    // overwriting lets a later run replace the files.
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(host, folder));
                    foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(from, folder)))
                        System.IO.File.Copy(file, System.IO.Path.Combine(host, folder, System.IO.Path.GetFileName(file)), true);
                }
            }
        }

        private class Scene
        {
            public DataGeometry Geometry;
            public ColorMaps ColorMaps = new ColorMaps();
            public ProbedVolumeWindow Volume;
            public XScanSceneWindow XScan;
            public YScanSceneWindow YScan;
            public ZScanSceneWindow ZScan;

            private IEnumerable<DataSceneWindow> All => new DataSceneWindow[] { Volume, XScan, YScan, ZScan };

            /// <summary>VolumeRenderingContext's constructor, then StartVolumeRendering's settings.</summary>
            public Scene(float threshold, float gain)
            {
                PlaceProgramFilesBesideHost();
                var data = new ushort[DimX * DimY * DimZ];
                // The block spans x 8..15, y 4..11 and z 3..8. The index has x fastest: voxel (8,
                // 4, 3) is at (3 * 16 + 4) * 24 + 8 = 1256.
                for (int z = 3; z < 9; z++)
                    for (int y = 4; y < 12; y++)
                        for (int x = 8; x < 16; x++)
                            data[(z * DimY + y) * DimX + x] = y < 8 ? Low : High;

                // Each size is one less than its dimension, a spacing of 1, and each origin is
                // minus half of its size.
                Geometry = new DataGeometry { DimX = DimX, DimY = DimY, DimZ = DimZ, SizeX = 23, SizeY = 15, SizeZ = 11, OriginX = -11.5f, OriginY = -7.5f, OriginZ = -5.5f };
                var input = new ColorImage(DimX, DimY, DimZ);
                // The colour image and the cubes image are both filled from the same samples.
                input.SetData(data, 1);
                var cubes = new CubesImage(DimX, DimY, DimZ);
                cubes.SetData(data, 1);

                Volume = new ProbedVolumeWindow();
                Volume.SetWorldOtigin(0, 0, 0);
                Volume.SetInput(Geometry, input, Geometry, cubes);
                Volume.SetRayCastRendering();
                XScan = new XScanSceneWindow(true);
                YScan = new YScanSceneWindow(true);
                ZScan = new ZScanSceneWindow(false, false);
                XScan.SetInput(Geometry, input, Geometry, cubes);
                YScan.SetInput(Geometry, input, Geometry, cubes);
                ZScan.SetInput(Geometry, input, Geometry, cubes);
                // The scan windows are clipped to the volume window's planes, so moving a plane on
                // Volume moves the slice that the matching scan window shows; the scan tests
                // depend on this.
                XScan.SetClippingPlanes(Volume.XStartPlane, Volume.XEndPlane);
                YScan.SetClippingPlanes(Volume.YStartPlane, Volume.YEndPlane);
                ZScan.SetClippingPlanes(Volume.ZStartPlane, Volume.ZEndPlane);
                XScan.SetRayCastRendering();
                YScan.SetRayCastRendering();
                ZScan.SetRayCastRendering();

                // The colour map, threshold, opacity and gain are set on all four windows, so that
                // the scan windows and the volume window draw values alike.
                ColorMaps.SetAcsColorMap();
                foreach (var w in All) w.SetColorTable(ColorMaps.ColorMapPoints);
                foreach (var w in All) w.SetThreshold(threshold);
                foreach (var w in All) w.SetOpacity(0);
                foreach (var w in All) w.SetGain(gain);
                // The volume view is 200 x 200 and each scan view is 160 x 120; the pixel
                // positions the tests take from Pixel depend on these viewport sizes.
                Volume.SetViewSize(200, 200);
                XScan.SetViewSize(160, 120);
                YScan.SetViewSize(160, 120);
                ZScan.SetViewSize(160, 120);
                // The planes start at 0, and each gate pair runs from 0 to that axis's size, so
                // the whole volume lies inside the gates.
                Volume.SetXPlanePosition(0);
                Volume.SetYPlanePosition(0);
                Volume.SetZPlanePosition(0);
                Volume.SetXGatePositions(0, 23);
                Volume.SetYGatePositions(0, 15);
                Volume.SetZGatePositions(0, 11);
            }

            /// <summary>Scene position of voxel (x, y, z).</summary>
            public Vector3 At(float x, float y, float z)
            {
                // Offsets from the first voxel's position, with a spacing of 1: At(11.5, 7.5, 5.5)
                // is the centre of the block, halfway along 8..15, 4..11 and 3..8.
                return new Vector3(Geometry.xPosition(0) + x, Geometry.yPosition(0) + y, Geometry.zPosition(0) + z);
            }

            public Color MapColor(float value)
            {
                // Builds a 512-step spectrum from the map's points and looks up a value in 0..1,
                // so the tests get the colour a window should draw for a sample.
                return new ColorSpectrum(512, ColorMaps.ColorMapPoints.ToDictionary(p => p.AmplitudeInPercent, p => p.CurrentColor)).GetColor(value);
            }

            public void Dispose()
            {
                foreach (var w in All) w.Dispose();
            }
        }

        /// <summary>
        /// Compares R, G and B only, ignoring alpha; each channel must be within the tolerance.
        /// </summary>
        internal static bool Near(Color a, Color b, int tolerance = 12)
        {
            return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance;
        }

        private static bool IsWhite(Color c) { return c.R > 245 && c.G > 245 && c.B > 245; }

        [Fact]
        public void VolumeWindowRaycastsTheBlockWhereItIsAndThresholdAndGainChangeIt()
        {
            // Threshold 0 and gain 0 are the baseline that the later steps change.
            var scene = new Scene(0, 0);
            try
            {
                Bitmap mip = scene.Volume.RenderToBitmap();
                Point block = scene.Volume.Pixel(scene.At(11.5f, 7.5f, 5.5f));
                // At x 3 and z 10 the point lies outside the block on both axes but still inside
                // the volume's box.
                Point empty = scene.Volume.Pixel(scene.At(3, 7.5f, 10));
                Color high = scene.MapColor(High / 65535f);
                Assert.True(Near(high, mip.GetPixel(block.X, block.Y)), "the block's largest value, through the colour map: " + mip.GetPixel(block.X, block.Y));
                Assert.True(Near(scene.MapColor(0), mip.GetPixel(empty.X, empty.Y)), "zeros beside the block: " + mip.GetPixel(empty.X, empty.Y));
                // Pixel (2, 2) sits in the corner of the view, outside the projected box.
                Assert.True(IsWhite(mip.GetPixel(2, 2)), "background outside the box");

                // A threshold of 10 removes the zeros, so the empty point shows the white
                // background while the block keeps its colour.
                scene.Volume.SetThreshold(10);
                Bitmap thresholded = scene.Volume.RenderToBitmap();
                Assert.True(Near(high, thresholded.GetPixel(block.X, block.Y)));
                Assert.True(IsWhite(thresholded.GetPixel(empty.X, empty.Y)), "zeros fall under the threshold: " + thresholded.GetPixel(empty.X, empty.Y));

                // With gain 6 the block is expected at the map's top value of 1, which means the
                // gained value is clamped.
                scene.Volume.SetGain(6);
                Bitmap gained = scene.Volume.RenderToBitmap();
                Assert.True(Near(scene.MapColor(1), gained.GetPixel(block.X, block.Y)), "twice the value saturates: " + gained.GetPixel(block.X, block.Y));
            }
            finally
            {
                scene.Dispose();
            }
        }

        [Fact]
        public void VolumeWindowTextureModeShowsTheBlockAndOpacityChangesIt()
        {
            var scene = new Scene(10, 0);
            try
            {
                // Texture mode uses threshold 10 from the constructor, so zeros are dropped here
                // as well.
                scene.Volume.SetTextureRendering();
                Point block = scene.Volume.Pixel(scene.At(11.5f, 7.5f, 5.5f));
                Point empty = scene.Volume.Pixel(scene.At(3, 7.5f, 10));
                Bitmap opaque = scene.Volume.RenderToBitmap();
                // At opacity 0 the block's near half (low values, on the camera's side) covers the ray.
                Color seen = opaque.GetPixel(block.X, block.Y);
                // The tolerance is wider, 60, because blending in this mode does not land exactly
                // on the map colour.
                Assert.True(Near(scene.MapColor(Low / 65535f), seen, 60), "the block's near half: " + seen);
                Assert.True(IsWhite(opaque.GetPixel(empty.X, empty.Y)), "zeros fall under the threshold");

                scene.Volume.SetOpacity(100);
                Color seeThrough = scene.Volume.RenderToBitmap().GetPixel(block.X, block.Y);
                // The sum of the three channels must rise by more than 150, a brighter pixel, once
                // opacity is 100.
                Assert.True(seeThrough.R + seeThrough.G + seeThrough.B > seen.R + seen.G + seen.B + 150, "full opacity lets the empty colour through: " + seeThrough);
            }
            finally
            {
                scene.Dispose();
            }
        }

        [Fact]
        public void VolumeWindowSurfaceModeDrawsTheMarchingCubesSurfaceAtTheThreshold()
        {
            var scene = new Scene(50, 0);
            try
            {
                scene.Volume.SetSurfaceRendering();
                Bitmap whole = scene.Volume.RenderToBitmap();
                Point block = scene.Volume.Pixel(scene.At(11.5f, 7.5f, 5.5f));
                Point empty = scene.Volume.Pixel(scene.At(3, 7.5f, 10));
                // Gold means clearly red and a green above blue, which sets the surface apart from
                // the white background.
                Func<Color, bool> gold = c => c.R > 60 && c.R > c.B + 40 && c.G > c.B;
                Assert.True(gold(whole.GetPixel(block.X, block.Y)), "the surface round the block, in gold: " + whole.GetPixel(block.X, block.Y));
                Assert.True(IsWhite(whole.GetPixel(empty.X, empty.Y)), "nothing drawn beside the block: " + whole.GetPixel(empty.X, empty.Y));

                // Over 40000 / 65535 only the half of the block at y >= 8 stays inside the surface.
                scene.Volume.SetThreshold(75);
                Bitmap half = scene.Volume.RenderToBitmap();
                int wholeCount = VolumeEngineTests.Count(whole, gold), halfCount = VolumeEngineTests.Count(half, gold);
                // About half the block remains, so the gold count is expected to fall to between
                // 0.3 and 0.8 of the whole surface's count.
                Assert.True(halfCount < wholeCount * 0.8 && halfCount > wholeCount * 0.3, wholeCount + " -> " + halfCount);
            }
            finally
            {
                scene.Dispose();
            }
        }

        [Fact]
        public void ScanWindowsShowTheSliceValuesThroughTheColourMapAtThePlaneSet()
        {
            var scene = new Scene(0, 0);
            try
            {
                Color low = scene.MapColor(Low / 65535f), high = scene.MapColor(High / 65535f), zero = scene.MapColor(0);
                // World positions along each axis: inside the block, then outside it.
                var cases = new[]
                {
                    new { Window = (DataSceneWindow)scene.XScan, Set = (Action<float>)scene.Volume.SetXPlanePosition, Inside = 11f, Outside = 3f, HighShare = 0.5 },
                    new { Window = (DataSceneWindow)scene.YScan, Set = (Action<float>)scene.Volume.SetYPlanePosition, Inside = 9f, Outside = 13f, HighShare = 1.0 },
                    new { Window = (DataSceneWindow)scene.ZScan, Set = (Action<float>)scene.Volume.SetZPlanePosition, Inside = 5f, Outside = 10f, HighShare = 0.5 },
                };
                // X at 11 cuts the block's y 4..11 by z 3..8 cross-section, half of it at y >= 8,
                // giving a high share of 0.5; Y at 9 lies wholly in the high half, giving 1.0; Z
                // at 5 cuts x 8..15 by y 4..11, giving 0.5. The outside positions 3, 13 and 10
                // miss the block's ranges.
                foreach (var c in cases)
                {
                    c.Set(c.Inside);
                    Bitmap inside = c.Window.RenderToBitmap();
                    int lows = VolumeEngineTests.Count(inside, low), highs = VolumeEngineTests.Count(inside, high), zeros = VolumeEngineTests.Count(inside, zero);
                    Assert.True(zeros > 0, c.Window + ": zeros round the block");
                    Assert.True(highs > 100, c.Window + ": the block's high half, " + highs);
                    // The range is asymmetric, from 0.1 below the share to 0.05 above it, so
                    // pixels blended at the boundary between the halves do not fail the check.
                    Assert.InRange(highs / (double)(highs + lows), c.HighShare - 0.1, c.HighShare + 0.05);

                    c.Set(c.Outside);
                    Bitmap outside = c.Window.RenderToBitmap();
                    // Away from the block, no pixel may come near either block colour.
                    Assert.Equal(0, VolumeEngineTests.Count(outside, p => Near(p, low, 6) || Near(p, high, 6)));
                    // The slice's zero area grows by the block's former area, so the count of zero
                    // pixels must exceed the count inside.
                    Assert.True(VolumeEngineTests.Count(outside, zero) > zeros, c.Window + ": only zeros away from the block");
                }
            }
            finally
            {
                scene.Dispose();
            }
        }

        [Fact]
        public void VolumeWindowDrawsItsAxesText()
        {
            var scene = new Scene(0, 0);
            try
            {
                // An empty text render gives the reference picture; the count then covers only the
                // pixels that were white without text and are dark in both red and green with it.
                scene.Volume.SetAxesText("", "", "");
                Bitmap without = scene.Volume.RenderToBitmap();
                scene.Volume.SetAxesText("Scan WWWW", "Index WWWW", "Depth WWWW");
                Bitmap with = scene.Volume.RenderToBitmap();
                int dark = 0;
                for (int y = 0; y < with.Height; y++)
                    for (int x = 0; x < with.Width; x++)
                        if (IsWhite(without.GetPixel(x, y)) && with.GetPixel(x, y).R < 128 && with.GetPixel(x, y).G < 128) dark++;
                Assert.True(dark > 100, "black text over the white background: " + dark);
            }
            finally
            {
                scene.Dispose();
            }
        }
    }
}
