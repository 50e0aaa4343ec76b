namespace ViewerControls
{
    partial class GainControl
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
            this.GainSliderArea = new System.Windows.Forms.Panel();
            this.GainTitelPanel = new System.Windows.Forms.Panel();

            this.GainTitelText = new System.Windows.Forms.Label();
            this.GainTitelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // GainSliderArea
            // 
            this.GainSliderArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GainSliderArea.Location = new System.Drawing.Point(0, 18);
            this.GainSliderArea.Name = "GainSliderArea";
            this.GainSliderArea.Size = new System.Drawing.Size(60, 582);
            this.GainSliderArea.TabIndex = 1;
            this.GainSliderArea.Paint += new System.Windows.Forms.PaintEventHandler(this.GainSliderArea_Paint);
            this.GainSliderArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GainSliderArea_MouseDown);
            this.GainSliderArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GainSliderArea_MouseMove);
            this.GainSliderArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GainSliderArea_MouseUp);
            // 
            // GainTitelPanel
            // 
            this.GainTitelPanel.Controls.Add(this.GainTitelText);
            this.GainTitelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.GainTitelPanel.Location = new System.Drawing.Point(0, 0);
            this.GainTitelPanel.Name = "GainTitelPanel";
            this.GainTitelPanel.Size = new System.Drawing.Size(60, 18);
            this.GainTitelPanel.TabIndex = 0;

            // 
            // GainTitelText
            // 
            this.GainTitelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GainTitelText.Location = new System.Drawing.Point(0, 0);
            this.GainTitelText.Name = "GainTitelText";
            this.GainTitelText.Size = new System.Drawing.Size(60, 18);
            this.GainTitelText.TabIndex = 0;
            this.GainTitelText.Text = "dB";
            this.GainTitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.GainSliderArea);
            this.Controls.Add(this.GainTitelPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "GainControl";
            this.Size = new System.Drawing.Size(60, 600);

            this.SizeChanged += new System.EventHandler(this.ThresholdOpacityGainControl_SizeChanged);
            this.GainTitelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel GainTitelPanel;
        private System.Windows.Forms.Panel GainSliderArea;
        private System.Windows.Forms.Label GainTitelText;
    }
}
