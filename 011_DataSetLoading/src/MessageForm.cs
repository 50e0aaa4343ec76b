using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Shows a message with an OK button.
    /// </summary>
    public class MessageForm : Form
    {
        private Label messageLabel = new Label();

        /// <summary>
        /// Builds the dialog: the message and an OK button.
        /// </summary>
        public MessageForm()
        {
            messageLabel.AutoSize = false;
            messageLabel.Height = 60;
            DialogLayout.Fill(this, messageLabel);
        }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string MessageText
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }
    }
}
