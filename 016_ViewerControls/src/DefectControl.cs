/*
 * Shows three flat defect tool buttons that act as mutually exclusive toggles and report the
 * chosen mode to the host. Clicking an unchecked button checks it, clears the other two and raises
 * its own enabling event. Clicking the checked button clears it and raises DefectDisabling,
 * leaving no mode active. While DeactivateEvents is in effect, all three clicks are ignored with
 * no state change; isOn tells whether any mode is active, and checked buttons are drawn lighter
 * only while the control is enabled.
 */
using System;
using System.Windows.Forms;

namespace ViewerControls
{
	public class DefectControl : UserControl
	{
		#region Variables...

		private bool isFreezed = false;
		private System.ComponentModel.IContainer components;
		private Button PositionButton;
		private Button DistanceButton;
		private Button SizeButton;
		#endregion

		#region Properties and methods...

		public DefectControl()
		{
			InitializeComponent();
            toolTip.SetToolTip(PositionButton, "Defects");
            toolTip.SetToolTip(DistanceButton, "Distance");
            toolTip.SetToolTip(SizeButton, "Size");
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
		/// The click handlers keep at most one of these true, because each path that sets one
		/// clears the other two.
		/// </summary>
		protected bool PositionButtonChecked = false;
		protected bool DistanceButtonChecked = false;
		protected bool SizeButtonChecked = false;

		protected void SetButtonBackground()
		{
            PositionButton.BackColor = this.Enabled && PositionButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
            DistanceButton.BackColor = this.Enabled && DistanceButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
            SizeButton.BackColor = this.Enabled  && SizeButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
		}


        /// <summary>
        /// Recolors on every enable change, because a disabled control shows all buttons with the
        /// plain background.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            this.SetButtonBackground();
            base.OnEnabledChanged(e);
        }
        
        public event Action PositionEnabling=null;

		public event Action DistanceEnabling=null;

		public event Action SizeEnabling=null;

		/// <summary>
		/// Shared by all three buttons; raised when the active mode is clicked again and switched
		/// off.
		/// </summary>
		public event Action DefectDisabling=null;

		private void PositionButton_Click(object sender, EventArgs e)
		{
			if (!isFreezed)
			{
				if (!PositionButtonChecked)
				{
					PositionButtonChecked = true;
					DistanceButtonChecked = false;
					SizeButtonChecked = false;
					SetButtonBackground();
					if (PositionEnabling != null)
					{
						PositionEnabling();
					}
				}
				else
				{
					PositionButtonChecked = false;
					SetButtonBackground();
					if (DefectDisabling != null)
					{
						DefectDisabling();
					}
				}
			}
		}


		/// <summary>
		/// Example: with Position checked, a Distance click clears Position and raises only
		/// DistanceEnabling, not DefectDisabling.
		/// </summary>
		private void DistanceButton_Click(object sender, EventArgs e)
		{
			if (!isFreezed)
			{
				if (!DistanceButtonChecked)
				{
					PositionButtonChecked = false;
					DistanceButtonChecked = true;
					SizeButtonChecked = false;
					SetButtonBackground();
					if (DistanceEnabling != null)
					{
						DistanceEnabling();
					}
				}
				else
				{
					DistanceButtonChecked = false;
					SetButtonBackground();
					if (DefectDisabling != null)
					{
						DefectDisabling();
					}
				}
			}
		}


		private void SizeButton_Click(object sender, EventArgs e)
		{
			if (!isFreezed)
			{
				if (!SizeButtonChecked)
				{
					PositionButtonChecked = false;
					DistanceButtonChecked = false;
					SizeButtonChecked = true;
					SetButtonBackground();
					if (SizeEnabling != null)
					{
						SizeEnabling();
					}

				}
				else
				{
					SizeButtonChecked = false;
					SetButtonBackground();
					if (DefectDisabling != null)
					{
						DefectDisabling();
					}

				}
			}
		}


        private ToolTip toolTip = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Replaces the constructor's English tooltips with the localized texts.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();

            toolTip.SetToolTip(PositionButton, Dictionary.Languages.Process.GuiResource.PointCursorADD);
            toolTip.SetToolTip(DistanceButton, Dictionary.Languages.Process.GuiResource.PointPointCursorADD);
            toolTip.SetToolTip(SizeButton, Dictionary.Languages.Process.GuiResource.DefectSizeADD);
        }

		/// <summary>
		/// Clears every mode and the highlight without raising DefectDisabling.
		/// </summary>
		public void Reset()
		{
			PositionButtonChecked = false;
			DistanceButtonChecked = false;
			SizeButtonChecked = false;
			SetButtonBackground();
		}


		/// <summary>
		/// True when any of the three modes is checked.
		/// </summary>
		public bool isOn
		{
			get
			{
				return DistanceButtonChecked || PositionButtonChecked || SizeButtonChecked;
			}
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.SizeButton = new System.Windows.Forms.Button();
			this.DistanceButton = new System.Windows.Forms.Button();
			this.PositionButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SizeButton
			// 
			this.SizeButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.SizeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.SizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.SizeButton.Image = global::ViewerControls.Properties.Resources.DefectSize;
			this.SizeButton.Location = new System.Drawing.Point(88, 0);
			this.SizeButton.Name = "SizeButton";
			this.SizeButton.Size = new System.Drawing.Size(44, 63);
			this.SizeButton.TabIndex = 2;
			this.SizeButton.UseVisualStyleBackColor = true;
			this.SizeButton.Click += new System.EventHandler(this.SizeButton_Click);
			// 
			// DistanceButton
			// 
			this.DistanceButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.DistanceButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.DistanceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.DistanceButton.Image = global::ViewerControls.Properties.Resources.DefectDistance;
			this.DistanceButton.Location = new System.Drawing.Point(44, 0);
			this.DistanceButton.Name = "DistanceButton";
			this.DistanceButton.Size = new System.Drawing.Size(44, 63);
			this.DistanceButton.TabIndex = 1;
			this.DistanceButton.UseVisualStyleBackColor = true;
			this.DistanceButton.Click += new System.EventHandler(this.DistanceButton_Click);
			// 
			// PositionButton
			// 
			this.PositionButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.PositionButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.PositionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PositionButton.Image = global::ViewerControls.Properties.Resources.Defects;
			this.PositionButton.Location = new System.Drawing.Point(0, 0);
			this.PositionButton.Name = "PositionButton";
			this.PositionButton.Size = new System.Drawing.Size(44, 63);
			this.PositionButton.TabIndex = 0;
			this.PositionButton.UseVisualStyleBackColor = true;
			this.PositionButton.Click += new System.EventHandler(this.PositionButton_Click);
			// 
			// DefectControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.SizeButton);
			this.Controls.Add(this.DistanceButton);
			this.Controls.Add(this.PositionButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "DefectControl";
			this.Size = new System.Drawing.Size(132, 63);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
