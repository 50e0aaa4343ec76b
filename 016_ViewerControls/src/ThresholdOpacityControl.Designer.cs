using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ViewerControls
{
    public partial class ThresholdOpacityControl
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ThOpSliderArea = new System.Windows.Forms.Panel();
            this.ThOpTitelPanel = new System.Windows.Forms.Panel();
            this.PSTitelText = new System.Windows.Forms.Label();
            this.OpTitelText = new System.Windows.Forms.Label();
            this.ThTitelText = new System.Windows.Forms.Label();
            this.ThOpTitelPanel.SuspendLayout();
            this.SuspendLayout();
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
            // ThresholdOpacityGainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ThOpSliderArea);
            this.Controls.Add(this.ThOpTitelPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ThresholdOpacityGainControl";
            this.Size = new System.Drawing.Size(120, 600);
            this.SizeChanged += new System.EventHandler(this.ThresholdOpacityGainControl_SizeChanged);
            this.ThOpTitelPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Panel ThOpSliderArea;
        private Panel ThOpTitelPanel;
        private Label ThTitelText;
        private Label PSTitelText;
        private Label OpTitelText;
    }
}
