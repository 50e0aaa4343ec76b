/*
 * Shows a label over a marquee progress bar in a fixed-size bordered box. The only public setting
 * is Text, which goes straight to the label.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ViewerControls
{
    /// <summary>
    /// Busy indicator laid over a view while a data set is prepared: its Text above a running
    /// bar that shows no percentage.
    /// </summary>
    public class ProgressBarControl : UserControl
    {
        private IContainer components = null;

        public ProgressBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text shown above the bar.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            // Overriding Text passes the control's own text through to the label, and Browsable
            // lets the designer's property grid edit it.
            get { return TextLabel.Text; }
            set { TextLabel.Text = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TextLabel = new System.Windows.Forms.Label();
            this.Bar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // TextLabel
            // 
            this.TextLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TextLabel.Location = new System.Drawing.Point(0, 0);
            this.TextLabel.Name = "TextLabel";
            this.TextLabel.Size = new System.Drawing.Size(298, 18);
            this.TextLabel.TabIndex = 0;
            this.TextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Bar
            // 
            this.Bar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Bar.Location = new System.Drawing.Point(0, 20);
            this.Bar.MarqueeAnimationSpeed = 30;
            this.Bar.Name = "Bar";
            this.Bar.Size = new System.Drawing.Size(298, 18);
            this.Bar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.Bar.TabIndex = 1;
            // 
            // ProgressBarControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.TextLabel);
            this.Controls.Add(this.Bar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ProgressBarControl";
            this.Size = new System.Drawing.Size(300, 40);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label TextLabel;
        /// <summary>
        /// Marquee style animates without a value, so no progress is ever set.
        /// </summary>
        private System.Windows.Forms.ProgressBar Bar;
        #endregion
    }
}
