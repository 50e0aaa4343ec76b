/*
 * A borderless, topmost about dialog whose centre panel backdrop switches between two splash
 * images and whose notice text can be swapped for a language resource; OK closes it.
 */
using System.Windows.Forms;
using DictionaryAdv;
using DictionaryAdv.Languages;

namespace ViewerControls
{
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
        }


        public void SetConcrete()
        {
            CenterPanel.BackgroundImage = Properties.Resources.IV_concrete_splash;
        }


        public void SetMetal()
        {
            CenterPanel.BackgroundImage = Properties.Resources.IV_metal_splash;
        }


        public void UpdateGuiLanguage()
        {
            InfoLabel.Text = DictionaryAdv.Languages.GuiResource.AboutText;
        }


        private void OKButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void AdressLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts an external browser process on a fixed address; the designer hides this link
            // label, so this runs only once the label is made visible.
            System.Diagnostics.Process.Start("IExplore.exe", "http://www.viewer-vendor.example");
        }
    }
}
