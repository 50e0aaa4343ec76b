/*
 * A single toggle button that reports its new on/off state through CurveEnabling on each accepted
 * click. DeactivateEvents makes clicks do nothing until ActivateEvents. The flag starts false, so
 * clicks work from construction on. Reset and isOn let the owner clear and read the state without
 * raising the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DictionaryAdv.Languages;

namespace ViewerControls
{
    public class CurveControl : UserControl
    {
        private bool isFreezed;

        protected bool ButtonChecked;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Button;

        private ToolTip toolTip = new ToolTip();

        public CurveControl()
        {
            InitializeComponent();
            toolTip.SetToolTip(this.Button, "Curve");
        }

        public void ActivateEvents()
        {
            isFreezed = false;
        }

        public void DeactivateEvents()
        {
            isFreezed = true;
        }

        /// <summary>
        /// Lighter background only when the control is both enabled and checked, so a disabled
        /// control looks off even while checked.
        /// </summary>
        protected void SetButtonBackground()
        {
            Button.BackColor = Enabled && ButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
        }

        /// <summary>
        /// Owners change Enabled from outside, and repainting here keeps the look in step with it.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();
            base.OnEnabledChanged(e);
        }

        public event Action<bool> CurveEnabling;

        private void Button_Click(object sender, EventArgs e)
        {
            if (!isFreezed)
            {
                ButtonChecked = !ButtonChecked;
                SetButtonBackground();
                if (CurveEnabling != null)
                {
                    CurveEnabling(ButtonChecked);
                }
            }
        }

        



        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, GuiResource.Curve);
        }

        /// <summary>
        /// Clears the toggle without raising CurveEnabling.
        /// </summary>
        public void Reset()
        {
            ButtonChecked = false;
            SetButtonBackground();
        }

        public bool isOn
        {
            get { return ButtonChecked; }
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
            this.Button.Image = global::ViewerControls.Properties.Resources.DefectCurve;
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // CurveControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "CurveControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);

        }
    }
}
