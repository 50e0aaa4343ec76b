namespace ScreenShot
{
    partial class ScreenShotForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LogoBox = new System.Windows.Forms.PictureBox();
            this.PictureView = new System.Windows.Forms.PictureBox();
            this.ReportGroup = new System.Windows.Forms.GroupBox();
            this.IncludeTableCheck = new System.Windows.Forms.CheckBox();
            this.ConclusionLabel = new System.Windows.Forms.Label();
            this.ConclusionText = new System.Windows.Forms.TextBox();
            this.SaveButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LogoBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureView)).BeginInit();
            this.ReportGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // LogoBox
            // 
            this.LogoBox.Location = new System.Drawing.Point(10, 10);
            this.LogoBox.Name = "LogoBox";
            this.LogoBox.Size = new System.Drawing.Size(200, 50);
            this.LogoBox.TabIndex = 0;
            this.LogoBox.TabStop = false;
            // 
            // PictureView
            // 
            this.PictureView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PictureView.Location = new System.Drawing.Point(10, 70);
            this.PictureView.Name = "PictureView";
            this.PictureView.Size = new System.Drawing.Size(560, 420);
            this.PictureView.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PictureView.TabIndex = 1;
            this.PictureView.TabStop = false;
            // 
            // ReportGroup
            // 
            this.ReportGroup.Controls.Add(this.IncludeTableCheck);
            this.ReportGroup.Controls.Add(this.ConclusionLabel);
            this.ReportGroup.Controls.Add(this.ConclusionText);
            this.ReportGroup.Location = new System.Drawing.Point(580, 70);
            this.ReportGroup.Name = "ReportGroup";
            this.ReportGroup.Size = new System.Drawing.Size(200, 420);
            this.ReportGroup.TabIndex = 2;
            this.ReportGroup.TabStop = false;
            // 
            // IncludeTableCheck
            // 
            this.IncludeTableCheck.Checked = true;
            this.IncludeTableCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.IncludeTableCheck.Location = new System.Drawing.Point(10, 25);
            this.IncludeTableCheck.Name = "IncludeTableCheck";
            this.IncludeTableCheck.Size = new System.Drawing.Size(180, 24);
            this.IncludeTableCheck.TabIndex = 0;
            this.IncludeTableCheck.UseVisualStyleBackColor = true;
            // 
            // ConclusionLabel
            // 
            this.ConclusionLabel.Location = new System.Drawing.Point(10, 55);
            this.ConclusionLabel.Name = "ConclusionLabel";
            this.ConclusionLabel.Size = new System.Drawing.Size(180, 20);
            this.ConclusionLabel.TabIndex = 1;
            // 
            // ConclusionText
            // 
            this.ConclusionText.Location = new System.Drawing.Point(10, 78);
            this.ConclusionText.Multiline = true;
            this.ConclusionText.Name = "ConclusionText";
            this.ConclusionText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ConclusionText.Size = new System.Drawing.Size(180, 330);
            this.ConclusionText.TabIndex = 2;
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(580, 500);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(95, 25);
            this.SaveButton.TabIndex = 3;
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(685, 500);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(95, 25);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ScreenShotForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(790, 535);
            this.Controls.Add(this.LogoBox);
            this.Controls.Add(this.PictureView);
            this.Controls.Add(this.ReportGroup);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScreenShotForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.LogoBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureView)).EndInit();
            this.ReportGroup.ResumeLayout(false);
            this.ReportGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox LogoBox;
        private System.Windows.Forms.PictureBox PictureView;
        private System.Windows.Forms.GroupBox ReportGroup;
        private System.Windows.Forms.CheckBox IncludeTableCheck;
        private System.Windows.Forms.Label ConclusionLabel;
        private System.Windows.Forms.TextBox ConclusionText;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
