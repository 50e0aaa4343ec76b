/*
 * A five-button mode selector that acts like a radio group: at most one protected checked flag is
 * set, and that button is drawn lighter while the control is enabled. A click on an unchecked
 * button rewrites all five flags, repaints through SetButtonBackground and raises that button's
 * Enabling event, unless DeactivateEvents has frozen clicks. Hosts apply presets with InitState,
 * SliceState and NoVolumeState, clear the selection with Reset, and call UpdateGuiLanguage to
 * replace the English tooltips.
 */
using System.Drawing;
using System.Windows.Forms;
using Dictionary;
using Dictionary.Languages;
using ViewerControls.Properties;

namespace ViewerControls
{
    public partial class BCDScanControl : UserControl
    {
        /// <summary>
        /// When true each click handler returns before touching flags or raising events; it starts
        /// false, so clicks work from construction on.
        /// </summary>
        private bool isFreezed;

        /// <summary>
        /// Selection flags; the click handlers and presets keep at most one true, and
        /// SetButtonBackground reads them to colour each button.
        /// </summary>
        protected bool VolumeButtonChecked;
        protected bool BScanButtonChecked;
        protected bool CScanButtonChecked;
        protected bool DScanButtonChecked;
        protected bool BCDButtonChecked;

        /// <summary>
        /// One tooltip component serves all five buttons.
        /// </summary>
        private readonly ToolTip toolTip = new ToolTip();


        public BCDScanControl()
        {
            InitializeComponent();

            // English placeholders, cleared and replaced by UpdateGuiLanguage.
            toolTip.SetToolTip(VolumeButton, "Volume");
            toolTip.SetToolTip(BScanButton, "BScan");
            toolTip.SetToolTip(CScanButton, "CScan");
            toolTip.SetToolTip(DScanButton, "DScan");
            toolTip.SetToolTip(BCDButton, "BCDScan");
        }


        /// <summary>
        /// Only toggles the freeze flag; it neither repaints nor changes the selection, so a click
        /// swallowed while frozen is lost.
        /// </summary>
        public void ActivateEvents()
        {
            isFreezed = false;
        }


        public void DeactivateEvents()
        {
            isFreezed = true;
        }


        /// <summary>
        /// A button is highlighted only when the whole control is enabled and its flag is set, so
        /// disabling the control greys every button without losing the selection.
        /// </summary>
        protected void SetButtonBackground()
        {
            VolumeButton.BackColor = Enabled && VolumeButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            BScanButton.BackColor = Enabled && BScanButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            CScanButton.BackColor = Enabled && CScanButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            DScanButton.BackColor = Enabled && DScanButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
            BCDButton.BackColor = Enabled && BCDButtonChecked ? SystemColors.ControlLightLight : SystemColors.Control;
        }


        /// <summary>
        /// Repaints on each enabled change. Example: SliceState sets Enabled false, all five
        /// repaint as Control, then BScan is flagged but stays unhighlighted until Enabled turns
        /// true and this handler lights it.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            SetButtonBackground();

            base.OnEnabledChanged(e);
        }


        public event System.Action VolumeEnabling;
        public event System.Action BScanEnabling;
        public event System.Action CScanEnabling;
        public event System.Action DScanEnabling;
        public event System.Action BCDEnabling;


        #region Button Events

        private void VolumeButton_Click(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            // Clicking the already selected button does nothing, so the event fires only on a real
            // change of mode; the other four handlers follow the same pattern.
            if (!VolumeButtonChecked)
            {
                VolumeButtonChecked = true;
                BScanButtonChecked = false;
                CScanButtonChecked = false;
                DScanButtonChecked = false;
                BCDButtonChecked = false;

                SetButtonBackground();

                // Flags and colours are already updated when subscribers run; with none attached
                // the change still happens silently.
                if (VolumeEnabling != null)
                {
                    VolumeEnabling();
                }
            }
        }


        private void BScanButton_Click(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            if (!BScanButtonChecked)
            {
                VolumeButtonChecked = false;
                BScanButtonChecked = true;
                CScanButtonChecked = false;
                DScanButtonChecked = false;
                BCDButtonChecked = false;

                SetButtonBackground();

                if (BScanEnabling != null)
                {
                    BScanEnabling();
                }
            }
        }


