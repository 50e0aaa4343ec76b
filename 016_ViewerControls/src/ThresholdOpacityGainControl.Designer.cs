namespace ViewerControls
{
    partial class ThresholdOpacityGainControl
    {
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ThOpGainSplitter = new System.Windows.Forms.SplitContainer();
            this.ThOpSliderArea = new System.Windows.Forms.Panel();
            this.ThOpTitelPanel = new System.Windows.Forms.Panel();
            this.PSTitelText = new System.Windows.Forms.Label();
            this.OpTitelText = new System.Windows.Forms.Label();
            this.ThTitelText = new System.Windows.Forms.Label();
            this.GainSliderArea = new System.Windows.Forms.Panel();
            this.GainTitelPanel = new System.Windows.Forms.Panel();
            this.GainTitelText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ThOpGainSplitter)).BeginInit();
            this.ThOpGainSplitter.Panel1.SuspendLayout();
            this.ThOpGainSplitter.Panel2.SuspendLayout();
            this.ThOpGainSplitter.SuspendLayout();
            this.ThOpTitelPanel.SuspendLayout();
            this.GainTitelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ThOpGainSplitter
            // 
            this.ThOpGainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ThOpGainSplitter.IsSplitterFixed = true;
            this.ThOpGainSplitter.Location = new System.Drawing.Point(0, 0);
            this.ThOpGainSplitter.Name = "ThOpGainSplitter";
            // 
            // ThOpGainSplitter.Panel1
            // 
            this.ThOpGainSplitter.Panel1.Controls.Add(this.ThOpSliderArea);
            this.ThOpGainSplitter.Panel1.Controls.Add(this.ThOpTitelPanel);
            this.ThOpGainSplitter.Panel1MinSize = 30;
            // 
            // ThOpGainSplitter.Panel2
            // 
            this.ThOpGainSplitter.Panel2.Controls.Add(this.GainSliderArea);
            this.ThOpGainSplitter.Panel2.Controls.Add(this.GainTitelPanel);
            this.ThOpGainSplitter.Panel2MinSize = 30;
            this.ThOpGainSplitter.Size = new System.Drawing.Size(180, 600);
            this.ThOpGainSplitter.SplitterDistance = 130;
            this.ThOpGainSplitter.SplitterWidth = 1;
            this.ThOpGainSplitter.TabIndex = 0;
            this.ThOpGainSplitter.TabStop = false;
            // 
            // ThOpSliderArea
            // 
            this.ThOpSliderArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ThOpSliderArea.Location = new System.Drawing.Point(0, 18);
            this.ThOpSliderArea.Name = "ThOpSliderArea";
            this.ThOpSliderArea.Size = new System.Drawing.Size(130, 582);
            this.ThOpSliderArea.TabIndex = 1;
            this.ThOpSliderArea.Paint += new System.Windows.Forms.PaintEventHandler(this.ThOpSliderArea_Paint);
            this.ThOpSliderArea.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ThOpSliderArea_MouseDoubleClick);
            this.ThOpSliderArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ThOpSliderArea_MouseDown);
            this.ThOpSliderArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ThOpSliderArea_MouseMove);
            this.ThOpSliderArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ThOpSliderArea_MouseUp);
            // 
            // ThOpTitelPanel
            // 
            this.ThOpTitelPanel.Controls.Add(this.PSTitelText);
            this.ThOpTitelPanel.Controls.Add(this.OpTitelText);
            this.ThOpTitelPanel.Controls.Add(this.ThTitelText);
            this.ThOpTitelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ThOpTitelPanel.Location = new System.Drawing.Point(0, 0);
            this.ThOpTitelPanel.Name = "ThOpTitelPanel";
            this.ThOpTitelPanel.Size = new System.Drawing.Size(130, 18);
            this.ThOpTitelPanel.TabIndex = 0;
            // 
            // PSTitelText
            // 
            this.PSTitelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PSTitelText.Location = new System.Drawing.Point(70, 0);
            this.PSTitelText.Name = "PSTitelText";
            this.PSTitelText.Size = new System.Drawing.Size(20, 18);
            this.PSTitelText.TabIndex = 2;
            this.PSTitelText.Text = "%";
            this.PSTitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OpTitelText
            // 
            this.OpTitelText.Dock = System.Windows.Forms.DockStyle.Right;
            this.OpTitelText.Location = new System.Drawing.Point(90, 0);
            this.OpTitelText.Name = "OpTitelText";
            this.OpTitelText.Size = new System.Drawing.Size(40, 18);
            this.OpTitelText.TabIndex = 1;
            this.OpTitelText.Text = "Op";
            this.OpTitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ThTitelText
            // 
            this.ThTitelText.Dock = System.Windows.Forms.DockStyle.Left;
            this.ThTitelText.Location = new System.Drawing.Point(0, 0);
            this.ThTitelText.Name = "ThTitelText";
            this.ThTitelText.Size = new System.Drawing.Size(70, 18);
            this.ThTitelText.TabIndex = 0;
            this.ThTitelText.Text = "Th";
            this.ThTitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GainSliderArea
            // 
            this.GainSliderArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GainSliderArea.Location = new System.Drawing.Point(0, 18);
            this.GainSliderArea.Name = "GainSliderArea";
            this.GainSliderArea.Size = new System.Drawing.Size(49, 582);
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
            this.GainTitelPanel.Size = new System.Drawing.Size(49, 18);
            this.GainTitelPanel.TabIndex = 0;
            // 
            // GainTitelText
            // 
            this.GainTitelText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GainTitelText.Location = new System.Drawing.Point(0, 0);
            this.GainTitelText.Name = "GainTitelText";
            this.GainTitelText.Size = new System.Drawing.Size(49, 18);
            this.GainTitelText.TabIndex = 0;
            this.GainTitelText.Text = "dB";
            this.GainTitelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ThresholdOpacityGainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ThOpGainSplitter);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ThresholdOpacityGainControl";
            this.Size = new System.Drawing.Size(180, 600);
            this.SizeChanged += new System.EventHandler(this.ThresholdOpacityGainControl_SizeChanged);
            this.ThOpGainSplitter.Panel1.ResumeLayout(false);
            this.ThOpGainSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ThOpGainSplitter)).EndInit();
            this.ThOpGainSplitter.ResumeLayout(false);
            this.ThOpTitelPanel.ResumeLayout(false);
            this.GainTitelPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer ThOpGainSplitter;
        private System.Windows.Forms.Panel ThOpSliderArea;
        private System.Windows.Forms.Panel ThOpTitelPanel;
        private System.Windows.Forms.Panel GainSliderArea;
        private System.Windows.Forms.Panel GainTitelPanel;
        private System.Windows.Forms.Label ThTitelText;
        private System.Windows.Forms.Label PSTitelText;
        private System.Windows.Forms.Label OpTitelText;
        private System.Windows.Forms.Label GainTitelText;
    }
}
