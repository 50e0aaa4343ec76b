/*
 * Borderless, top-most dialog that shows an error message next to an error image and closes when
 * OK is clicked. It centers on its parent and stays out of the taskbar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewerControls
{
    public class ErrorForm : Form
    {
        public ErrorForm(String errorMessage)
        {
            InitializeComponent();
            // Runs after InitializeComponent because the label is only created there. The label
            // centers the text in a fixed 200 by 100 area.
            ErrorMessageLabel.Text = errorMessage;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Close alone ends the dialog; no DialogResult is set.
            Close();
        }

        #region Windows standard generated stuff
        
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.MarginPanel = new System.Windows.Forms.Panel();
            this.CenterPanel = new System.Windows.Forms.Panel();
            this.OKButton = new System.Windows.Forms.Button();
            this.ErrorPicture = new System.Windows.Forms.PictureBox();
            this.ErrorMessageLabel = new System.Windows.Forms.Label();
            this.MarginPanel.SuspendLayout();
            this.CenterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // MarginPanel
            // 
            this.MarginPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MarginPanel.Controls.Add(this.CenterPanel);
            this.MarginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MarginPanel.Location = new System.Drawing.Point(0, 0);
            this.MarginPanel.Name = "MarginPanel";
            this.MarginPanel.Size = new System.Drawing.Size(380, 180);
            this.MarginPanel.TabIndex = 0;
            // 
            // CenterPanel
            // 
            this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CenterPanel.Controls.Add(this.OKButton);
            this.CenterPanel.Controls.Add(this.ErrorPicture);
            this.CenterPanel.Controls.Add(this.ErrorMessageLabel);
            this.CenterPanel.Location = new System.Drawing.Point(10, 10);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(360, 160);
            this.CenterPanel.TabIndex = 0;
            // 
            // OKButton
            // 
            this.OKButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Location = new System.Drawing.Point(250, 125);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 25);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // ErrorPicture
            // 
            this.ErrorPicture.Image = global::ViewerControls.Properties.Resources.error;
            this.ErrorPicture.Location = new System.Drawing.Point(250, 10);
            this.ErrorPicture.Name = "ErrorPicture";
            this.ErrorPicture.Size = new System.Drawing.Size(100, 100);
            this.ErrorPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ErrorPicture.TabIndex = 1;
            this.ErrorPicture.TabStop = false;
            // 
            // ErrorMessageLabel
            // 
            this.ErrorMessageLabel.Font = new System.Drawing.Font("Century Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ErrorMessageLabel.Location = new System.Drawing.Point(30, 30);
            this.ErrorMessageLabel.Name = "ErrorMessageLabel";
            this.ErrorMessageLabel.Size = new System.Drawing.Size(200, 100);
            this.ErrorMessageLabel.TabIndex = 0;
            this.ErrorMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ErrorForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(380, 180);
            this.Controls.Add(this.MarginPanel);
            this.Font = new System.Drawing.Font("Century Gothic", 13.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ErrorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.MarginPanel.ResumeLayout(false);
            this.CenterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorPicture)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel MarginPanel;
        private System.Windows.Forms.Panel CenterPanel;
        private System.Windows.Forms.Label ErrorMessageLabel;
        private System.Windows.Forms.PictureBox ErrorPicture;
        private System.Windows.Forms.Button OKButton;
    }
}
