/*
 * Shows a captured view next to report options and writes that report as an HTML page plus a PNG
 * of the picture. FillReportingData must run before Save or the Save button, as both read the
 * settings it stores. Save writes the picture, builds the page in a StringBuilder with every text
 * and value HTML-encoded, adds the settings table when the check box is set, then the conclusion,
 * and writes the page as UTF-8. The labels come from resource classes read in the current UI
 * culture by UpdateGuiLanguage; SetConcrete and SetMetal load the logo from embedded resources.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace ScreenShot
{
    /// <summary>
    /// Shows the captured view and lets the user configure the report (the settings table, a
    /// conclusion). Save writes the picture as PNG and the report as an HTML page beside it.
    /// </summary>
    public partial class ScreenShotForm : Form
    {
        /// <summary>
        /// Null until FillReportingData has run.
        /// </summary>
        private ScreenShotSettings settings;

        public ScreenShotForm()
        {
            InitializeComponent();
            // The designer sets no texts, so they are filled here once and again by each later
            // call.
            UpdateGuiLanguage();
        }

        /// <summary>
        /// Shows the concrete program's logo.
        /// </summary>
        public void SetConcrete()
        {
            LogoBox.Image = LoadLogo("LogoConcrete.png");
        }

        /// <summary>
        /// Shows the metal program's logo.
        /// </summary>
        public void SetMetal()
        {
            LogoBox.Image = LoadLogo("LogoMetal.png");
        }

        /// <summary>
        /// Drops the conclusion written for the previous data set.
        /// </summary>
        public void ClearReport()
        {
            // Only the conclusion is cleared; the table check box keeps its state.
            ConclusionText.Text = "";
        }

        /// <summary>
        /// Re-reads every text in the current UI culture.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            // Call again after the UI culture changes; every label is read from the resources
            // anew.
            Text = Dictionary.Languages.Application.GuiResource.Report;
            ReportGroup.Text = DictionaryAdv.Languages.GuiResource.ConfigureReport;
            IncludeTableCheck.Text = DictionaryAdv.Languages.GuiResource.IncludeTable;
            ConclusionLabel.Text = DictionaryAdv.Languages.GuiResource.Conclusion;
            SaveButton.Text = Dictionary.Languages.Application.GuiResource.Save;
            CloseButton.Text = Dictionary.Languages.Application.GuiResource.Close;
        }

        /// <summary>
        /// Takes the picture and the settings of the view the report is made of.
        /// </summary>
        public void FillReportingData(ScreenShotSettings sets)
        {
            // Keeps the reference, so the picture shown is the same Bitmap that Save writes.
            settings = sets;
            PictureView.Image = sets.Bmp;
        }

        /// <summary>
        /// Writes the report to fileName (HTML) and the picture it shows beside it, under the same
        /// name with the extension .png.
        /// </summary>
        public void Save(string fileName)
        {
            // Example: a file name of report.html under a folder gives report.png in that same
            // folder.
            string pictureName = Path.ChangeExtension(fileName, ".png");
            // The picture is written first, so if writing it throws, no HTML file is written.
            settings.Bmp.Save(pictureName, ImageFormat.Png);

            string title = Dictionary.Languages.Application.GuiResource.Report + ": " + settings.DataSetName;
            StringBuilder html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + Encode(title) + "</title></head><body>");
            html.AppendLine("<h1>" + Encode(title) + "</h1>");
            // Only the file name is used as a relative link, so the page finds the picture only
            // while both stay in the same folder.
            html.AppendLine("<p><img src=\"" + Encode(Path.GetFileName(pictureName)) + "\"></p>");
            if (IncludeTableCheck.Checked)
            {
                html.AppendLine("<h2>" + Encode(DictionaryAdv.Languages.GuiResource.DatasetInformation) + "</h2>");
                html.AppendLine("<table border=\"1\">");
                // Rows without a text of their own in the dictionaries are named in English.
                AppendRow(html, "Data set", settings.DataSetName);
                AppendRow(html, "File", settings.FileSource);
                AppendRow(html, "View", ScanName(settings.Scan));
                AppendRow(html, "Rendering", RenderingName(settings.RenderingMode));
                AppendRow(html, "Threshold", settings.Threshold.ToString());
                AppendRow(html, "Opacity", settings.Opacity.ToString());
                AppendRow(html, DictionaryAdv.Languages.GuiResource.Gain,
                    settings.Gain + " " + Dictionary.Languages.Unit.GuiResource.dB);
                AppendRow(html, "TGC", settings.Tgc + " " + Dictionary.Languages.Unit.GuiResource.dB + "/" +
                    Dictionary.Languages.Unit.GuiResource.mm);
                // Gives for example "on, 40" with the defect threshold, or just "off".
                AppendRow(html, "Defects", settings.IsDefect
                    ? DictionaryAdv.Languages.GuiResource.on + ", " + settings.DefectThreshold
                    : DictionaryAdv.Languages.GuiResource.off);
                // Either the three plane positions, as "B 12.5; C 3; D 40", or the start and end
                // of the three gates, as "B 1 - 5; C 2 - 8; D 0 - 4".
                if (settings.IsPlane)
                {
                    AppendRow(html, Dictionary.Languages.Process.GuiResource.Plane,
                        "B " + settings.BPlane + "; C " + settings.CPlane + "; D " + settings.DPlane);
                }
                else
                {
                    AppendRow(html, DictionaryAdv.Languages.GuiResource.Gated,
                        "B " + settings.BSGate + " - " + settings.BEGate + "; C " + settings.CSGate + " - " +
                        settings.CEGate + "; D " + settings.DSGate + " - " + settings.DEGate);
                }
                html.AppendLine("</table>");
            }
            html.AppendLine("<h2>" + Encode(DictionaryAdv.Languages.GuiResource.Conclusion) + "</h2>");
            // The text is encoded before the line breaks become br tags, otherwise the tags would
            // be escaped into visible text; CRLF is turned into LF first so no stray carriage
            // return is left, for example "a\r\nb" gives "a<br>b".
            html.AppendLine("<p>" + Encode(ConclusionText.Text).Replace("\r\n", "\n").Replace("\n", "<br>") + "</p>");
            html.AppendLine("</body></html>");
            // The UTF-8 encoding matches the charset declared in the page head.
            File.WriteAllText(fileName, html.ToString(), Encoding.UTF8);
        }

        private static void AppendRow(StringBuilder html, string name, string value)
        {
            // Both cells are encoded, so a name or value with characters such as less-than or
            // ampersand shows as text.
            html.AppendLine("<tr><td>" + Encode(name) + "</td><td>" + Encode(value) + "</td></tr>");
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        private static string ScanName(PictureEnum scan)
        {
            switch (scan)
            {
                case PictureEnum.BScan:
                    return Dictionary.Languages.Process.GuiResource.BScan;
                case PictureEnum.CScan:
                    return Dictionary.Languages.Process.GuiResource.CScan;
                case PictureEnum.DScan:
                    return Dictionary.Languages.Process.GuiResource.DScan;
                case PictureEnum.BCDScan:
                    return Dictionary.Languages.Process.GuiResource.BCDScan;
                default:
                    // Volume and any value not listed above both give the volume text.
                    return Dictionary.Languages.Process.GuiResource.Volume;
            }
        }

        private static string RenderingName(int mode)
        {
            switch (mode)
            {
                case 1:
                    return Dictionary.Languages.Process.GuiResource.Raycasting;
                case 2:
                    return Dictionary.Languages.Process.GuiResource.Texture;
                case 3:
                    return Dictionary.Languages.Process.GuiResource.Surface;
                default:
                    // 0 and any unknown mode leave the cell empty.
                    return "";
            }
        }

        private static Image LoadLogo(string name)
        {
            // The name must match the full embedded resource name, namespace ScreenShot.Resources
            // followed by the file name.
            return new Bitmap(typeof(ScreenShotForm).Assembly.GetManifestResourceStream("ScreenShot.Resources." + name));
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "HTML (*.html)|*.html";
                // Offers the data set's name; the filter gives it the .html extension.
                dialog.FileName = settings.DataSetName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Save(dialog.FileName);
                }
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
