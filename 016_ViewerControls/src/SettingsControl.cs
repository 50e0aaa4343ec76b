/*
 * Hosts a toolbar button that opens and closes a popup around a SettingsPopupControl, and exposes
 * that container's language, compression, zero-position and defect-size settings as pass-through
 * properties. ButtonChecked and settingsExpanded are flipped together by Button_Click and reset
 * together by CloseSettings. A language change in the container, or a click on its defect label,
 * first closes the popup and then raises this control's own event.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Dictionary;

namespace ViewerControls
{
    public class SettingsControl : UserControl
    {
        protected bool ButtonChecked = false;

        protected bool settingsExpanded = false;

        private IContainer components = null;

        private PopupControl popup;
        private SettingsPopupControl settingsContainer;

        ToolTip toolTip = new ToolTip();

        public SettingsControl(bool bHideZeroPosition, bool bDisableLanguage)
        {
            InitializeComponent();
            toolTip.SetToolTip(Button, "Settings");

            settingsContainer = new SettingsPopupControl();
            // The threshold field is hidden in every instance, so it is edited only through the
            // form opened from DefectLabel.
            settingsContainer.HideDefectSizeThreshold();

            if (bHideZeroPosition)
            {
                settingsContainer.HideZeroPosition();
            }

            if (bDisableLanguage)
            {
                settingsContainer.DisableLanguage();
            }

            settingsContainer.LanguageChangingEvent += SettingsContainer_LanguageChangingEvent;
            settingsContainer.DefectLabel.MouseClick += DefectLabel_MouseClick;

            // The popup is created once here and reused for every show and close.
            popup = new PopupControl(settingsContainer);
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
            // The highlight colour is used only when the control is enabled and checked; otherwise
            // the normal control colour is used.
            Button.BackColor = (Enabled && ButtonChecked) ? System.Drawing.SystemColors.ControlLightLight : System.Drawing.SystemColors.Control;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Update button for all cases
            ButtonChecked = !ButtonChecked;
            SetButtonBackground();

            // Check flag and then choose what to do
            settingsExpanded = !settingsExpanded;

            // Both flags start false, so the first click shows the popup anchored to the button
            // and the second click closes it.
            if (settingsExpanded)
            {
                popup.Show(Button);
            }
            else
            {
                popup.Close();
            }
        }

        protected void CloseSettings()
        {
            ButtonChecked = false;
            SetButtonBackground();

            settingsExpanded = false;

            popup.Close();
        }

        public void UpdateGuiLanguage()
        {
            toolTip.RemoveAll();
            toolTip.SetToolTip(Button, Dictionary.Languages.Application.GuiResource.ApplicationSettings);

            settingsContainer.UpdateGuiLanguage();
        }

        public GUiDictionary.ActualLanguage CurrentLanguage
        {
            get { return settingsContainer.CurrentLanguage; }
            set { settingsContainer.CurrentLanguage = value; }
        }

        public event Action<GUiDictionary.ActualLanguage> LanguageChangingEvent;

        void SettingsContainer_LanguageChangingEvent()
        {
            // The popup is closed before handlers run, so they see the settings closed and the
            // button unhighlighted.
            CloseSettings();

            if(LanguageChangingEvent != null)
                LanguageChangingEvent(settingsContainer.CurrentLanguage);
        }

        public bool IsFullVizualization
        {
            // Full visualization is the inverse of the compress check box: setting true unchecks
            // it, and a checked box reads back as false.
            get { return !settingsContainer.CompressCheck.Checked; }
            set { settingsContainer.CompressCheck.Checked = !value; }
        }

        public ZeroPosition ZeroPositionState
        {
            get { return settingsContainer.CurrentZeroPosition; }
            set { settingsContainer.CurrentZeroPosition = value; }
        }



        public int DefectSizeThreshold
        {
            get { return settingsContainer.DefectSizeThreshold; }
            set { settingsContainer.DefectSizeThreshold = value; }
        }

        public event Action<int> DefectSizeThresholdEvent;

        void DefectLabel_MouseClick(object sender, MouseEventArgs e)
        {
            // Closes the popup for any mouse button, but only a left click goes on to the
            // threshold dialog.
            CloseSettings();

            if (e.Button != MouseButtons.Left)
                return;

            DefectSizeThresholdForm form = new DefectSizeThresholdForm();
            form.DefectSizeThreshold = settingsContainer.DefectSizeThreshold;

            // Blocks until the form closes; its value is then written back and raised even if the
            // user left it unchanged.
            form.ShowDialog();

            settingsContainer.DefectSizeThreshold = form.DefectSizeThreshold;

            if (DefectSizeThresholdEvent != null)
                DefectSizeThresholdEvent(form.DefectSizeThreshold);

            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // after its value has been read.
            form.Dispose();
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
            this.Button.Image = global::ViewerControls.Properties.Resources.Settings;
            this.Button.Location = new System.Drawing.Point(0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(44, 63);
            this.Button.TabIndex = 0;
            this.Button.UseVisualStyleBackColor = true;
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // SettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Button);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SettingsControl";
            this.Size = new System.Drawing.Size(44, 63);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button Button;
        #endregion
    }
}
