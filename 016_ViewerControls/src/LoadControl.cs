/*
 * Shows a loading screen: a centred logo with the file name and a progress line beneath it, and
 * optionally a ProgressBarControl placed over the middle. The host picks the logo and text colour
 * with SetConcrete or SetMetal, sets the file name with SetFileName, and calls
 * SetLoadProgressInPercent as loading advances. AddProgressBar and RemoveProgressBar share the
 * isProgressBarActive flag, so repeated calls neither add the bar twice nor try to remove it when
 * it is absent.
 */
namespace ViewerControls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Dictionary.Languages;
    using ViewerControls.Properties;


    public partial class LoadControl : UserControl
    {
        public LoadControl()
        {
            this.InitializeComponent();

            this.progressBar.Text = Dictionary.Languages.Messages.GuiResource.Initializing + "...";
        }



        #region Attributes

        /// <summary>
        /// True exactly while progressBar is in Controls. Both AddProgressBar and RemoveProgressBar
        /// check it before changing Controls.
        /// </summary>
        private bool isProgressBarActive;

        private ProgressBarControl progressBar = new ProgressBarControl();

        #endregion

        #region Add ProggressBar on UserControl

        public void AddProgressBar()
        {
            if (!isProgressBarActive)
            {
                // add progress bar to display
                this.Controls.Add(this.progressBar);
                this.progressBar.BringToFront();
                // The bar is centred using the sizes at the time of the call. With the default
                // 1000x700 control and a 300-wide bar, X is 500 - 150 = 350. The bar is not
                // re-centred if the control is resized later.
                this.progressBar.Location = new Point(this.Width / 2 - this.progressBar.Width / 2,
                                                      this.Height / 2 - this.progressBar.Height / 2);

                isProgressBarActive = true;
            }
        }

        public void RemoveProgressBar()
        {
            if (isProgressBarActive)
            {
                // remove progress bar to display
                this.Controls.Remove(this.progressBar);

                isProgressBarActive = false;
            }
        }

        #region	GetRemainingTimeString

        private string GetRemainingTimeString(int time_sec)
        {
            if (time_sec == (-1))
                return "";

            var remaining_time_min = (int)Math.Floor(time_sec / 60.0);
            var remaining_time_sec = (time_sec - remaining_time_min * 60);

            var sr = remaining_time_sec.ToString();

            if (remaining_time_sec
                < 10)
                sr
                    =
                    "0"
                    +
                    sr;

            return Dictionary.Languages.Application.GuiResource.RemainingTime + ": " +
                   remaining_time_min.ToString() + ":" + sr;
        }

        #endregion

        #region	SetRemainingTime

        /// <summary>
        /// Values above 100 are clamped to 100; negative values pass through unchanged. With
        /// comment "Loading" and percent 150 the label reads "Loading: 100%". An empty comment
        /// gives just "100%". A null comment also passes the check, and null + ": " yields ": ", so
        /// the label reads ": 100%".
        /// </summary>
        public void SetLoadProgressInPercent(int percent, string comment)
        {
            if (percent
                > 100)

                percent = 100;

            var text = "";

            if (comment != "")

                text
                    =
                    comment
                    +
                    ": ";

            text
                =
                text
                +
                percent.ToString() + "%";

            PercentLabel.Text
                =
                text;
        }

        #endregion

        #endregion

        #region	SetApplicationType

        public void SetConcrete()
        {
            // These colours are the same ones the designer sets, so calling this after SetMetal
            // fully restores the initial look.
            LogoPanel.BackgroundImage = Resources.IVconcreteLogo;

            this.FileLabel.ForeColor = Color.FromArgb(88, 103, 135);
            this.PercentLabel.ForeColor = Color.FromArgb(88, 103, 135);
        }

        public void SetMetal()
        {
            LogoPanel.BackgroundImage = Resources.IVmetalLogo;

            FileLabel.ForeColor = Color.FromArgb(15, 95, 203);
            PercentLabel.ForeColor = Color.FromArgb(15, 95, 203);
        }

        #endregion

        #region	SetFileName

        public void SetFileName(string fileName)
        {
            this.FileLabel.Text = fileName; // show file name on bottom 
        }

        #endregion

        private void ColorPanel_Paint(object sender, PaintEventArgs e) {}
    }
}
