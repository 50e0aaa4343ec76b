/*
 * A borderless, topmost dialog with one numeric threshold input; OK only closes it, leaving the
 * value readable.
 */
using System.Windows.Forms;
using DictionaryAdv;
using DictionaryAdv.Languages;

namespace ViewerControls
{
    public partial class DefectSizeThresholdForm : Form
    {
        public DefectSizeThresholdForm()
        {
            InitializeComponent();

            DefectSizeLabel.Text = "Defect size threshold :";
        }


        /// <summary>
        /// The getter truncates the decimal to int; the setter accepts only 0 to 100000, the
        /// input's range, as NumericUpDown throws outside it.
        /// </summary>
        public int DefectSizeThreshold
        {
            get { return (int) DefectSizeInput.Value; }
            set { DefectSizeInput.Value = value; }
        }


        private void OKButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
