using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Asks for the sound velocity (m/s) before a data set is read; the header's value is offered.
    /// </summary>
    public class EnterVelocityForm : Form
    {
        private NumericUpDown valueBox = new NumericUpDown();

        /// <summary>
        /// Builds the dialog: the value box and an OK button.
        /// </summary>
        public EnterVelocityForm()
        {
            Text = DictionaryAdv.Languages.GuiResource.SoundVelocity;
            valueBox.Maximum = int.MaxValue;
            DialogLayout.Fill(this, valueBox);
        }

        /// <summary>
        /// The sound velocity, m/s.
        /// </summary>
        public int Velocity
        {
            get { return (int)valueBox.Value; }
            set { valueBox.Value = value; }
        }
    }
}
