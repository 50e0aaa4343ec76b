/*
 * A toggle button for projection truncation. A click flips the state, raising CutEnabling when the
 * button becomes checked and FullEnabling when it becomes unchecked. While frozen by
 * DeactivateEvents, clicks are ignored. Reset, InitStateFull and InitStateCut set the state
 * directly and raise no event, so the owner has to apply the matching mode itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;




namespace ViewerControls
{
	public class GateModeControl : UserControl
	{
        private bool isFreezed;

        protected bool ButtonChecked;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Button;

		private ToolTip toolTip = new ToolTip();
        
		

		public GateModeControl()
		{
            InitializeComponent();
            // English default tip; UpdateGuiLanguage replaces it with the localized text.
            toolTip.SetToolTip(Button, "Truncate projections");
		}

        public void ActivateEvents()
        {
            isFreezed = false;
        }

        public void DeactivateEvents()
        {
            isFreezed = true;
        }

        protected void SetButtonBackground()
        {
            // Checked and enabled gives the lighter color; every other combination gives the
            // normal one.
            Button.BackColor = Enabled && ButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();
            base.OnEnabledChanged(e);
        }

        
        public event Action FullEnabling;
        public event Action CutEnabling;
        

        private void Button_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                ButtonChecked = !ButtonChecked;
                SetButtonBackground();
                // The new state picks the event: checked raises CutEnabling, unchecked raises
                // FullEnabling.
                if (ButtonChecked)
                {
                    if (CutEnabling != null)
                    {
                        CutEnabling();
                    }
                }
                else
                {
                    if (FullEnabling != null)
                    {
                        FullEnabling();
                    }
                }
            }
        }

        



        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, Dictionary.Languages.Process.GuiResource.TruncateProjections);
        }

        /// <summary>
        /// Same effect as InitStateFull.
        /// </summary>
        public void Reset()
        {
            ButtonChecked = false;
            SetButtonBackground();
        }

        public void InitStateFull()
        {
            ButtonChecked = false;
            SetButtonBackground();
        }

        public void InitStateCut()
        {
            // Checked is the state that a click reports through CutEnabling.
            ButtonChecked = true;
            SetButtonBackground();
        }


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
            this.Button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Button
            // 
            this.Button.Dock = System.Windows.Forms.DockStyle.Left;
            this.Button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Button.Image = global::ViewerControls.Properties.Resources.Cut;
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // GateModeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "GateModeControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);

        }
    }
}
