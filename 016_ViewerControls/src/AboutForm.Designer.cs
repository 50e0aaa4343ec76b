namespace ViewerControls
{
    partial class AboutForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.MarginPanel = new System.Windows.Forms.Panel();
            this.CenterPanel = new System.Windows.Forms.Panel();
            this.OKButton = new System.Windows.Forms.Button();
            this.InfoPanel = new System.Windows.Forms.Panel();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.AdressLabel = new System.Windows.Forms.LinkLabel();
            this.MarginPanel.SuspendLayout();
            this.CenterPanel.SuspendLayout();
            this.InfoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MarginPanel
            // 
            this.MarginPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MarginPanel.Controls.Add(this.CenterPanel);
            this.MarginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MarginPanel.Location = new System.Drawing.Point(0, 0);
            this.MarginPanel.Name = "MarginPanel";
            this.MarginPanel.Size = new System.Drawing.Size(399, 531);
            this.MarginPanel.TabIndex = 0;
            // 
            // CenterPanel
            // 
            this.CenterPanel.BackgroundImage = global::ViewerControls.Properties.Resources.IV_concrete_splash;
            this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CenterPanel.Controls.Add(this.OKButton);
            this.CenterPanel.Controls.Add(this.InfoPanel);
            this.CenterPanel.Controls.Add(this.AdressLabel);
            this.CenterPanel.Location = new System.Drawing.Point(10, 10);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(377, 509);
            this.CenterPanel.TabIndex = 0;
            // 
            // OKButton
            // 
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            this.OKButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.ForeColor = System.Drawing.Color.White;
            this.OKButton.Location = new System.Drawing.Point(3, 479);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 25);
            this.OKButton.TabIndex = 3;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // InfoPanel
            // 
            this.InfoPanel.BackColor = System.Drawing.Color.Transparent;
            this.InfoPanel.Controls.Add(this.InfoLabel);
            this.InfoPanel.Location = new System.Drawing.Point(109, 374);
            this.InfoPanel.Name = "InfoPanel";
            this.InfoPanel.Size = new System.Drawing.Size(267, 134);
            this.InfoPanel.TabIndex = 2;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InfoLabel.Font = new System.Drawing.Font("Century Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.InfoLabel.ForeColor = System.Drawing.Color.White;
            this.InfoLabel.Location = new System.Drawing.Point(0, 0);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(267, 134);
            this.InfoLabel.TabIndex = 0;
            this.InfoLabel.Text = "This product is protected by national and international copyright laws.\r\nUnauthorized copying, distribution or use is prohibited.\r\nAll rights  reserved by Example Vendor GmbH.\r\n";
            this.InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AdressLabel
            // 
            this.AdressLabel.AutoSize = true;
            this.AdressLabel.Font = new System.Drawing.Font("Century Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.AdressLabel.LinkColor = System.Drawing.Color.Gray;
            this.AdressLabel.Location = new System.Drawing.Point(180, 25);
            this.AdressLabel.Name = "AdressLabel";
            this.AdressLabel.Size = new System.Drawing.Size(187, 16);
            this.AdressLabel.TabIndex = 1;
            this.AdressLabel.TabStop = true;
            this.AdressLabel.Text = "www.viewer-vendor.example";
            this.AdressLabel.Visible = false;
            this.AdressLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AdressLabel_LinkClicked);
            // 
            // AboutForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(399, 531);
            this.Controls.Add(this.MarginPanel);
            this.Font = new System.Drawing.Font("Century Gothic", 13.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.MarginPanel.ResumeLayout(false);
            this.CenterPanel.ResumeLayout(false);
            this.CenterPanel.PerformLayout();
            this.InfoPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel MarginPanel;
        private System.Windows.Forms.Panel CenterPanel;
        private System.Windows.Forms.LinkLabel AdressLabel;
        private System.Windows.Forms.Panel InfoPanel;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Button OKButton;
    }
}