        private void CScanButton_Click(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            if (!CScanButtonChecked)
            {
                VolumeButtonChecked = false;
                BScanButtonChecked = false;
                CScanButtonChecked = true;
                DScanButtonChecked = false;
                BCDButtonChecked = false;

                SetButtonBackground();

                if (CScanEnabling != null)
                {
                    CScanEnabling();
                }
            }
        }


        private void DScanButton_Click(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            if (!DScanButtonChecked)
            {
                VolumeButtonChecked = false;
                BScanButtonChecked = false;
                CScanButtonChecked = false;
                DScanButtonChecked = true;
                BCDButtonChecked = false;

                SetButtonBackground();

                if (DScanEnabling != null)
                {
                    DScanEnabling();
                }
            }
        }


        private void BCDButton_Click(object sender, System.EventArgs e)
        {
            if (isFreezed)
                return;

            if (!BCDButtonChecked)
            {
                VolumeButtonChecked = false;
                BScanButtonChecked = false;
                CScanButtonChecked = false;
                DScanButtonChecked = false;
                BCDButtonChecked = true;

                SetButtonBackground();

                if (BCDEnabling != null)
                {
                    BCDEnabling();
                }
            }
        }

        #endregion


        public void UpdateGuiLanguage()
        {
            // Clears every tooltip first, the constructor's English ones included, before
            // assigning the localised strings.
            toolTip.RemoveAll();
            toolTip.SetToolTip(VolumeButton, Dictionary.Languages.Process.GuiResource.Volume);
            toolTip.SetToolTip(BScanButton, Dictionary.Languages.Process.GuiResource.BScan);
            toolTip.SetToolTip(CScanButton, Dictionary.Languages.Process.GuiResource.CScan);
            toolTip.SetToolTip(DScanButton, Dictionary.Languages.Process.GuiResource.DScan);
            toolTip.SetToolTip(BCDButton, Dictionary.Languages.Process.GuiResource.BCDScan);
        }


        /// <summary>
        /// Leaves no button selected, so the next click on any button raises its event.
        /// </summary>
        public void Reset()
        {
            VolumeButtonChecked = false;
            BScanButtonChecked = false;
            CScanButtonChecked = false;
            DScanButtonChecked = false;
            BCDButtonChecked = false;

            SetButtonBackground();
        }


        /// <summary>
        /// Default preset: control and all buttons enabled, Volume selected and highlighted.
        /// </summary>
        public void InitState()
        {
            Enabled = true;
            VolumeButton.Enabled = true;
            BScanButton.Enabled = true;
            CScanButton.Enabled = true;
            DScanButton.Enabled = true;
            BCDButton.Enabled = true;

            VolumeButtonChecked = true;
            BScanButtonChecked = false;
            CScanButtonChecked = false;
            DScanButtonChecked = false;
            BCDButtonChecked = false;

            SetButtonBackground();
        }


        /// <summary>
        /// Disables the whole control while each button keeps its own Enabled true, and flags
        /// BScan; the highlight appears only once the control is enabled again.
        /// </summary>
        public void SliceState()
        {
            Enabled = false;
            VolumeButton.Enabled = true;
            BScanButton.Enabled = true;
            CScanButton.Enabled = true;
            DScanButton.Enabled = true;
            BCDButton.Enabled = true;

            VolumeButtonChecked = false;
            BScanButtonChecked = true;
            CScanButtonChecked = false;
            DScanButtonChecked = false;
            BCDButtonChecked = false;

            SetButtonBackground();
        }


        /// <summary>
        /// Keeps the control enabled but disables the Volume and BCD buttons and selects BScan,
        /// leaving only BScan, CScan and DScan clickable.
        /// </summary>
        public void NoVolumeState()
        {
            Enabled = true;
            VolumeButton.Enabled = false;
            BScanButton.Enabled = true;
            CScanButton.Enabled = true;
            DScanButton.Enabled = true;
            BCDButton.Enabled = false;

            VolumeButtonChecked = false;
            BScanButtonChecked = true;
            CScanButtonChecked = false;
            DScanButtonChecked = false;
            BCDButtonChecked = false;

            SetButtonBackground();
        }
    }
}
