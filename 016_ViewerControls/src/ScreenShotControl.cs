/*
 * Wraps a single flat button that raises ScreenShotMaking on each click while events are active.
 * DeactivateEvents and ActivateEvents only toggle a flag, so the button stays clickable and looks
 * the same while its clicks are ignored. UpdateGuiLanguage replaces the initial English tooltip
 * with the localized text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Dictionary;

namespace ViewerControls
{
    public class ScreenShotControl : UserControl
    {
        public event Action ScreenShotMaking;

        private IContainer components = null;
        private bool isFreezed = false;

        ToolTip toolTip = new ToolTip();

        public ScreenShotControl()
        {
            InitializeComponent();
            toolTip.SetToolTip(Button, "Screenshot");
        }

        public void ActivateEvents()
        {
            isFreezed = false;
        }

        public void DeactivateEvents()
        {
            isFreezed = true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Nothing happens while frozen or when no handler is attached.
            if (!isFreezed && ScreenShotMaking != null) ScreenShotMaking();
        }

        public void UpdateGuiLanguage()
        {
            // Clearing first leaves the button with just the one localized tooltip.
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, Dictionary.Languages.Application.GuiResource.Report);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Button
            // 
            this.Button.Dock = System.Windows.Forms.DockStyle.Left;
            this.Button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Button.Image = global::ViewerControls.Properties.Resources.ScreenShot;
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // ScreenShotControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ScreenShotControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button Button;

        #endregion
    }
}
