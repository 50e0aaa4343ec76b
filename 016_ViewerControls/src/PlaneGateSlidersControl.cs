/*
 * Hosts three slice sliders titled B, C and D under a Plane button and a Gate button, and turns
 * slider moves into events that carry absolute positions. Callers first call an InitState
 * overload. It stores each slider's origin, size and slice count, puts the control in gate mode
 * and pushes ranges and starting indices into the sliders. While the user drags, the
 * PositionChanged handlers add the stored origin and keep the result in the plane or gate fields,
 * according to the mode flags, then raise the matching SliderChanging event. Plane and Gate read
 * those fields back, and each slider's context menu toggles cross-section visibility or resets
 * that slider.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ViewerControls
{
    public class PlaneGateSlidersControl : UserControl
    {
        /// <summary>
        /// When true, clicks on the Plane and Gate buttons and all three slider context menus are
        /// ignored; slider position events still reach their handlers.
        /// </summary>
        private bool isFreezed = false;
        /// <summary>
        /// Per-slider block on that slider's context menu, set together with the slider's Enabled
        /// state by the Freeze and Unfreeze methods.
        /// </summary>
        private bool isBFreezed = false;
        private bool isCFreezed = false;
        private bool isDFreezed = false;

        /// <summary>
        /// Mode flags: a button click sets one and clears the other, Reset clears both and
        /// InitPlaneGate selects gate mode. The position handlers test only GateButtonChecked,
        /// while the reset items test only PlaneButtonChecked.
        /// </summary>
        protected bool PlaneButtonChecked = false;
        protected bool GateButtonChecked = false;

        /// <summary>
        /// Geometry from InitSizes. The origin is added to slider positions to make absolute
        /// values, size and slice count go into the sliders, and slice count minus one is the last
        /// index of a full-range gate.
        /// </summary>
        private double originB = 0;
        private double originC = 0;
        private double originD = 0;
        private double sizeB = 0;
        private double sizeC = 0;
        private double sizeD = 0;
        private int dimensionB = 0;
        private int dimensionC = 0;
        private int dimensionD = 0;

        /// <summary>
        /// Last absolute plane position per slider, written by InitPositions and by the position
        /// handlers in plane mode, and returned by Plane.
        /// </summary>
        private double planeB = 0;
        private double planeC = 0;
        private double planeD = 0;

        /// <summary>
        /// Last absolute gate bounds per slider, one of each pair fed from StartPos and the other
        /// from EndPos, and returned by Gate.
        /// </summary>
        private double gateBS = 0;
        private double gateBE = 0;
        private double gateCS = 0;
        private double gateCE = 0;
        private double gateDS = 0;
        private double gateDE = 0;

        /// <summary>
        /// Local record of each cross-section visibility toggle. SetGuiToPlanes and SetGuiToGated
        /// clear these without raising the visibility events, so the next menu click reports true.
        /// </summary>
        private bool bPlanesVisible = false;
        private bool cPlanesVisible = false;
        private bool dPlanesVisible = false;

        /// <summary>
        /// Created here rather than in InitializeComponent; UpdateGuiLanguage clears it and fills
        /// it again.
        /// </summary>
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// The context menus are built after InitializeComponent, outside the designer region. Both
        /// must run before the tooltips are attached, because the buttons are created there.
        /// </summary>
        public PlaneGateSlidersControl()
        {
            InitializeComponent();
            InitializeContextMenu();

            toolTip.SetToolTip(PlaneButton, "Plane");
            toolTip.SetToolTip(GateButton, "Gated");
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
        /// Disables the slider and blocks its context menu. The Enable methods below can re-enable
        /// the slider without clearing this flag, which leaves its menu blocked.
        /// </summary>
        public void FreezeBSlider()
        {
            isBFreezed = true;
            BSlider.Enabled = false;
        }

        public void UnfreezeBSlider()
        {
            isBFreezed = false;
            BSlider.Enabled = true;
        }
        public void FreezeCSlider()
        {
            isCFreezed = true;
            CSlider.Enabled = false;
        }
        public void UnfreezeCSlider()
        {
            isCFreezed = false;
            CSlider.Enabled = true;
        }
        public void FreezeDSlider()
        {
            isDFreezed = true;
            DSlider.Enabled = false;
        }
        public void UnfreezeDSlider()
        {
            isDFreezed = false;
            DSlider.Enabled = true;
        }

        /// <summary>
        /// Set the background color of the plane and gate buttons.
        /// </summary>
        protected void SetButtonBackground()
        {
            // A button is highlighted only while its mode flag is set and the whole control is
            // enabled, so a disabled control shows both buttons plain.
            PlaneButton.BackColor = (Enabled && PlaneButtonChecked) ? SystemColors.ControlLightLight
                                                                    : SystemColors.Control;
            
            GateButton.BackColor = (Enabled && GateButtonChecked) ? SystemColors.ControlLightLight
                                                                  : SystemColors.Control;
        }

        /// <summary>
        /// Change the background of both butons on enabling/disabling.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Repaints before base raises EnabledChanged, so subscribers already see the updated
            // button colours.
            SetButtonBackground();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Raised with no arguments after the mode flags and slider modes have switched; a click on
        /// the button that is already checked raises nothing.
        /// </summary>
        public event Action PlaneEnabling;
        public event Action GateEnabling;

        /// <summary>
        /// Update Gui.
        /// </summary>
        private void PlaneButton_Click(object sender, EventArgs e)
        {
            // Ignoring a click on the checked button keeps the slider modes and visibility flags
            // from being reset again.
            if (!isFreezed && !PlaneButtonChecked)
            {
                PlaneButtonChecked = true;
                GateButtonChecked = false;
                SetButtonBackground();
                SetGuiToPlanes();

                if (PlaneEnabling != null)
                    PlaneEnabling();
            }
        }
        /// <summary>
        /// Updates Gui and checks the gate box.
        /// </summary>
        private void GateButton_Click(object sender, EventArgs e)
        {
            if (!isFreezed && !GateButtonChecked)
            {
                GateButtonChecked = true;
                PlaneButtonChecked = false;
                SetButtonBackground();
                SetGuiToGated();

                if (GateEnabling != null)
                    GateEnabling();
            }
        }

        /// <summary>
        /// Change GUI to Planes: Change mode of the sliders and set the planes invisible
        /// </summary>
        public void SetGuiToPlanes()
        {
            // Switches the sliders without touching the mode flags; the button click handlers set
            // those first.
            BSlider.SliceMode = SliceTrackBar.SliceMode.Slice;
            CSlider.SliceMode = SliceTrackBar.SliceMode.Slice;
            DSlider.SliceMode = SliceTrackBar.SliceMode.Slice;

            bPlanesVisible = false;
            cPlanesVisible = false;
            dPlanesVisible = false;

        }
        /// <summary>
        /// Change gui to gated: change mode of the sliders and set the planes to invisible
        /// </summary>
        public void SetGuiToGated()
        {
            BSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            CSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            DSlider.SliceMode = SliceTrackBar.SliceMode.Gated;

            bPlanesVisible = false;
            cPlanesVisible = false;
            dPlanesVisible = false;
        }

        /// <summary>
        /// Replaces the designer's default texts with the current language resources; the three
        /// visibility items share one text and the three reset items share another.
        /// </summary>
        public void UpdateGuiLanguage()
        {
            PlaneGateLabel.Text = Dictionary.Languages.Process.GuiResource.Plane + "/"
                                  + DictionaryAdv.Languages.GuiResource.Gated;

            // RemoveAll drops the texts set in the constructor before the translated ones are
            // attached.
            toolTip.RemoveAll();
            toolTip.SetToolTip(PlaneButton, Dictionary.Languages.Process.GuiResource.Plane);
            toolTip.SetToolTip(GateButton, DictionaryAdv.Languages.GuiResource.Gated);

            BVisibleItem.Text = Dictionary.Languages.Process.GuiResource.ShowCrossSection;
            CVisibleItem.Text = Dictionary.Languages.Process.GuiResource.ShowCrossSection;
            DVisibleItem.Text = Dictionary.Languages.Process.GuiResource.ShowCrossSection;
            
            BResetItem.Text = Dictionary.Languages.Process.GuiResource.ResetValues;
            CResetItem.Text = Dictionary.Languages.Process.GuiResource.ResetValues;
            DResetItem.Text = Dictionary.Languages.Process.GuiResource.ResetValues;
        }

        /// <summary>
        /// Returns to the state before any InitState: neither mode checked, sliders in gated mode
        /// and reset, sizes and slice counts zeroed. Origins and stored plane and gate positions
        /// keep their last values, so Plane and Gate still report them.
        /// </summary>
        public void Reset()
        {
            PlaneButtonChecked = false;
            GateButtonChecked = false;

            BSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            CSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            DSlider.SliceMode = SliceTrackBar.SliceMode.Gated;

            BSlider.Reset();
            CSlider.Reset();
            DSlider.Reset();

            sizeB = 0;
            sizeC = 0;
            sizeD = 0;

            dimensionB = 0;
            dimensionC = 0;
            dimensionD = 0;
        }

        /// <summary>
        /// Only stores geometry. The sliders pick it up when InitPlaneGate runs, which is why both
        /// InitState overloads call this first.
        /// </summary>
        private void InitSizes(double oB, double oC, double oD, double sB, double sC, double sD, int dB, int dC, int dD)
        {
            originB = oB;
            originC = oC;
            originD = oD;

            sizeB = sB;
            sizeC = sC;
            sizeD = sD;

            dimensionB = dB;
            dimensionC = dC;
            dimensionD = dD;
        }

        /// <summary>
        /// Arguments are slice indices, not coordinates. Gate mode is selected, and each slider
        /// gets its offset, total size and slice count before its current slice and gate; the gate
        /// is packed into a Point as start index and end index.
        /// </summary>
        private void InitPlaneGate(int pB, int gBS, int gBE, int pC, int gCS, int gCE, int pD, int gDS, int gDE)
        {
            PlaneButtonChecked = false;
            GateButtonChecked = true;

            BSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            CSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            DSlider.SliceMode = SliceTrackBar.SliceMode.Gated;

            BSlider.Offset = originB;
            BSlider.TotalSize = sizeB;
            BSlider.TotalSlices = dimensionB;
            BSlider.CurrentSlice = pB;
            BSlider.CurrentGate = new Point(gBS, gBE);

            CSlider.Offset = originC;
            CSlider.TotalSize = sizeC;
            CSlider.TotalSlices = dimensionC;
            CSlider.CurrentSlice = pC;
            CSlider.CurrentGate = new Point(gCS, gCE);

            DSlider.Offset = originD;
            DSlider.TotalSize = sizeD;
            DSlider.TotalSlices = dimensionD;
            DSlider.CurrentSlice = pD;
            DSlider.CurrentGate = new Point(gDS, gDE);
        }

        /// <summary>
        /// Stores absolute coordinates only and does not move the sliders, so the values passed
        /// here are what Plane and Gate report until a slider raises PositionChanged.
        /// </summary>
        public void InitPositions(double pB, double gBS, double gBE, double pC, double gCS, double gCE,
                                  double pD, double gDS, double gDE)
        {
            planeB = pB;
            gateBS = gBS;
            gateBE = gBE;

            planeC = pC;
            gateCS = gCS;
            gateCE = gCE;

            planeD = pD;
            gateDS = gDS;
            gateDE = gDE;
        }

        /// <summary>
        /// Full-range start: every plane at slice 0 and every gate spanning 0 to count minus 1.
        /// With origin 10, size 50 and 101 slices, the gate indices are 0 and 100, and the stored
        /// positions are plane 10 and gate 10 to 60.
        /// </summary>
        public void InitState(double oB, double oC, double oD,
                              double sB, double sC, double sD,
                              int dB, int dC, int dD)
        {
            InitSizes(oB, oC, oD, sB, sC, sD, dB, dC, dD);

            // Reads dimensionB and the other counts from the fields, so it must follow InitSizes.
            InitPlaneGate(0, 0, dimensionB - 1, 0, 0, dimensionC - 1, 0, 0, dimensionD - 1);

            InitPositions(originB, originB, originB + sizeB,
                          originC, originC, originC + sizeC,
                          originD, originD, originD + sizeD);
        }

        /// <summary>
        /// Restores saved coordinates. They are turned into slice indices for the sliders, while
        /// the unrounded coordinates are kept for Plane and Gate.
        /// </summary>
        public void InitState(double oB, double oC, double oD,
                              double sB, double sC, double sD,
                              int dB, int dC, int dD,
                              double pB, double gBS, double gBE,
                              double pC, double gCS, double gCE,
                              double pD, double gDS, double gDE)
        {
            InitSizes(oB, oC, oD, sB, sC, sD, dB, dC, dD);

            // Slice spacing is size / (count - 1). Origin 10, size 50 and 101 slices give 0.5, so
            // a plane at 22.3 maps to 12.3 / 0.5 = 24.6, which rounds to 25. With a single slice
            // every position maps to slice 0.
            double bLenghtXYZ = dB == 1 ? double.PositiveInfinity : sB / (dB - 1);
            double cLenghtXYZ = dC == 1 ? double.PositiveInfinity : sC / (dC - 1);
            double dLenghtXYZ = dD == 1 ? double.PositiveInfinity : sD / (dD - 1);

            // Math.Round rounds halves to even, so a position exactly halfway lands on the even
            // slice: 24.5 gives 24 and 25.5 gives 26. A finite offset divided by the infinite
            // single-slice spacing gives 0.
            InitPlaneGate((int)Math.Round((pB - oB) / bLenghtXYZ),
                          (int)Math.Round((gBS - oB) / bLenghtXYZ), (int)Math.Round((gBE - oB) / bLenghtXYZ),
                          (int)Math.Round((pC - oC) / cLenghtXYZ),
                          (int)Math.Round((gCS - oC) / cLenghtXYZ), (int)Math.Round((gCE - oC) / cLenghtXYZ),
                          (int)Math.Round((pD - oD) / dLenghtXYZ),
                          (int)Math.Round((gDS - oD) / dLenghtXYZ), (int)Math.Round((gDE - oD) / dLenghtXYZ));

            // The raw coordinates are stored, not the snapped ones: a plane at 22.3 stays 22.3
            // even though its slider shows slice 25.
            InitPositions(pB, gBS, gBE, pC, gCS, gCE, pD, gDS, gDE);
        }

        /// <summary>
        /// These four methods only change the sliders' Enabled state; they leave the buttons and
        /// the freeze flags as they are.
        /// </summary>
        public void EnableOnlyBSlider()
        {
            BSlider.Enabled = true;
            CSlider.Enabled = false;
            DSlider.Enabled = false;
        }

        public void EnableOnlyCSlider()
        {
            BSlider.Enabled = false;
            CSlider.Enabled = true;
            DSlider.Enabled = false;
        }

        public void EnableOnlyDSlider()
        {
            BSlider.Enabled = false;
            CSlider.Enabled = false;
            DSlider.Enabled = true;
        }

        public void EnableBCDSliders()
        {
            BSlider.Enabled = true;
            CSlider.Enabled = true;
            DSlider.Enabled = true;
        }

        /// <summary>
        /// The next four methods only change the two buttons and leave the sliders alone.
        /// </summary>
        public void EnableOnlyNo()
        {
            PlaneButton.Enabled = false;
            GateButton.Enabled = false;
        }

        public void EnableOnlyPlane()
        {
            PlaneButton.Enabled = true;
            GateButton.Enabled = false;
        }

        public void EnableOnlyGated()
        {
            PlaneButton.Enabled = false;
            GateButton.Enabled = true;
        }

        public void EnablePlaneGated()
        {
            PlaneButton.Enabled = true;
            GateButton.Enabled = true;
        }

        /// <summary>
        /// Disables both buttons and the B slider, leaving C and D enabled.
        /// </summary>
        public void EnableOnlyCD()
        {
            PlaneButton.Enabled = false;
            GateButton.Enabled = false;
            BSlider.Enabled = false;
            CSlider.Enabled = true;
            DSlider.Enabled = true;
        }

        /// <summary>
        /// Turns off both buttons and the D slider and leaves only B and C usable.
        /// </summary>
        public void EnableOnlyBC()
        {
            PlaneButton.Enabled = false;
            GateButton.Enabled = false;
            BSlider.Enabled = true;
            CSlider.Enabled = true;
            DSlider.Enabled = false;
        }

        /// <summary>
        /// The freeze checks come first, so a frozen slider shows no menu for any mouse button.
        /// Only a right click opens the menu, at the mouse point in slider coordinates.
        /// </summary>
        private void BSlider_ContextMenuClick(object sender, MouseEventArgs e)
        {
            if (isFreezed || isBFreezed)
                return;
            if (e.Button == MouseButtons.Right)
            {
                BContextMenu.Show(BSlider, new Point(e.X,e.Y));
            }
        }

        private void CSlider_ContextMenuClick(object sender, MouseEventArgs e)
        {
            if (isFreezed || isCFreezed)
                return;
            if (e.Button == MouseButtons.Right)
            {
                CContextMenu.Show(CSlider, new Point(e.X, e.Y));
            }
        }

        private void DSlider_ContextMenuClick(object sender, MouseEventArgs e)
        {
            if (isFreezed || isDFreezed)
                return;
            if (e.Button == MouseButtons.Right)
            {
                DContextMenu.Show(DSlider, new Point(e.X, e.Y));
            }
        }

        public event Action<bool> BPlanesVisible;
        public event Action<bool> CPlanesVisible;
        public event Action<bool> DPlanesVisible;

        /// <summary>
        /// Flips the local flag and passes the new value to subscribers; the flag starts false, so
        /// the first click sends true.
        /// </summary>
        private void BVisibleItem_Click(object sender, EventArgs e)
        {
            bPlanesVisible = !bPlanesVisible;

            if (BPlanesVisible != null)
                BPlanesVisible(bPlanesVisible);
        }

        private void CVisibleItem_Click(object sender, EventArgs e)
        {
            cPlanesVisible = !cPlanesVisible;

            if (CPlanesVisible != null)
                CPlanesVisible(cPlanesVisible);
        }

        private void DVisibleItem_Click(object sender, EventArgs e)
        {
            dPlanesVisible = !dPlanesVisible;

            if (DPlanesVisible != null)
                DPlanesVisible(dPlanesVisible);
        }

        /// <summary>
        /// In plane mode the plane returns to slice 0. In every other state, including gate mode
        /// and the unchecked state after Reset, the gate spans the whole range from 0 to slice
        /// count minus 1.
        /// </summary>
        private void BResetItem_Click(object sender, EventArgs e)
        {
            if (PlaneButtonChecked)
                BSlider.CurrentSlice = 0;
            else
                BSlider.CurrentGate = new Point(0, dimensionB - 1);
        }

        private void CResetItem_Click(object sender, EventArgs e)
        {
            if (PlaneButtonChecked)
                CSlider.CurrentSlice = 0;
            else
                CSlider.CurrentGate = new Point(0, dimensionC - 1);
        }

        private void DResetItem_Click(object sender, EventArgs e)
        {
            if (PlaneButtonChecked)
                DSlider.CurrentSlice = 0;
            else
                DSlider.CurrentGate = new Point(0, dimensionD - 1);
        }

        /// <summary>
        /// Stretches each slider from the bottom of the Plane button to the control's bottom edge.
        /// With the designer height 698 and the button ending at 25 + 45 = 70, each slider is 628
        /// high.
        /// </summary>
        private void PlaneGateSlidersControl_SizeChanged(object sender, EventArgs e)
        {
            BSlider.Height = Height - PlaneButton.Bottom;
            CSlider.Height = Height - PlaneButton.Bottom;
            DSlider.Height = Height - PlaneButton.Bottom;
        }

        /// <summary>
        /// Arguments are the absolute start, the absolute end and the event's IsUpdating flag; in
        /// plane mode start and end carry the same plane position.
        /// </summary>
        public event Action<float, float, bool> BSliderChanging;
        public event Action<float, float, bool> CSliderChanging;
        public event Action<float, float, bool> DSliderChanging;

        /// <summary>
        /// The branch follows GateButtonChecked alone, so with neither button checked, as after
        /// Reset, a move counts as a plane change. Positions are shifted by originB before they are
        /// stored and, cast to float, before they are raised.
        /// </summary>
        private void BSlider_PositionChanged(object sender, SliceTrackBar.SliceChangedEventArgs e)
        {
            if (GateButtonChecked)
            {
                gateBS = e.StartPos + originB;
                gateBE = e.EndPos + originB;
                if (BSliderChanging != null)
                    BSliderChanging((float)(e.StartPos + originB), (float)(e.EndPos + originB), e.IsUpdating);
            }
            else
            {
                planeB = e.StartPos + originB;
                if (BSliderChanging != null)
                    BSliderChanging((float)(e.StartPos + originB), (float)(e.StartPos + originB), e.IsUpdating);
            }
        }
        private void CSlider_PositionChanged(object sender, SliceTrackBar.SliceChangedEventArgs e)
        {
            if (GateButtonChecked)
            {
                gateCS = e.StartPos + originC;
                gateCE = e.EndPos + originC;
                if (CSliderChanging != null)
                    CSliderChanging((float)(e.StartPos + originC), (float)(e.EndPos + originC), e.IsUpdating);
            }
            else
            {
                planeC = e.StartPos + originC;
                if (CSliderChanging != null)
                    CSliderChanging((float)(e.StartPos + originC), (float)(e.StartPos + originC), e.IsUpdating);
            }
        }
        private void DSlider_PositionChanged(object sender, SliceTrackBar.SliceChangedEventArgs e)
        {
            if (GateButtonChecked)
            {
                gateDS = e.StartPos + originD;
                gateDE = e.EndPos + originD;
                if (DSliderChanging != null)
                    DSliderChanging((float)(e.StartPos + originD), (float)(e.EndPos + originD), e.IsUpdating);
            }
            else
            {
                planeD = e.StartPos + originD;
                if (DSliderChanging != null)
                    DSliderChanging((float)(e.StartPos + originD), (float)(e.StartPos + originD), e.IsUpdating);
            }
        }

        /// <summary>
        /// False both in gate mode and when neither button is checked.
        /// </summary>
        public bool IsPlane { get { return PlaneButtonChecked; } }

        /// <summary>
        /// Returns the stored absolute doubles narrowed to float.
        /// </summary>
        public void Plane(out float bPlane, out float cPlane, out float dPlane)
        {
            bPlane = (float)planeB;
            cPlane = (float)planeC;
            dPlane = (float)planeD;
        }

        public void Gate(out float bsGate, out float beGate,
                         out float csGate, out float ceGate,
                         out float dsGate, out float deGate)
        {
            bsGate = (float)gateBS;
            beGate = (float)gateBE;
            csGate = (float)gateCS;
            ceGate = (float)gateCE;
            dsGate = (float)gateDS;
            deGate = (float)gateDE;
        }

        #region InitializeComponent
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a label docked on top, both buttons at y 25, and three 45-pixel-wide
        /// sliders side by side from y 70. Each slider's position and context-menu events are wired
        /// to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.PlaneGateLabel = new System.Windows.Forms.Label();
            this.GateButton = new System.Windows.Forms.Button();
            this.BSlider = new SliceTrackBar.SliceTrackBarControl();
            this.CSlider = new SliceTrackBar.SliceTrackBarControl();
            this.DSlider = new SliceTrackBar.SliceTrackBarControl();
            this.PlaneButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PlaneGateLabel
            // 
            this.PlaneGateLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PlaneGateLabel.Font = new System.Drawing.Font("Century Gothic", 10.66667F,
                                                               System.Drawing.FontStyle.Bold,
                                                               System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.PlaneGateLabel.Location = new System.Drawing.Point(0, 0);
            this.PlaneGateLabel.Name = "PlaneGateLabel";
            this.PlaneGateLabel.Size = new System.Drawing.Size(148, 20);
            this.PlaneGateLabel.TabIndex = 0;
            this.PlaneGateLabel.Text = "Plane/Gated";
            this.PlaneGateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GateButton
            // 
            this.GateButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.GateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GateButton.Image = global::ViewerControls.Properties.Resources.Gate;
            this.GateButton.Location = new System.Drawing.Point(76, 25);
            this.GateButton.Name = "GateButton";
            this.GateButton.Size = new System.Drawing.Size(65, 45);
            this.GateButton.TabIndex = 2;
            this.GateButton.UseVisualStyleBackColor = true;
            this.GateButton.Click += new System.EventHandler(this.GateButton_Click);
            // 
            // BSlider
            // 
            this.BSlider.BoundEndSlice = 100;
            this.BSlider.BoundStartSlice = 0;
            this.BSlider.CurrentGate = new System.Drawing.Point(0, 1);
            this.BSlider.CurrentSlice = 0;
            this.BSlider.Font = new System.Drawing.Font("Tahoma", 10.66667F,
                                                        System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BSlider.Location = new System.Drawing.Point(4, 70);
            this.BSlider.Name = "BSlider";
            this.BSlider.Offset = 0D;
            this.BSlider.Size = new System.Drawing.Size(45, 620);
            this.BSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            this.BSlider.SliderColor = System.Drawing.Color.Red;
            this.BSlider.TabIndex = 3;
            this.BSlider.TitelFont = new System.Drawing.Font("Century Gothic", 16F, System.Drawing.FontStyle.Bold,
                                                             System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BSlider.TitelText = "B";
            this.BSlider.TotalSize = 0D;
            this.BSlider.TotalSlices = 2;
            this.BSlider.WithBounds = false;
            this.BSlider.PositionChanged += new System.EventHandler<SliceTrackBar.SliceChangedEventArgs>(this.BSlider_PositionChanged);
            this.BSlider.ContextMenuClick += new System.Windows.Forms.MouseEventHandler(this.BSlider_ContextMenuClick);
            // 
            // CSlider
            // 
            this.CSlider.BoundEndSlice = 100;
            this.CSlider.BoundStartSlice = 0;
            this.CSlider.CurrentGate = new System.Drawing.Point(0, 1);
            this.CSlider.CurrentSlice = 0;
            this.CSlider.Font = new System.Drawing.Font("Tahoma", 10.66667F,
                                                        System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.CSlider.Location = new System.Drawing.Point(52, 70);
            this.CSlider.Name = "CSlider";
            this.CSlider.Offset = 0D;
            this.CSlider.Size = new System.Drawing.Size(45, 620);
            this.CSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            this.CSlider.SliderColor = System.Drawing.Color.Lime;
            this.CSlider.TabIndex = 4;
            this.CSlider.TitelFont = new System.Drawing.Font("Century Gothic", 16F, System.Drawing.FontStyle.Bold,
                                                             System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.CSlider.TitelText = "C";
            this.CSlider.TotalSize = 0D;
            this.CSlider.TotalSlices = 2;
            this.CSlider.WithBounds = false;
            this.CSlider.PositionChanged += new System.EventHandler<SliceTrackBar.SliceChangedEventArgs>(this.CSlider_PositionChanged);
            this.CSlider.ContextMenuClick += new System.Windows.Forms.MouseEventHandler(this.CSlider_ContextMenuClick);
            // 
            // DSlider
            // 
            this.DSlider.BoundEndSlice = 100;
            this.DSlider.BoundStartSlice = 0;
            this.DSlider.CurrentGate = new System.Drawing.Point(0, 1);
            this.DSlider.CurrentSlice = 0;
            this.DSlider.Font = new System.Drawing.Font("Tahoma", 10.66667F,
                                                        System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.DSlider.Location = new System.Drawing.Point(100, 70);
            this.DSlider.Name = "DSlider";
            this.DSlider.Offset = 0D;
            this.DSlider.Size = new System.Drawing.Size(45, 620);
            this.DSlider.SliceMode = SliceTrackBar.SliceMode.Gated;
            this.DSlider.SliderColor = System.Drawing.Color.Blue;
            this.DSlider.TabIndex = 5;
            this.DSlider.TitelFont = new System.Drawing.Font("Century Gothic", 16F, System.Drawing.FontStyle.Bold,
                                                             System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.DSlider.TitelText = "D";
            this.DSlider.TotalSize = 0D;
            this.DSlider.TotalSlices = 2;
            this.DSlider.WithBounds = false;
            this.DSlider.PositionChanged += new System.EventHandler<SliceTrackBar.SliceChangedEventArgs>(this.DSlider_PositionChanged);
            this.DSlider.ContextMenuClick += new System.Windows.Forms.MouseEventHandler(this.DSlider_ContextMenuClick);
            // 
            // PlaneButton
            // 
            this.PlaneButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.PlaneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PlaneButton.Image = global::ViewerControls.Properties.Resources.Plane;
            this.PlaneButton.Location = new System.Drawing.Point(7, 25);
            this.PlaneButton.Name = "PlaneButton";
            this.PlaneButton.Size = new System.Drawing.Size(65, 45);
            this.PlaneButton.TabIndex = 1;
            this.PlaneButton.UseVisualStyleBackColor = true;
            this.PlaneButton.Click += new System.EventHandler(this.PlaneButton_Click);
            // 
            // PlaneGateSlidersControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.DSlider);
            this.Controls.Add(this.CSlider);
            this.Controls.Add(this.BSlider);
            this.Controls.Add(this.GateButton);
            this.Controls.Add(this.PlaneButton);
            this.Controls.Add(this.PlaneGateLabel);
            this.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold,
                                                System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "PlaneGateSlidersControl";
            this.Size = new System.Drawing.Size(148, 698);
            this.SizeChanged += new System.EventHandler(this.PlaneGateSlidersControl_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Builds one two-item menu per slider, a visibility toggle and a reset; the texts are
        /// defaults that UpdateGuiLanguage replaces.
        /// </summary>
        private void InitializeContextMenu()
        {
            BVisibleItem = new ToolStripMenuItem();
            BVisibleItem.Name = "BVisibleItem";
            BVisibleItem.Size = new System.Drawing.Size(166, 22);
            BVisibleItem.Text = "B-Planes visibility";
            BVisibleItem.Click += this.BVisibleItem_Click;


            BResetItem = new ToolStripMenuItem();
            BResetItem.Name = "BResetItem";
            BResetItem.Size = new System.Drawing.Size(166, 22);
            BResetItem.Text = "Reset Values";
            BResetItem.Click += this.BResetItem_Click;

            BContextMenu = new ContextMenuStrip();
            BContextMenu.Items.AddRange(new ToolStripItem[] {BVisibleItem,BResetItem});
            BContextMenu.Name = "BContextMenu";
            BContextMenu.Size = new System.Drawing.Size(167, 48);

            CVisibleItem = new ToolStripMenuItem();
            CVisibleItem.Name = "CVisibleItem";
            CVisibleItem.Size = new System.Drawing.Size(167, 22);
            CVisibleItem.Text = "C-Planes visibility";
            CVisibleItem.Click += this.CVisibleItem_Click;

            CResetItem = new ToolStripMenuItem();
            CResetItem.Name = "CResetItem";
            CResetItem.Size = new System.Drawing.Size(167, 22);
            CResetItem.Text = "Reset Values";
            CResetItem.Click += this.CResetItem_Click;

            CContextMenu = new ContextMenuStrip();
            CContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { CVisibleItem, CResetItem });
            CContextMenu.Name = "CContextMenu";
            CContextMenu.Size = new System.Drawing.Size(168, 48);

            DVisibleItem = new ToolStripMenuItem();
            DVisibleItem.Name = "DVisibleItem";
            DVisibleItem.Size = new System.Drawing.Size(167, 22);
            DVisibleItem.Text = "D-Planes visibility";
            DVisibleItem.Click += this.DVisibleItem_Click;

            DResetItem = new ToolStripMenuItem();
            DResetItem.Name = "DResetItem";
            DResetItem.Size = new System.Drawing.Size(167, 22);
            DResetItem.Text = "Reset Values";
            DResetItem.Click += this.DResetItem_Click;

            DContextMenu = new ContextMenuStrip();
            DContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { DVisibleItem, DResetItem });
            DContextMenu.Name = "DContextMenu";
            DContextMenu.Size = new System.Drawing.Size(168, 48);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label PlaneGateLabel;
        private System.Windows.Forms.Button PlaneButton;
        private System.Windows.Forms.Button GateButton;
        private SliceTrackBar.SliceTrackBarControl BSlider;
        private SliceTrackBar.SliceTrackBarControl CSlider;
        private SliceTrackBar.SliceTrackBarControl DSlider;

        private System.Windows.Forms.ContextMenuStrip BContextMenu;
        private System.Windows.Forms.ContextMenuStrip CContextMenu;
        private System.Windows.Forms.ContextMenuStrip DContextMenu;
        private System.Windows.Forms.ToolStripMenuItem BVisibleItem;
        private System.Windows.Forms.ToolStripMenuItem BResetItem;
        private System.Windows.Forms.ToolStripMenuItem CVisibleItem;
        private System.Windows.Forms.ToolStripMenuItem CResetItem;
        private System.Windows.Forms.ToolStripMenuItem DVisibleItem;
        private System.Windows.Forms.ToolStripMenuItem DResetItem;
    }
}
