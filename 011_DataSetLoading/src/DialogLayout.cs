using System;
using System.Windows.Forms;

namespace DataSetLoading
{
    /// <summary>
    /// Lays out the loading dialogs: their controls one under another and an OK button below.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Puts the controls and an OK button on the form and makes it a fixed dialog.
        /// </summary>
        public static void Fill(Form form, params Control[] controls)
        {
            int y = 12;
            foreach (Control control in controls)
            {
                control.SetBounds(12, y, 260, control.Height);
                form.Controls.Add(control);
                y += control.Height + 8;
            }
            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(197, y, 75, 25);
            form.Controls.Add(okButton);
            form.AcceptButton = okButton;
            form.ClientSize = new System.Drawing.Size(284, y + 37);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
        }
    }
}
