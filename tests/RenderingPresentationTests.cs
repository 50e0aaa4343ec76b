using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using RenderingPresentation;
using ViewerControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 006's scan windows as 015's Viewer makes and drives them: a window per scan docked in the
    /// view area, the data set's extent given by SetSizes, fitted by SetProjectionWhole, and each
    /// frame from the engine handed over by SetBitmaps (here a grey scan and a white defect
    /// image, which holds no defect). The mouse reaches the drawing area as the user's clicks do.
    /// The B-scan spans X 0..100 over 400 pixels and Z 0..50 over 200, so a pixel is 0.25.
    /// </summary>
    public class RenderingPresentationTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly Color Grey = Color.FromArgb(128, 128, 128);

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        private static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);

        private static Bitmap Filled(int w, int h, Color c)
        {
            var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp)) g.Clear(c);
            return bmp;
        }

        /// <summary>Viewer.InitWindows, PrepareGuiForBScan, data set loaded, first frame.</summary>
        private static ScanWindow ShowBScan(Form form)
        {
            var scan = new ScanWindow(ScanType.BScan, "X", "Z");
            form.ClientSize = new Size(425, 245);
            form.Controls.Add(scan);
            scan.Dock = DockStyle.Fill;
            form.Show();
            scan.SetSizes(false, 0, 100, false, 0, 50);
            scan.ResetRotation();
            scan.RotationEnabled = true;
            scan.SetProjectionWhole();
            scan.SetBitmaps(Filled(40, 20, Grey), Filled(40, 20, Color.White));
            return scan;
        }

        private static PictureBox Area(ScanWindow scan) => Field<PictureBox>(scan, "DrawingArea");

        private static void Mouse(ScanWindow scan, string what, int x, int y, MouseButtons b = MouseButtons.Left) =>
            Call(Area(scan), what, new MouseEventArgs(b, what == "OnMouseDoubleClick" ? 2 : 1, x, y, 0));

        /// <summary>Right click, then the item of the menu that opens.</summary>
        private static void Menu(ScanWindow scan, int x, int y, string item)
        {
            Mouse(scan, "OnMouseClick", x, y, MouseButtons.Right);
            var menu = Field<ContextMenuStrip>(scan, "DrawingAreaContextMenu");
            var it = Field<ToolStripMenuItem>(scan, item);
            Assert.Contains(it, menu.Items.Cast<ToolStripItem>());
            Assert.True(it.Enabled, item + " is offered");
            it.PerformClick();
            menu.Close();
        }

        /// <summary>Right click on the title, then the item of the rotate menu.</summary>
        private static void TitleMenu(ScanWindow scan, string item)
        {
            Call(Field<Label>(scan, "Titel"), "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 50, 5, 0));
            var menu = Field<ContextMenuStrip>(scan, "RotateContextMenu");
            Assert.True(menu.Visible, "the rotate menu is open");
            Field<ToolStripMenuItem>(scan, item).PerformClick();
            menu.Close();
        }

        /// <summary>The drawing area as the screenshot takes it (GetCurrentImage).</summary>
        private static Bitmap Shot(ScanWindow scan)
        {
            Bitmap all = scan.GetCurrentImage();
            var area = Area(scan);
            return all.Clone(new Rectangle(25, 45, area.Width, area.Height), all.PixelFormat);
        }

        private static void AssertColour(Color expected, Bitmap shot, params Point[] at)
        {
            foreach (var p in at)
                Assert.True(shot.GetPixel(p.X, p.Y).ToArgb() == expected.ToArgb(), p + ": " + shot.GetPixel(p.X, p.Y) + ", not " + expected);
        }

        [Fact]
        public void PointAndSizeCursorsShowTheirValuesAndAMeasurementLabelIsNamedAndRemoved()
        {
            using (var form = new Form())
            {
                var scan = ShowBScan(form);
                var reported = new List<string>();
                scan.CursorValueChanging += v => reported.Add(v);

                // Point cursor: a double click shows it there, a click picks it up, the mouse
                // carries it, a click puts it down; a double click hides it.
                scan.SetSingleCursors();
                Mouse(scan, "OnMouseDoubleClick", 100, 40);
                Assert.Equal("(25, 10)", scan.CursorValueString);
                Mouse(scan, "OnMouseClick", 100, 40);
                Mouse(scan, "OnMouseMove", 200, 100);
                Mouse(scan, "OnMouseClick", 200, 100);
                Mouse(scan, "OnMouseMove", 300, 150);
                Assert.Equal("(50, 25)", reported.Last());
                Bitmap shot = Shot(scan);
                AssertColour(Color.Black, shot, new Point(200, 30), new Point(350, 100));
                AssertColour(Grey, shot, new Point(100, 30), new Point(300, 150), new Point(350, 40));
                Mouse(scan, "OnMouseDoubleClick", 200, 100);
                Assert.Equal("", reported.Last());
                AssertColour(Grey, Shot(scan), new Point(200, 30), new Point(350, 100));

                // Size cursor: a 50-pixel box about the double click; its right edge dragged 40
                // pixels on gives a span of 90 pixels, 22.5.
                scan.SetDoubleCursors();
                Mouse(scan, "OnMouseDoubleClick", 200, 100);
                Assert.Equal("(12.5, 12.5)", scan.CursorValueString);
                Mouse(scan, "OnMouseDown", 225, 100);
                Mouse(scan, "OnMouseMove", 265, 100);
                Mouse(scan, "OnMouseUp", 265, 100);
                Assert.Equal("(22.5, 12.5)", scan.CursorValueString);
                shot = Shot(scan);
                AssertColour(Color.Black, shot, new Point(175, 30), new Point(265, 30), new Point(50, 75), new Point(50, 125));
                AssertColour(Grey, shot, new Point(225, 30), new Point(50, 100));

                // A distance measured between two double clicks (no defect there) gets a label,
                // 200 pixels = 50; the label's menu names it (the name dialog answered as the user
                // would) and removes the name.
                scan.SetDefectToDistance();
                Application.DoEvents();
                Mouse(scan, "OnMouseDoubleClick", 100, 100);
                Mouse(scan, "OnMouseDoubleClick", 300, 100);
                var cursors = Field<CursorsContainer>(scan, "cursorsContainer");
                LabelDescription label = null;
                CursorsContainer.CurveMenuInfo curve;
                cursors.ContextMenuInfo(new Point(203, 103), out label, out curve);
                Assert.Equal("50", label.text);
                var dialog = Field<TextEnterForm>(scan, "labelNameDialog");
                dialog.Shown += (s, e) =>
                {
                    dialog.TextBoxText = "crack";
                    Field<Button>(dialog, "OKButton").PerformClick();
                };
                Menu(scan, 203, 103, "LabelOnItem");
                Assert.Equal("50; crack", label.text);
                Menu(scan, 203, 103, "LabelOffItem");
                Assert.Equal("50", label.text);
            }
        }
    
        [Fact]
        public void TheTitleMenuRotatesFlipsAndResetsTheScanWithItsRulers()
        {
            using (var form = new Form())
            {
                // The scan's top left corner (X below 25, Z below 25) is red.
                var scan = ShowBScan(form);
                Bitmap marked = Filled(40, 20, Grey);
                using (var g = Graphics.FromImage(marked)) g.FillRectangle(Brushes.Red, 0, 0, 10, 10);
                scan.SetBitmaps(marked, Filled(40, 20, Color.White));
                scan.SetSingleCursors();
                Action<string, Point> seen = (value, red) =>
                {
                    // Each turn clears the cursors; the point cursor is set again at (100, 40)
                    // and read on the turned rulers.
                    Mouse(scan, "OnMouseDoubleClick", 100, 40);
                    Assert.Equal(value, scan.CursorValueString);
                    Mouse(scan, "OnMouseDoubleClick", 100, 40);
                    // The red corner is in one quarter of the area (left or right half, top or
                    // bottom half; a quarter turn makes it a quarter wide and half high).
                    Bitmap shot = Shot(scan);
                    AssertColour(Color.Red, shot, red);
                    AssertColour(Grey, shot, new Point(400 - red.X, red.Y), new Point(red.X, 200 - red.Y));
                };
                seen("(25, 10)", new Point(50, 50));

                TitleMenu(scan, "FlipHorizontalItem");
                seen("(75, 10)", new Point(350, 50));
                TitleMenu(scan, "FlipVerticalItem");
                seen("(75, 40)", new Point(350, 150));
                TitleMenu(scan, "FlipHorizontalItem");
                seen("(25, 40)", new Point(50, 150));
                // Clockwise: the left edge goes to the top; across runs Z, down runs X.
                TitleMenu(scan, "RotateClockwiseItem");
                seen("(12.5, 20)", new Point(100, 25));
                TitleMenu(scan, "ResetAllItem");
                seen("(25, 10)", new Point(50, 50));
                // Anticlockwise: the left edge goes to the bottom; X runs up.
                TitleMenu(scan, "RotateAnticlockwiseItem");
                seen("(12.5, 80)", new Point(100, 175));
            }
        }

        [Fact]
        public void ACurveDrawnOnAScanIsExportedToXml()
        {
            string xml = Path.Combine(Path.GetTempPath(), "curves-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (var form = new Form())
                {
                    var scan = ShowBScan(form);
                    scan.SetDefectToCurve();
                    Application.DoEvents();
                    // The Viewer's export handler after its save dialog (Viewer.ExportCurve).
                    scan.CurveExporting += curves => CurveIO.ExportCurves(xml, "part.vlm", "B-Scan", "12.5",
                        curves.Select(c => c.label.value).ToList(), curves.Select(c => c.positionsMM).ToList(), curves.Select(c => c.polynoms).ToList());

                    Menu(scan, 10, 10, "CurveStartItem");
                    Mouse(scan, "OnMouseDoubleClick", 100, 50);
                    Mouse(scan, "OnMouseDoubleClick", 200, 150);
                    Mouse(scan, "OnMouseDoubleClick", 300, 50);
                    Menu(scan, 10, 10, "CurveFinishItem");
                    // The curve is drawn through its points: every column between them holds a
                    // pixel of it.
                    Bitmap shot = Shot(scan);
                    Color point = Color.DimGray;
                    AssertColour(point, shot, new Point(100, 50), new Point(300, 50));
                    foreach (int x in new[] { 130, 170, 250 })
                        Assert.Contains(Enumerable.Range(0, 200), y => shot.GetPixel(x, y).ToArgb() == point.ToArgb());
                    AssertColour(Grey, shot, new Point(200, 20));
                    Menu(scan, 10, 10, "CurveExportItem");
                }

                var doc = new XmlDocument();
                doc.Load(xml);
                Func<string, string> text = path => doc.SelectSingleNode(path).InnerText;
                Assert.Equal("part.vlm", text("/Curves/FileName"));
                Assert.Equal("B-Scan", text("/Curves/View"));
                Assert.Equal("12.5", text("/Curves/PlaneGate"));
                Assert.Single(doc.SelectNodes("/Curves/Curve"));
                // The length of the curve (a chord sum along it) is at least the 70.71 of the
                // straight lines between its points.
                string length = text("/Curves/Curve/Length");
                Assert.StartsWith("L = ", length);
                Assert.InRange(double.Parse(length.Substring(4)), 70.71, 80);
                Assert.Equal("X = 25, Y = 12.5", text("/Curves/Curve/ControlPoints/P1"));
                Assert.Equal("X = 50, Y = 37.5", text("/Curves/Curve/ControlPoints/P2"));
                Assert.Equal("X = 75, Y = 12.5", text("/Curves/Curve/ControlPoints/P3"));
                // One cubic per pair of points in the scan's units: at t = 0 it is at the first
                // point (D), and its slope (C) is the tangent there.
                Assert.Equal("A = 0, B = 0, C = 25, D = 25", text("/Curves/Curve/Polynoms/P1-P2/X"));
                Assert.Equal("A = -25, B = 25, C = 25, D = 12.5", text("/Curves/Curve/Polynoms/P1-P2/Y"));
                Assert.Equal("A = 0, B = 0, C = 25, D = 50", text("/Curves/Curve/Polynoms/P2-P3/X"));
                Assert.Equal("A = 25, B = -50, C = 0, D = 37.5", text("/Curves/Curve/Polynoms/P2-P3/Y"));
            }
            finally
            {
                File.Delete(xml);
            }
        }
    }
}
