/*
 * Shows three flat cursor buttons and turns clicks into events for the host. The sync button
 * toggles on each click and reports its new state through SyncCursorEnabling. The position and
 * size buttons act as a pair: clicking the unchecked one checks it, clears the other and raises
 * its event, while clicking the checked one does nothing. DeactivateEvents blocks the pair until
 * ActivateEvents is called, but it does not block the sync button, and checked buttons are drawn
 * lighter only while the control is enabled.
 */
#region Using...

using ViewerControls.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace ViewerControls
{
	public class CursorControl : UserControl
	{
		#region Variables...

		private bool isFreezed = false;
		private System.ComponentModel.IContainer components;
		private Button SyncButton;
		private Button PositionButton;
		private Button SizeButton;
		#endregion

		#region Properties and methods...

		public CursorControl()
		{
			InitializeComponent();
            toolTip.SetToolTip(SyncButton, "Synchrocursors");
            toolTip.SetToolTip(PositionButton, "Point cursors");
            toolTip.SetToolTip(SizeButton, "Sizing cursor");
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
		/// Checked states live in these flags rather than in the buttons; SetButtonBackground must
		/// run after any change to show them.
		/// </summary>
		protected bool SyncButtonChecked = false;
		protected bool PositionButtonChecked = false;
		protected bool SizeButtonChecked = false;

		protected void SetButtonBackground()
		{
            SyncButton.BackColor = this.Enabled && SyncButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
            PositionButton.BackColor = this.Enabled && PositionButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
            SizeButton.BackColor = this.Enabled && SizeButtonChecked ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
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

		public event Action<bool> SyncCursorEnabling=null;

		/// <summary>
		/// Not gated by isFreezed, so sync still toggles and reports while the other two buttons
		/// are frozen.
		/// </summary>
		private void SyncButton_Click(object sender, EventArgs e)
		{
			SyncButtonChecked = !SyncButtonChecked;
			SetButtonBackground();
			if (SyncCursorEnabling != null)
			{
				SyncCursorEnabling(SyncButtonChecked);
			}
		}

		public event Action PositionCursorEnabling = null;
		public event Action SizeCursorEnabling = null;

		private void PositionButton_Click(object sender, EventArgs e)
		{
			if (!isFreezed)
			{
                if (!PositionButtonChecked)
                {
                    PositionButtonChecked = true;
                    SizeButtonChecked = false;
                    SetButtonBackground();
                    if (PositionCursorEnabling != null)
                    {
                        PositionCursorEnabling();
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
                    SizeButtonChecked = true;
                    SetButtonBackground();
                    if (SizeCursorEnabling != null)
                    {
                        SizeCursorEnabling();
                    }
                }
			}
		}


        /// <summary>
        /// Created by a field initializer, so it exists before the constructor body sets the
        /// default tooltips.
        /// </summary>
        private ToolTip toolTip = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// RemoveAll drops the constructor's English tooltips before the localized texts are set.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();

            toolTip.SetToolTip(SyncButton, Dictionary.Languages.Process.GuiResource.CursorSynchronisation);
            toolTip.SetToolTip(PositionButton, Dictionary.Languages.Process.GuiResource.PointCursor);
            toolTip.SetToolTip(SizeButton, Dictionary.Languages.Process.GuiResource.SizingCursor);
        }
		/// <summary>
		/// Reset and InitState change the flags and colors without raising any event; InitState
		/// starts with the point cursor checked.
		/// </summary>
		public void Reset()
		{
			SyncButtonChecked = false;
			PositionButtonChecked = false;
			SizeButtonChecked = false;
			SetButtonBackground();
		}
		public void InitState()
		{
            SyncButtonChecked = false;
            PositionButtonChecked = true;
            SizeButtonChecked = false;
			SetButtonBackground();
		}
		/// <summary>
		/// Enables or disables only the sync button; its checked flag is left as it is.
		/// </summary>
		public void SyncEnable(bool enable)
		{
			SyncButton.Enabled = enable;
		}

		public bool IsSync()
		{
			return SyncButtonChecked;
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
			this.SyncButton = new System.Windows.Forms.Button();
			this.SizeButton = new System.Windows.Forms.Button();
			this.PositionButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SyncButton
			// 
			this.SyncButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.SyncButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.SyncButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.SyncButton.Image = global::ViewerControls.Properties.Resources.CursorsOrig;
			this.SyncButton.Location = new System.Drawing.Point(0, 0);
			this.SyncButton.Name = "SyncButton";
			this.SyncButton.Size = new System.Drawing.Size(44, 63);
			this.SyncButton.TabIndex = 0;
			this.SyncButton.UseVisualStyleBackColor = true;
			this.SyncButton.Click += new System.EventHandler(this.SyncButton_Click);
			// 
			// SizeButton
			// 
			this.SizeButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.SizeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.SizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.SizeButton.Image = global::ViewerControls.Properties.Resources.SizeCursor;
			this.SizeButton.Location = new System.Drawing.Point(88, 0);
			this.SizeButton.Name = "SizeButton";
			this.SizeButton.Size = new System.Drawing.Size(44, 63);
			this.SizeButton.TabIndex = 2;
			this.SizeButton.UseVisualStyleBackColor = true;
			this.SizeButton.Click += new System.EventHandler(this.SizeButton_Click);
			// 
			// PositionButton
			// 
			this.PositionButton.Dock = System.Windows.Forms.DockStyle.Left;
			this.PositionButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
			this.PositionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PositionButton.Image = global::ViewerControls.Properties.Resources.PositionCursor;
			this.PositionButton.Location = new System.Drawing.Point(44, 0);
			this.PositionButton.Name = "PositionButton";
			this.PositionButton.Size = new System.Drawing.Size(44, 63);
			this.PositionButton.TabIndex = 1;
			this.PositionButton.UseVisualStyleBackColor = true;
			this.PositionButton.Click += new System.EventHandler(this.PositionButton_Click);
			// 
			// CursorControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.SizeButton);
			this.Controls.Add(this.PositionButton);
			this.Controls.Add(this.SyncButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "CursorControl";
			this.Size = new System.Drawing.Size(132, 63);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
