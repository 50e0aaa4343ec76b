namespace ViewerControls
{
    partial class LoadControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LogoPanel = new System.Windows.Forms.Panel();
            this.FileLabel = new System.Windows.Forms.Label();
            this.PercentLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LogoPanel
            // 
            this.LogoPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.LogoPanel.BackgroundImage = global::ViewerControls.Properties.Resources.IVconcreteLogo;
            this.LogoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.LogoPanel.Location = new System.Drawing.Point(349, 195);
            this.LogoPanel.Name = "LogoPanel";
            this.LogoPanel.Size = new System.Drawing.Size(300, 300);
            this.LogoPanel.TabIndex = 0;
            // 
            // FileLabel
            // 
            this.FileLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.FileLabel.BackColor = System.Drawing.Color.Transparent;
            this.FileLabel.Font = new System.Drawing.Font("Century Gothic", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            this.FileLabel.ForeColor = System.Drawing.Color.FromArgb(88, 103, 135);
            this.FileLabel.Location = new System.Drawing.Point(249, 523);
            this.FileLabel.Name = "FileLabel";
            this.FileLabel.Size = new System.Drawing.Size(500, 25);
            this.FileLabel.TabIndex = 0;
            this.FileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PercentLabel
            // 
            this.PercentLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.PercentLabel.BackColor = System.Drawing.Color.Transparent;
            this.PercentLabel.Font = new System.Drawing.Font("Century Gothic", 14.67F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            this.PercentLabel.ForeColor = System.Drawing.Color.FromArgb(88, 103, 135);
            this.PercentLabel.Location = new System.Drawing.Point(349, 498);
            this.PercentLabel.Name = "PercentLabel";
            this.PercentLabel.Size = new System.Drawing.Size(300, 25);
            this.PercentLabel.TabIndex = 1;
            this.PercentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LoadControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.FileLabel);
            this.Controls.Add(this.LogoPanel);
            this.Controls.Add(this.PercentLabel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Century Gothic", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            this.Name = "LoadControl";
            this.Size = new System.Drawing.Size(1000, 700);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label FileLabel;
        private System.Windows.Forms.Label PercentLabel;
        private System.Windows.Forms.Panel LogoPanel;
    }
}
