using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ViewerControls
{
    /// <summary>
    /// Toggle button for the origin arrows in the volume window; each click while not deactivated
    /// flips the checked state and reports the new value.
    /// </summary>
    public class OriginSystemControl : UserControl
    {
        public event Action<bool> OriginSystemEnabling;

        private IContainer components = null;
        private bool isFreezed = false;

        protected bool ButtonChecked = false;

        ToolTip toolTip = new ToolTip();

        public OriginSystemControl()
        {
            InitializeComponent();
            toolTip.SetToolTip(Button, "Origin System");
        }

        public void ActivateEvents()
        {
            isFreezed = false;
        }

        /// <summary>
        /// While deactivated, clicks neither flip the state nor raise the event.
        /// </summary>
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

        protected void SetButtonBackground()
        {
            Button.BackColor = (Enabled && ButtonChecked) ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();

            base.OnEnabledChanged(e);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                // Flip before raising, so the event argument is the state after the click.
                ButtonChecked = !ButtonChecked;

                SetButtonBackground();

                if (OriginSystemEnabling != null) OriginSystemEnabling(ButtonChecked);
            }
        }

        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, "Origin System");
        }

        /// <summary>
        /// Reset clears the highlight and InitState sets it (the volume view draws its origin
        /// arrows from the start), neither raising OriginSystemEnabling.
        /// </summary>
        public void Reset()
        {
            ButtonChecked = false;

            SetButtonBackground();
        }

        public void InitState()
        {
            ButtonChecked = true;

            SetButtonBackground();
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
            this.Button.Image = global::ViewerControls.Properties.Resources.Origin;
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // OriginSystemControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "OriginSystemControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button Button;

        #endregion
    }
}
