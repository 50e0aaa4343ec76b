using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Asks how a .cfg data set is read: as a simple 3D volume (raw) or as a SAFT 3D volume.
    /// </summary>
    public class MonolithReadingForm : Form
    {
        private RadioButton rawButton = new RadioButton();
        private RadioButton saftButton = new RadioButton();

        /// <summary>
        /// Builds the dialog: the two choices and an OK button.
        /// </summary>
        public MonolithReadingForm()
        {
            Text = DictionaryAdv.Languages.GuiResource.DeviceDataset;
            rawButton.Text = DictionaryAdv.Languages.GuiResource.Simple3DVolume;
            rawButton.Checked = true;
            saftButton.Text = DictionaryAdv.Languages.GuiResource.Saft3DVolume;
            DialogLayout.Fill(this, rawButton, saftButton);
        }

        /// <summary>
        /// True where the data set is read raw, false for the SAFT reconstruction.
        /// </summary>
        public bool IsRaw
        {
            get { return rawButton.Checked; }
        }
    }
}
