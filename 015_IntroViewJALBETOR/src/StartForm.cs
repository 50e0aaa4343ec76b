/*
 * Shows the start screen. The caller fills it in through the text and colour properties and picks
 * the splash with SetConcrete or SetMetal. Each of these reads or writes a control that
 * InitializeComponent creates, so none of them works before the constructor has run. All the form
 * decides itself is that OK closes it; any retry is left to RetryEvent's subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IntroView_JALBETOR
{
    /// <summary>
    /// The start screen: the program's splash with the licence, its state and notes below it. OK
    /// closes it; Retry, where shown, raises RetryEvent and leaves it open.
    /// </summary>
    public class StartForm : Form
    {
        public StartForm()
        {
            // Builds the controls first, since every other member of the form uses them.
            InitializeComponent();
        }

        /// <summary>
        /// Raised when Retry is clicked.
        /// </summary>
        public event Action RetryEvent;

        /// <summary>
        /// The designer already loads the concrete splash, so this call matters mostly after
        /// SetMetal.
        /// </summary>
        public void SetConcrete()
        {
            SplashPanel.BackgroundImage = Properties.Resources.IV_concrete_splash;
        }

        public void SetMetal()
        {
            SplashPanel.BackgroundImage = Properties.Resources.IV_metal_splash;
        }

        /// <summary>
        /// The licence's description (its number).
        /// </summary>
        public string LicenseText
        {
            get { return LicenseLabel.Text; }
            set { LicenseLabel.Text = value; }
        }

        /// <summary>
        /// The licence's state.
        /// </summary>
        public string StatusText
        {
            get { return StatusLabel.Text; }
            set { StatusLabel.Text = value; }
        }

        /// <summary>
        /// A note, shown in InfoColor.
        /// </summary>
        public string InfoText
        {
            get { return InfoLabel.Text; }
            set { InfoLabel.Text = value; }
        }

        /// <summary>
        /// Foreground colour of the note label; changing it recolours a note that is already shown.
        /// </summary>
        public Color InfoColor
        {
            get { return InfoLabel.ForeColor; }
            set { InfoLabel.ForeColor = value; }
        }

        /// <summary>
        /// The note that the program runs as a demo.
        /// </summary>
        public string DemoText
        {
            get { return DemoLabel.Text; }
            set { DemoLabel.Text = value; }
        }

        /// <summary>
        /// The designer does not hide Retry, so it shows unless this is set to false.
        /// </summary>
        public bool RetryVisible
        {
            get { return RetryButton.Visible; }
            set { RetryButton.Visible = value; }
        }

        /// <summary>
        /// OK is also the AcceptButton, so Enter closes the form as well.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With no subscriber, a Retry click does nothing and the form stays open.
        /// </summary>
        private void RetryButton_Click(object sender, EventArgs e)
        {
            if (RetryEvent != null)
            {
                RetryEvent();
            }
        }

        #region Windows standard generated stuff

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the labels under the 500 by 300 splash at fixed pixel positions, with the buttons
        /// at the bottom right. Layout is suspended until all the controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.SplashPanel = new System.Windows.Forms.Panel();
            this.LicenseLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.DemoLabel = new System.Windows.Forms.Label();
            this.RetryButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SplashPanel
            // 
            this.SplashPanel.BackgroundImage = global::IntroView_JALBETOR.Properties.Resources.IV_concrete_splash;
            this.SplashPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SplashPanel.Location = new System.Drawing.Point(10, 10);
            this.SplashPanel.Name = "SplashPanel";
            this.SplashPanel.Size = new System.Drawing.Size(500, 300);
            this.SplashPanel.TabIndex = 0;
            // 
            // LicenseLabel
            // 
            this.LicenseLabel.Location = new System.Drawing.Point(10, 320);
            this.LicenseLabel.Name = "LicenseLabel";
            this.LicenseLabel.Size = new System.Drawing.Size(500, 20);
            this.LicenseLabel.TabIndex = 1;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.StatusLabel.Location = new System.Drawing.Point(10, 345);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(500, 40);
            this.StatusLabel.TabIndex = 2;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(10, 390);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(500, 40);
            this.InfoLabel.TabIndex = 3;
            // 
            // DemoLabel
            // 
            this.DemoLabel.Location = new System.Drawing.Point(10, 435);
            this.DemoLabel.Name = "DemoLabel";
            this.DemoLabel.Size = new System.Drawing.Size(500, 20);
            this.DemoLabel.TabIndex = 4;
            // 
            // RetryButton
            // 
            this.RetryButton.Location = new System.Drawing.Point(304, 465);
            this.RetryButton.Name = "RetryButton";
            this.RetryButton.Size = new System.Drawing.Size(100, 25);
            this.RetryButton.TabIndex = 5;
            this.RetryButton.Text = "Retry";
            this.RetryButton.UseVisualStyleBackColor = true;
            this.RetryButton.Click += new System.EventHandler(this.RetryButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(410, 465);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 25);
            this.OKButton.TabIndex = 6;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // StartForm
            // 
            this.AcceptButton = this.OKButton;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(520, 500);
            this.Controls.Add(this.SplashPanel);
            this.Controls.Add(this.LicenseLabel);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.DemoLabel);
            this.Controls.Add(this.RetryButton);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartForm";
            this.ShowInTaskbar = true;
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel SplashPanel;
        private System.Windows.Forms.Label LicenseLabel;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Label DemoLabel;
        private System.Windows.Forms.Button RetryButton;
        private System.Windows.Forms.Button OKButton;

        #endregion
    }
}
