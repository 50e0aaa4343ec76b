/*
 * Warns that the licence's support ends soon. The caller passes the end date to SetMessage and
 * then shows the dialog, which OK or Enter closes.
 */
using System;
using System.Windows.Forms;

namespace IntroView_JALBETOR
{
    /// <summary>
    /// The warning, at the start, that the licence's support ends soon.
    /// </summary>
    public class SupportForm : Form
    {
        public SupportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Names the day the support ends.
        /// </summary>
        public void SetMessage(DateTime endOfSupport)
        {
            // Puts the date between two localized halves of the message. Date drops the time of
            // day, and ToShortDateString writes the day in the current culture's short format.
            MessageLabel.Text = DictionaryAdv.Languages.GuiResource.MessageSupportExpiresPart1
                + endOfSupport.Date.ToShortDateString()
                + DictionaryAdv.Languages.GuiResource.MessageSupportExpiresPart2;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows standard generated stuff

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed-size dialog with the message above the OK button, centred on the screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.MessageLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(10, 10);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(360, 80);
            this.MessageLabel.TabIndex = 0;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(270, 100);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 25);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // SupportForm
            // 
            this.AcceptButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(380, 135);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.Button OKButton;

        #endregion
    }
}
