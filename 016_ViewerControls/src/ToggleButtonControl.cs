/*
 * Provides a single image button that keeps a checked state, shows that state through its
 * background colour, and lets subclasses react to clicks by overriding OnToggled. Owners can
 * freeze click handling with DeactivateEvents, and subclasses can change the state through
 * SetChecked without any notification.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace ViewerControls
{
    /// <summary>
    /// Toggle button of the toolbar (move pad, origin arrows); each click while not deactivated
    /// flips the checked state and reports the new value through OnToggled.
    /// </summary>
    public class ToggleButtonControl : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// While true, clicks neither change the state nor call OnToggled.
        /// </summary>
        private bool isFreezed = false;
        /// <summary>
        /// Fixed at construction and re-applied by UpdateGuiLanguage.
        /// </summary>
        private string toolTipText;

        protected bool ButtonChecked = false;

        ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Protected, so only subclasses supply the image and tooltip.
        /// </summary>
        protected ToggleButtonControl(Image image, string toolTipText)
        {
            InitializeComponent();
            Button.Image = image;
            this.toolTipText = toolTipText;
            toolTip.SetToolTip(Button, toolTipText);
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
            // A disabled button always shows the plain colour, but ButtonChecked is kept, so the
            // highlight returns when the button is enabled again.
            Button.BackColor = (Enabled && ButtonChecked) ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Sets the checked state and its highlight without raising the event.
        /// </summary>
        protected void SetChecked(bool isChecked)
        {
            ButtonChecked = isChecked;

            SetButtonBackground();
        }

        /// <summary>
        /// Re-colours the button when Enabled changes, because the highlight depends on it.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();

            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// A click changed the state; isChecked is the state after it.
        /// </summary>
        protected virtual void OnToggled(bool isChecked)
        {
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                // The state flips before OnToggled runs, so handlers receive the new value: an
                // unchecked button reports true.
                SetChecked(!ButtonChecked);

                OnToggled(ButtonChecked);
            }
        }

        public void UpdateGuiLanguage()
        {
            // Clears all tooltips and registers the stored text again.
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, toolTipText);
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
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // ToggleButtonControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ToggleButtonControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button Button;

        #endregion
    }
}
