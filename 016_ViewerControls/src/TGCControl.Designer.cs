namespace ViewerControls
{
    partial class TGCControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.TitelPanel = new System.Windows.Forms.Panel();
            
            this.TitelText = new System.Windows.Forms.Label();
            this.SliderArea = new System.Windows.Forms.Panel();
            this.TitelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TitelPanel
            // 
            this.TitelPanel.Controls.Add(this.TitelText);
            this.TitelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitelPanel.Location = new System.Drawing.Point(0, 0);
            this.TitelPanel.Name = "TitelPanel";
            this.TitelPanel.Size = new System.Drawing.Size(60, 18);
            this.TitelPanel.TabIndex = 0;
            // 
            // TitelText
            // 
            this.TitelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitelText.Location = new System.Drawing.Point(0, 0);
            this.TitelText.Name = "TitelText";
            this.TitelText.Size = new System.Drawing.Size(60, 18);
            this.TitelText.TabIndex = 0;
            this.TitelText.Text = "dB / m";
            this.TitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SliderArea
            // 
            this.SliderArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SliderArea.Location = new System.Drawing.Point(0, 18);
            this.SliderArea.Name = "SliderArea";
            this.SliderArea.Size = new System.Drawing.Size(60, 582);
            this.SliderArea.TabIndex = 1;
            this.SliderArea.Paint += new System.Windows.Forms.PaintEventHandler(this.SliderArea_Paint);
            this.SliderArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SliderArea_MouseDown);
            this.SliderArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SliderArea_MouseMove);
            this.SliderArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SliderArea_MouseUp);
            // 
            // TGCControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.SliderArea);
            this.Controls.Add(this.TitelPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "TGCControl";
            this.Size = new System.Drawing.Size(60, 600);

            this.SizeChanged += new System.EventHandler(this.TGCControl_SizeChanged);
            this.TitelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel TitelPanel;
        private System.Windows.Forms.Panel SliderArea;
        private System.Windows.Forms.Label TitelText;
    }
}
