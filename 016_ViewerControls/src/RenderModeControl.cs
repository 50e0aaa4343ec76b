/*
 * Three mutually exclusive buttons choose the render mode, much like a radio group. A click on an
 * unchecked button checks it, clears the other two, repaints and raises that button's event. A
 * click on the already checked button, or any click while frozen by DeactivateEvents, does
 * nothing. InitState, Reset and the raycast-only switches set the flags directly without raising
 * events. RenderingMode and IsISO read the flags back for the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace ViewerControls
{
    public class RenderModeControl : UserControl
    {
        private bool isFreezed;

        /// <summary>
        /// After any method here at most one of these is true; Reset makes all three false.
        /// </summary>
        protected bool RaycastButtonChecked;
        protected bool TextureButtonChecked;
        protected bool SurfaceButtonChecked;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button RaycastButton;
        private System.Windows.Forms.Button TextureButton;
        private System.Windows.Forms.Button SurfaceButton;

        private ToolTip toolTip = new ToolTip();

        

        public RenderModeControl()
        {
            InitializeComponent();
            toolTip.SetToolTip(this.RaycastButton, "RayCast");
            toolTip.SetToolTip(this.TextureButton, "Texture");
            toolTip.SetToolTip(this.SurfaceButton, "Surface");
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
        /// A button is lit only when the control is enabled and that button is checked, so
        /// disabling the control shows all three plain.
        /// </summary>
        protected void SetButtonBackground()
        {
            RaycastButton.BackColor = Enabled && RaycastButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            TextureButton.BackColor = Enabled && TextureButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            SurfaceButton.BackColor = Enabled && SurfaceButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
        }

        /// <summary>
        /// The repaint happens before the base raises EnabledChanged, so handlers of that event
        /// already see the matching colors.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            SetButtonBackground();
            base.OnEnabledChanged(e);
        }


        public event Action RaycastEnabling;
        public event Action TextureEnabling;
        public event Action SurfaceEnabling;


        private void RaycastButton_Click(object sender, EventArgs e)
        {
            // The second test stops a repeat click on the checked button from raising
            // RaycastEnabling again.
            if (!isFreezed && !RaycastButtonChecked)
            {
                RaycastButtonChecked = true;
                TextureButtonChecked = false;
                SurfaceButtonChecked = false;
                SetButtonBackground();
                if (RaycastEnabling != null)
                {
                    RaycastEnabling();
                }
            }
        }

        private void TextureButton_Click(object sender, EventArgs e)
        {
            if (!isFreezed && !TextureButtonChecked)
            {
                RaycastButtonChecked = false;
                TextureButtonChecked = true;
                SurfaceButtonChecked = false;
                SetButtonBackground();
                if (TextureEnabling != null)
                {
                    TextureEnabling();
                }
            }
        }

        private void SurfaceButton_Click(object sender, EventArgs e)
        {
            if (!isFreezed && !SurfaceButtonChecked)
            {
                RaycastButtonChecked = false;
                TextureButtonChecked = false;
                SurfaceButtonChecked = true;
                SetButtonBackground();
                if (SurfaceEnabling != null)
                {
                    SurfaceEnabling();
                }
            }
        }




        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();
            toolTip.SetToolTip(RaycastButton, Dictionary.Languages.Process.GuiResource.Raycasting);
            toolTip.SetToolTip(TextureButton, Dictionary.Languages.Process.GuiResource.Texture);
            toolTip.SetToolTip(SurfaceButton, Dictionary.Languages.Process.GuiResource.Surface);
        }

        /// <summary>
        /// Also enables the control again; with nothing checked, RenderingMode returns 0 until
        /// InitState or a click.
        /// </summary>
        public void Reset()
        {
            Enabled = true;
            RaycastButtonChecked = false;
            TextureButtonChecked = false;
            SurfaceButtonChecked = false;
            SetButtonBackground();
        }

        public void InitState()
        {
            RaycastButtonChecked = true;
            TextureButtonChecked = false;
            SurfaceButtonChecked = false;
            SetButtonBackground();
        }

        public void SetGuiToRaycastOnly()
        {
            // Raycast is selected first and the group is then locked; the buttons look plain
            // because the control is disabled, yet RenderingMode stays 1.
            InitState();
            Enabled = false;
        }

        public void SetGuiToRaycastNotOnly()
        {
            InitState();
            Enabled = true;
        }

        public bool IsISO()
        {
            return SurfaceButtonChecked;
        }


       

        public int RenderingMode
        {
            get
            {
                // The flags are checked in the order raycast, texture, surface; the first true one
                // gives 1, 2 or 3, and none gives 0.
                if (RaycastButtonChecked)
                {
                    return 1;
                }
                else
                {
                    if (TextureButtonChecked)
                    {
                        return 2;
                    }
                    else
                    {
                        if (SurfaceButtonChecked)
                        {
                            return 3;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Locations 0, 44 and 88 with left docking place raycast, texture and surface from left to
        /// right, each 44 pixels wide.
        /// </summary>
        private void InitializeComponent()
        {
            this.SurfaceButton = new System.Windows.Forms.Button();
            this.TextureButton = new System.Windows.Forms.Button();
            this.RaycastButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SurfaceButton
            // 
            this.SurfaceButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.SurfaceButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.SurfaceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SurfaceButton.Image = global::ViewerControls.Properties.Resources.Surface;
            this.SurfaceButton.Location = new System.Drawing.Point(88, 0);
            this.SurfaceButton.Name = "SurfaceButton";
            this.SurfaceButton.Size = new System.Drawing.Size(44, 63);
            this.SurfaceButton.TabIndex = 2;
            this.SurfaceButton.UseVisualStyleBackColor = true;
            this.SurfaceButton.Click += new System.EventHandler(this.SurfaceButton_Click);
            // 
            // TextureButton
            // 
            this.TextureButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.TextureButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.TextureButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TextureButton.Image = global::ViewerControls.Properties.Resources.Texture;
            this.TextureButton.Location = new System.Drawing.Point(44, 0);
            this.TextureButton.Name = "TextureButton";
            this.TextureButton.Size = new System.Drawing.Size(44, 63);
            this.TextureButton.TabIndex = 1;
            this.TextureButton.UseVisualStyleBackColor = false;
            this.TextureButton.Click += new System.EventHandler(this.TextureButton_Click);
            // 
            // RaycastButton
            // 
            this.RaycastButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.RaycastButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.RaycastButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RaycastButton.Image = global::ViewerControls.Properties.Resources.RayCasing;
            this.RaycastButton.Location = new System.Drawing.Point(0, 0);
            this.RaycastButton.Name = "RaycastButton";
            this.RaycastButton.Size = new System.Drawing.Size(44, 63);
            this.RaycastButton.TabIndex = 0;
            this.RaycastButton.UseVisualStyleBackColor = true;
            this.RaycastButton.Click += new System.EventHandler(this.RaycastButton_Click);
            // 
            // RenderModeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.SurfaceButton);
            this.Controls.Add(this.TextureButton);
            this.Controls.Add(this.RaycastButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "RenderModeControl";
            this.Size = new System.Drawing.Size(132, 63);
            this.ResumeLayout(false);

        }

    }
}
