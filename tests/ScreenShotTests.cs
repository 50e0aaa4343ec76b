/*
 * Drives ScreenShotForm's report saving. FillReportingData takes a ScreenShotSettings holding a
 * small bitmap and the view settings. Save then writes a PNG of the bitmap beside an HTML report
 * named after it, holding a table of the settings and the conclusion text. Each test instance
 * works in its own temporary folder, created in the constructor and deleted with its contents by
 * Dispose, which xUnit calls after each test. The HTML is checked by exact fragments, so the
 * settings values are chosen to be recognisable in the output.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ScreenShot;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The screenshot and report form as the controller drives it (SetMetal at start, then per
    /// screenshot UpdateGuiLanguage and FillReportingData; ClearReport on each load), saved
    /// through the method its Save button calls.
    /// </summary>
    public class ScreenShotTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps the folders of separate test instances apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ss-" + Guid.NewGuid().ToString("N"));

        public ScreenShotTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static ScreenShotSettings Settings(bool isPlane)
        {
            // A new 3 by 2 bitmap is fully transparent; one red pixel lets the saved PNG be
            // checked pixel by pixel.
            var bmp = new Bitmap(3, 2);
            bmp.SetPixel(2, 1, Color.Red);
            // RenderingMode 2 is reported as Texture; IsPlane decides whether the B, C and D
            // planes or the gates' start and end values are reported.
            var sets = new ScreenShotSettings
            {
                Bmp = bmp, Scan = PictureEnum.BScan, RenderingMode = 2, Threshold = 37, Opacity = 64,
                Gain = 12, Tgc = 3, IsDefect = true, DefectThreshold = 21, IsPlane = isPlane,
                BPlane = 10, CPlane = 20, DPlane = 30, BSGate = 1, BEGate = 2, CSGate = 3, CEGate = 4,
                DSGate = 5, DEGate = 6, DataSetName = "Wall A", FileSource = "/data/wall_a.vlm"
            };
            return sets;
        }

        /// <summary>
        /// Find with true searches nested containers too; indexing [0] throws if no control has
        /// that name.
        /// </summary>
        private static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        [Fact]
        public void SaveWritesThePictureAndTheReportWithTheSettings()
        {
            using (var form = new ScreenShotForm())
            {
                // Same call order as the controller: SetMetal first, then the language, then the
                // data.
                form.SetMetal();
                form.UpdateGuiLanguage();
                form.FillReportingData(Settings(true));
                Control<TextBox>(form, "ConclusionText").Text = "No <defects>\nfound";
                string report = Path.Combine(folder, "report.html");

                // Saving report.html also writes report.png beside it, taking the report's base
                // name.
                form.Save(report);

                using (var png = new Bitmap(Path.Combine(folder, "report.png")))
                {
                    Assert.Equal(new Size(3, 2), png.Size);
                    Assert.Equal(Color.Red.ToArgb(), png.GetPixel(2, 1).ToArgb());
                    // The untouched pixel keeps alpha 0, so the PNG keeps the transparency.
                    Assert.Equal(0, png.GetPixel(0, 0).A);
                }
                string html = File.ReadAllText(report);
                Assert.Contains("<img src=\"report.png\">", html);
                Assert.Contains("Report: Wall A", html);
                Assert.Contains("<td>File</td><td>/data/wall_a.vlm</td>", html);
                Assert.Contains("<td>View</td><td>B-scan</td>", html);
                Assert.Contains("<td>Rendering</td><td>Texture</td>", html);
                Assert.Contains("<td>Threshold</td><td>37</td>", html);
                Assert.Contains("<td>Opacity</td><td>64</td>", html);
                // The form adds the units: dB for gain, dB/mm for TGC.
                Assert.Contains("<td>Gain</td><td>12 dB</td>", html);
                Assert.Contains("<td>TGC</td><td>3 dB/mm</td>", html);
                Assert.Contains("<td>Defects</td><td>on, 21</td>", html);
                Assert.Contains("<td>Plane</td><td>B 10; C 20; D 30</td>", html);
                // The conclusion's angle brackets are HTML-escaped and its newline becomes a br
                // tag.
                Assert.Contains("No &lt;defects&gt;<br>found", html);
            }
        }

        [Fact]
        public void GatedViewsReportTheGatesAndALoadClearsTheConclusion()
        {
            using (var form = new ScreenShotForm())
            {
                // Filled without SetMetal or UpdateGuiLanguage; the asserted labels still appear.
                form.FillReportingData(Settings(false));
                Control<TextBox>(form, "ConclusionText").Text = "Crack at 40 mm";
                string gated = Path.Combine(folder, "gated.html");
                form.Save(gated);
                string html = File.ReadAllText(gated);
                // With IsPlane false the gates are reported as start - end pairs, B 1 - 2 from
                // BSGate and BEGate, and no Plane row is written.
                Assert.Contains("<td>Gated</td><td>B 1 - 2; C 3 - 4; D 5 - 6</td>", html);
                Assert.DoesNotContain("<td>Plane</td>", html);
                Assert.Contains("Crack at 40 mm", html);

                // A new data set is loaded; the user leaves the table out of its report.
                form.ClearReport();
                // ClearReport has emptied the conclusion, so the second report holds no "Crack";
                // unchecking IncludeTableCheck leaves out the whole table.
                Control<CheckBox>(form, "IncludeTableCheck").Checked = false;
                form.FillReportingData(Settings(false));
                string plain = Path.Combine(folder, "plain.html");
                form.Save(plain);
                html = File.ReadAllText(plain);
                Assert.DoesNotContain("<table", html);
                Assert.DoesNotContain("Crack", html);
                // The image name follows the new report's name.
                Assert.Contains("<img src=\"plain.png\">", html);
            }
        }
    }
}
