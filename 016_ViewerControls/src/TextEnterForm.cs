/*
 * Asks for a line of text in a borderless, topmost dialog; the caller sets and reads TextBoxText
 * and checks the DialogResult chosen by the OK or Cancel button.
 */
using System;
using System.Windows.Forms;

namespace ViewerControls
{
	public partial class TextEnterForm : Form
	{
		public TextEnterForm()
		{
			InitializeComponent();
		}
		// ----------------------------------------------------------------------
		public string TextBoxText
		{
			get
			{ 
				return EnterTextBox.Text; 
			}
			set 
			{ 
				EnterTextBox.Text = value; 
			}
		}
		// ----------------------------------------------------------------------
		private void OKButton_Click(object sender, EventArgs e)
		{
			// Set before Close so that ShowDialog returns OK; the Cancel handler does the same
			// with Cancel.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
 
		private void CancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		// ----------------------------------------------------------------------
	}
}
