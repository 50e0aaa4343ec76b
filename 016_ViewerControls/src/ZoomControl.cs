/*
 * Holds two zoom-mode buttons, fit-to-screen and keep-proportions, that act as a radio pair.
 * Clicking the unchecked button checks it, unchecks the other, recolours both and raises
 * FitToScreenEnabling or ProportionEnabling. Clicking the button that is already checked, or
 * clicking while events are deactivated, does nothing. InitState and Reset set the pair directly
 * without raising events, and OnEnabledChanged reapplies the colours when the control is enabled
 * or disabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dictionary;

namespace ViewerControls
{
    public class ZoomControl : UserControl
    {
        private IContainer components = null;
        private bool isFreezed = false;

        /// <summary>
        /// At most one of these two flags is true; both are false only after construction or Reset.
        /// </summary>
        protected bool FitToScreenButtonChecked = false;
        protected bool ProportionButtonChecked = false;

        ToolTip toolTip = new ToolTip();

        public ZoomControl()
        {
            InitializeComponent();
            toolTip.SetToolTip(FitToScreenButton, "Fit to Screen");
            toolTip.SetToolTip(ProportionButton, "Keep Proportions");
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

        protected void SetButtonBackground()
        {
            FitToScreenButton.BackColor = (Enabled && FitToScreenButtonChecked) ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
            ProportionButton.BackColor = (Enabled && ProportionButtonChecked) ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();

            base.OnEnabledChanged(e);
        }

        public event Action FitToScreenEnabling;
        public event Action ProportionEnabling;

        private void FitToScreenButton_Click(object sender, EventArgs e)
        {
            // Because of the guard on the current flag, the event fires only when the mode
            // actually changes.
            if (!isFreezed && (!FitToScreenButtonChecked))
            {
                FitToScreenButtonChecked = true;
                ProportionButtonChecked = false;

                SetButtonBackground();

                if (FitToScreenEnabling != null) FitToScreenEnabling();
            }
        }

        private void ProportionButton_Click(object sender, EventArgs e)
        {
            // Example: after InitState, clicking this button switches modes and raises
            // ProportionEnabling once; clicking it again is ignored.
            if (!isFreezed && (!ProportionButtonChecked))
            {
                FitToScreenButtonChecked = false;
                ProportionButtonChecked = true;

                SetButtonBackground();

                if (ProportionEnabling != null) ProportionEnabling();
            }
        }

        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();

            toolTip.SetToolTip(FitToScreenButton, Dictionary.Languages.Process.GuiResource.FitToWindow);
            toolTip.SetToolTip(ProportionButton, Dictionary.Languages.Process.GuiResource.RealAspectRatio);
        }

        public void Reset()
        {
            // Neither button is highlighted afterwards, so the next click on either one raises its
            // event.
            FitToScreenButtonChecked = false;
            ProportionButtonChecked = false;

            SetButtonBackground();
        }

        public void InitState()
        {
            // Selects fit-to-screen as the starting mode without raising FitToScreenEnabling.
            FitToScreenButtonChecked = true;
            ProportionButtonChecked = false;

            SetButtonBackground();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ProportionButton = new System.Windows.Forms.Button();
            this.FitToScreenButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProportionButton
            // 
            this.ProportionButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.ProportionButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.ProportionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ProportionButton.Image = global::ViewerControls.Properties.Resources.ZoomProp;
            this.ProportionButton.Location = new System.Drawing.Point(44, 0);
            this.ProportionButton.Name = "ProportionButton";
            this.ProportionButton.Size = new System.Drawing.Size(44, 63);
            this.ProportionButton.TabIndex = 1;
            this.ProportionButton.UseVisualStyleBackColor = true;
            this.ProportionButton.Click += new System.EventHandler(this.ProportionButton_Click);
            // 
            // FitToScreenButton
            // 
            this.FitToScreenButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.FitToScreenButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.FitToScreenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FitToScreenButton.Image = global::ViewerControls.Properties.Resources.ZoomFit;
            this.FitToScreenButton.Location = new System.Drawing.Point(0, 0);
            this.FitToScreenButton.Name = "FitToScreenButton";
            this.FitToScreenButton.Size = new System.Drawing.Size(44, 63);
            this.FitToScreenButton.TabIndex = 0;
            this.FitToScreenButton.UseVisualStyleBackColor = true;
            this.FitToScreenButton.Click += new System.EventHandler(this.FitToScreenButton_Click);
            // 
            // ZoomControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ProportionButton);
            this.Controls.Add(this.FitToScreenButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ZoomControl";
            this.Size = new System.Drawing.Size(88, 63);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button FitToScreenButton;
        private System.Windows.Forms.Button ProportionButton;

        #endregion
    }
}
