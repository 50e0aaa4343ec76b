namespace ViewerControls
{
    partial class BCDScanControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.BScanButton = new System.Windows.Forms.Button();
            this.CScanButton = new System.Windows.Forms.Button();
            this.DScanButton = new System.Windows.Forms.Button();
            this.BCDButton = new System.Windows.Forms.Button();
            this.VolumeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BScanButton
            // 
            this.BScanButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.BScanButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.BScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BScanButton.Image = global::ViewerControls.Properties.Resources.BScan;
            this.BScanButton.Location = new System.Drawing.Point(44, 0);
            this.BScanButton.Name = "BScanButton";
            this.BScanButton.Size = new System.Drawing.Size(44, 63);
            this.BScanButton.TabIndex = 1;
            this.BScanButton.UseVisualStyleBackColor = true;
            this.BScanButton.Click += new System.EventHandler(this.BScanButton_Click);
            // 
            // CScanButton
            // 
            this.CScanButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.CScanButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.CScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CScanButton.Image = global::ViewerControls.Properties.Resources.CScan;
            this.CScanButton.Location = new System.Drawing.Point(88, 0);
            this.CScanButton.Name = "CScanButton";
            this.CScanButton.Size = new System.Drawing.Size(44, 63);
            this.CScanButton.TabIndex = 2;
            this.CScanButton.UseVisualStyleBackColor = true;
            this.CScanButton.Click += new System.EventHandler(this.CScanButton_Click);
            // 
            // DScanButton
            // 
            this.DScanButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.DScanButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.DScanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DScanButton.Image = global::ViewerControls.Properties.Resources.DScan;
            this.DScanButton.Location = new System.Drawing.Point(132, 0);
            this.DScanButton.Name = "DScanButton";
            this.DScanButton.Size = new System.Drawing.Size(44, 63);
            this.DScanButton.TabIndex = 3;
            this.DScanButton.UseVisualStyleBackColor = true;
            this.DScanButton.Click += new System.EventHandler(this.DScanButton_Click);
            // 
            // BCDButton
            // 
            this.BCDButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.BCDButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.BCDButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BCDButton.Image = global::ViewerControls.Properties.Resources.BCD;
            this.BCDButton.Location = new System.Drawing.Point(176, 0);
            this.BCDButton.Name = "BCDButton";
            this.BCDButton.Size = new System.Drawing.Size(44, 63);
            this.BCDButton.TabIndex = 4;
            this.BCDButton.UseVisualStyleBackColor = true;
            this.BCDButton.Click += new System.EventHandler(this.BCDButton_Click);
            // 
            // VolumeButton
            // 
            this.VolumeButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.VolumeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.VolumeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.VolumeButton.Image = global::ViewerControls.Properties.Resources.Volume;
            this.VolumeButton.Location = new System.Drawing.Point(0, 0);
            this.VolumeButton.Name = "VolumeButton";
            this.VolumeButton.Size = new System.Drawing.Size(44, 63);
            this.VolumeButton.TabIndex = 0;
            this.VolumeButton.UseVisualStyleBackColor = true;
            this.VolumeButton.Click += new System.EventHandler(this.VolumeButton_Click);
            // 
            // BCDScanControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.BCDButton);
            this.Controls.Add(this.DScanButton);
            this.Controls.Add(this.CScanButton);
            this.Controls.Add(this.BScanButton);
            this.Controls.Add(this.VolumeButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "BCDScanControl";
            this.Size = new System.Drawing.Size(220, 63);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button VolumeButton;
        private System.Windows.Forms.Button BScanButton;
        private System.Windows.Forms.Button CScanButton;
        private System.Windows.Forms.Button DScanButton;
        private System.Windows.Forms.Button BCDButton;
    }
}
