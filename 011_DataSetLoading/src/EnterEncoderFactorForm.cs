using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Asks for the encoder factor that scales the scan step.
    /// </summary>
    public class EnterEncoderFactorForm : Form
    {
        private NumericUpDown valueBox = new NumericUpDown();

        /// <summary>
        /// Builds the dialog: the value box and an OK button.
        /// </summary>
        public EnterEncoderFactorForm()
        {
            Text = DictionaryAdv.Languages.GuiResource.EncoderFactor;
            valueBox.DecimalPlaces = 3;
            valueBox.Increment = 0.1m;
            valueBox.Maximum = 1000;
            DialogLayout.Fill(this, valueBox);
        }

        /// <summary>
        /// The encoder factor.
        /// </summary>
        public float EncoderFactor
        {
            get { return (float)valueBox.Value; }
            set { valueBox.Value = (decimal)value; }
        }
    }
}
