namespace ViewerControls
{
    partial class DefectSizeThresholdForm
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
            this.DefectSizeInput = new System.Windows.Forms.NumericUpDown();
            this.DefectSizeLabel = new System.Windows.Forms.Label();
            this.MarginPanel.SuspendLayout();
            this.CenterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DefectSizeInput)).BeginInit();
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
            this.CenterPanel.Controls.Add(this.DefectSizeInput);
            this.CenterPanel.Controls.Add(this.DefectSizeLabel);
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
            // DefectSizeInput
            // 
            this.DefectSizeInput.Location = new System.Drawing.Point(210, 49);
            this.DefectSizeInput.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.DefectSizeInput.Name = "DefectSizeInput";
            this.DefectSizeInput.Size = new System.Drawing.Size(98, 22);
            this.DefectSizeInput.TabIndex = 1;
            this.DefectSizeInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // DefectSizeLabel
            // 
            this.DefectSizeLabel.Location = new System.Drawing.Point(43, 43);
            this.DefectSizeLabel.Name = "DefectSizeLabel";
            this.DefectSizeLabel.Size = new System.Drawing.Size(161, 30);
            this.DefectSizeLabel.TabIndex = 0;
            this.DefectSizeLabel.Text = "Threshold for defect size:";
            this.DefectSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DefectSizeThresholdForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(380, 180);
            this.Controls.Add(this.MarginPanel);
            this.Font = new System.Drawing.Font("Century Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DefectSizeThresholdForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.MarginPanel.ResumeLayout(false);
            this.CenterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DefectSizeInput)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel MarginPanel;
        private System.Windows.Forms.Panel CenterPanel;
        private System.Windows.Forms.Label DefectSizeLabel;
        public System.Windows.Forms.NumericUpDown DefectSizeInput;
        private System.Windows.Forms.Button OKButton;
    }
}
