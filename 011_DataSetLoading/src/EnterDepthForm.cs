using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Asks for the depth to read; the depth the header gives is offered.
    /// </summary>
    public class EnterDepthForm : Form
    {
        private NumericUpDown valueBox = new NumericUpDown();

        /// <summary>
        /// Builds the dialog: the value box and an OK button.
        /// </summary>
        public EnterDepthForm()
        {
            Text = DictionaryAdv.Languages.GuiResource.DepthCalculation;
            valueBox.Maximum = int.MaxValue;
            DialogLayout.Fill(this, valueBox);
        }

        /// <summary>
        /// The depth to read.
        /// </summary>
        public int Depth
        {
            get { return (int)valueBox.Value; }
            set { valueBox.Value = value; }
        }
    }
}
