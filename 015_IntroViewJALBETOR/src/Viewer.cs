/*
 * Main window of the viewer. It builds the menu, slider, button and side panels, and hosts one
 * volume view and three scan views (B, C, D) in a shared view area. It forwards user actions to
 * the ViewerController, and the controller pushes load progress, finished data sets and rendered
 * bitmaps back through the public methods. InitWindows must run before the form is shown, because
 * Viewer_Shown wires events to the four windows and updates their language. A load runs from the
 * menu handler through LoadProgress, which a 500 ms timer polls, to LoadFinished, which picks the
 * first view and starts rendering. actualScan and ZoomType decide which windows get render
 * requests, resize handling and screenshots, and CheckBusyState mutes input after each request or
 * bitmap while any window is busy.
 */
#region Using directives

using Dictionary.Languages.Messages;
using GUiDictionary;
using RenderingPresentation;
using ScreenShot;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VolumeRenderEngine;
using ViewerControls;
using IntroView_JALBETOR.Properties;

#endregion

namespace IntroView_JALBETOR
{
    /// <summary>
    /// Form whose panels come from InitializeComponent and InitializeExpandedSettings in the
    /// constructor. Its four render windows are created later by InitWindows, and most handlers
    /// below dereference both groups without checking.
    /// </summary>
    public class Viewer : Form
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor. Loading, slider, rendering, zoom, mouse and screenshot
        /// actions are forwarded to it.
        /// </summary>
        private ViewerController formController;
        /// <summary>
        /// Splitters used only by the BCD layout: the vertical one splits the view area left and
        /// right, and each horizontal one splits its half top and bottom, giving a two-by-two grid.
        /// </summary>
        private SplitContainer verticalSplitter;
        private SplitContainer horizontalSplitterLeft;
        private SplitContainer horizontalSplitterRight;

        /// <summary>
        /// Layout now in the view area. Only the PrepareGuiFor methods set it; request routing,
        /// resize handling, zoom changes and screenshots read it. It keeps its enum default until
        /// the first Prepare call.
        /// </summary>
        private ActualScanEnum actualScan;

        /// <summary>
        /// The volume window is reused as the full view, as the BCD quadrant and as the small
        /// overview inside a scan window. A WinForms control has one parent at a time, so each
        /// placement moves it.
        /// </summary>
        private VolumeWindow volumeWindow;
        private ScanWindow bscanWindow;
        private ScanWindow cscanWindow;
        private ScanWindow dscanWindow;

        /// <summary>
        /// Guards AddProgreeBar and RemoveProgressBar so the shared progress bar is added to the
        /// view area at most once.
        /// </summary>
        private bool isProgressBarActive = false;
        private ProgressBarControl progressBar = new ProgressBarControl();

        /// <summary>
        /// Polls the load progress while a file loads. Viewer_Shown sets its interval, the loading
        /// handlers start it, and LoadTimer_Tick or LoadAbort stop it.
        /// </summary>
        protected Timer loadTimer = new Timer();

        /// <summary>
        /// Last progress stored by LoadProgress and shown by the timer. A value of exactly 100 ends
        /// the polling; a value that skips over 100 does not.
        /// </summary>
        protected int percentLoaded;
        protected string progressComment = "";

        /// <summary>
        /// Panel that fills the view area while loading, showing the file name and the percentage.
        /// </summary>
        private LoadControl load = new LoadControl();

        /// <summary>
        /// Direction and zoom pad laid over the volume window when moving is switched on. Its press
        /// and release events become fixed rotation and zoom steps.
        /// </summary>
        private VolumeMoveControl RotationZoom = new VolumeMoveControl();

        /// <summary>
        /// Zoom mode of the scan views, kept equal to the three windows' own ZoomType by
        /// SetZoomType.
        /// </summary>
        private ZoomTypeEnum ZoomType;
        /// <summary>
        /// True while the pad is shown, so a resize in the volume view knows to move it to the new
        /// corner.
        /// </summary>
        private bool isRotationZoomVisible = false;
        /// <summary>
        /// True while a defect or curve tool is active. Switching views with it set calls
        /// SwitchToRaycastIfNeeded, which reapplies the raycast-only restrictions.
        /// </summary>
        private bool defectOn = false;
        /// <summary>
        /// Set on a left, right or middle press in the volume window and cleared on release, so
        /// drags reach the controller only while such a button is held.
        /// </summary>
        private bool mouseButtonPressed = false;

        /// <summary>
        /// Title prefix. It must hold its final value before FileTitel is written, because
        /// FileTitel's getter strips the prefix built from the current value.
        /// </summary>
        protected string SoftwareName = "IntroView Concrete";
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the panels, picks the per-type name, icon and logo, and sets up the menu and
        /// settings. The render windows and event wiring come later in InitWindows and
        /// Viewer_Shown.
        /// </summary>
        public Viewer(ViewerController controller, ApplicationTypeEnum appType, DataTypesSupporting types, ActualLanguage language)
        {
            InitializeComponent();
            // Needs MenuContainer and the designer controls already created, because it rebuilds
            // panel 2 around the settings control. The metal type hides the zero-position choice;
            // the Russian release disables the language choice.
            InitializeExpandedSettings(appType == ApplicationTypeEnum.Metal, SetupSettings.IsRussianRelease);

            if (appType == ApplicationTypeEnum.Metal)
            {
                // The metal type has no Tgc control, so it is hidden for the whole session.
                Tgc.Visible = false;
            }

            formController = controller;

            // The three splitters stay fixed with a 1-pixel gray divider. Only
            // PrepareGuiForBCDScan adds them to the view area and fills their panels.
            verticalSplitter = new SplitContainer();
            horizontalSplitterLeft = new SplitContainer();
            horizontalSplitterRight = new SplitContainer();

            verticalSplitter.Orientation = Orientation.Vertical;
            verticalSplitter.BackColor = Color.LightGray;
            verticalSplitter.IsSplitterFixed = true;
            verticalSplitter.SplitterWidth = 1;
            verticalSplitter.Dock = DockStyle.Fill;
            verticalSplitter.Panel1.Controls.Add(horizontalSplitterLeft);
            verticalSplitter.Panel2.Controls.Add(horizontalSplitterRight);

            horizontalSplitterLeft.Orientation = Orientation.Horizontal;
            horizontalSplitterLeft.BackColor = Color.LightGray;
            horizontalSplitterLeft.IsSplitterFixed = true;
            horizontalSplitterLeft.SplitterWidth = 1;
            horizontalSplitterLeft.Dock = DockStyle.Fill;

            horizontalSplitterRight.Orientation = Orientation.Horizontal;
            horizontalSplitterRight.BackColor = Color.LightGray;
            horizontalSplitterRight.IsSplitterFixed = true;
            horizontalSplitterRight.SplitterWidth = 1;
            horizontalSplitterRight.Dock = DockStyle.Fill;
            
            // Subscribed before the other menu setup calls. The three values it delivers land in
            // ExpandedSettings, where CloseForm later reads them back.
            ExpandedMenu.RegValuesReadEvent += new Action<bool, ZeroPosition, int>(ExpandedMenu_RegValuesReadEvent);            
            ExpandedMenu.SetApplicationType(appType);
            ExpandedMenu.SetDataTypes(types);

            if (SetupSettings.IsRussianRelease)
            {
                ExpandedMenu.SetRussianRelease();
            }
            
            ExpandedSettings.CurrentLanguage = language;
            // The language is set on the settings control before the user color maps load.
            ThresholdOpacity.LoadUserColorMaps();

            // Concrete and metal each set their own name, icon, logo and load panel style. Any
            // other type keeps the default name and the designer's icon and logo.
            if (appType == ApplicationTypeEnum.Concrete)
            {
                SoftwareName = "IntroView Concrete";
                Icon = Resources.IVconcreteIcon_multi;
                ViewArea.BackgroundImage = Resources.IVconcreteLogo;
                load.SetConcrete();
            }

            if (appType == ApplicationTypeEnum.Metal)
            {
                SoftwareName = "IntroView Metal";
                Icon = Resources.IVmetalIcon;
                ViewArea.BackgroundImage = Resources.IVmetalLogo;
                load.SetMetal();
            }

            // Goes through the FileTitel setter, so the designer's placeholder text becomes just
            // the prefix with no file name.
            FileTitel = "";
            this.Load += new EventHandler(Viewer_Load);
        }

        private void Viewer_Load(object sender, EventArgs e)
        {
            // Scales the form font back to a 96 DPI basis. For example, an 11 px font at 120 DPI
            // becomes 11 * 96 / 120 = 8.8. At 96 DPI nothing changes.
            Graphics g = this.CreateGraphics();

            if (g.DpiX != 96)
            {
                Font = new Font(this.Font.FontFamily, this.Font.Size * 96 / g.DpiX);
            }
        }

        private void MenuContainer_Panel2_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the settings control 10 px from the right edge of panel 2, one pixel from the
            // top. For example, a panel 1133 wide with a 45-wide control puts it at x = 1133 - 10
            // - 45 = 1078. The null check covers resizes that happen while the constructor is
            // still running.
            if (ExpandedSettings != null)
                ExpandedSettings.Location = new Point(MenuContainer.Panel2.Width - 10 - ExpandedSettings.Width, 1);
        }

        /// <summary>
        /// Read-only view of the current layout; only the PrepareGuiFor methods change it.
        /// </summary>
        public ActualScanEnum ActualScan
        {
            get
            {
                return actualScan;
            }
        }

        /// <summary>
        /// The four DrawingAreaSize properties read the windows directly, so they throw
        /// NullReferenceException if read before InitWindows.
        /// </summary>
        public Size VolumeDrawingAreaSize
        {
            get
            {
                return volumeWindow.DrawingAreaSize;
            }
        }

        public Size BScanDrawingAreaSize
        {
            get
            {
                return bscanWindow.DrawingAreaSize;
            }
        }

        public Size CScanDrawingAreaSize
        {
            get
            {
                return cscanWindow.DrawingAreaSize;
            }
        }

        public Size DScanDrawingAreaSize
        {
            get
            {
                return dscanWindow.DrawingAreaSize;
            }
        }

        public void InitWindows(bool drawWatermark)
        {
            // Demo mode puts the button bar into its demo state, and each window draws the
            // watermark.
            if (drawWatermark)
            {
                Buttons.SetDemoMode();
            }

            volumeWindow = new VolumeWindow(drawWatermark);
            volumeWindow.BorderStyle = BorderStyle.Fixed3D;

            // Axis labels per scan: B shows X against Z, C shows X against Y, and D shows Y
            // against Z.
            bscanWindow = new ScanWindow(RenderingPresentation.ScanType.BScan, "X", "Z", drawWatermark);
            cscanWindow = new ScanWindow(RenderingPresentation.ScanType.CScan, "X", "Y", drawWatermark);
            dscanWindow = new ScanWindow(RenderingPresentation.ScanType.DScan, "Y", "Z", drawWatermark);
            // Copies the defect size threshold current at this moment. Later changes reach the
            // windows through ExpandedSettings_DefectSizeThresholdEvent.
            bscanWindow.DefectSizeThreshold = ExpandedSettings.DefectSizeThreshold;
            cscanWindow.DefectSizeThreshold = ExpandedSettings.DefectSizeThreshold;
            dscanWindow.DefectSizeThreshold = ExpandedSettings.DefectSizeThreshold;
        }

        public void SetCursorColors(ViewerControls.ColorMapStyle mapType)
        {
            // Two of the listed styles get a gray cursor line and the others black. A style not
            // listed leaves the line color as it was, and the label background is always set to
            // white.
            switch (mapType)
            {
                case ViewerControls.ColorMapStyle.Inder:
                    ColorCursorLine = Color.Black;
                    break;
                case ViewerControls.ColorMapStyle.Grey:
                    ColorCursorLine = Color.Black;
                    break;
                case ViewerControls.ColorMapStyle.Acs:
                    ColorCursorLine = Color.Gray;
                    break;
                case ViewerControls.ColorMapStyle.Olympus:
                    ColorCursorLine = Color.Gray;
                    break;
                case ViewerControls.ColorMapStyle.User:
                    ColorCursorLine = Color.Black;
                    break;
            }
            ColorCursorLabelBackground = Color.White;
        }

        private void Viewer_Shown(object sender, EventArgs e)
        {
            // Order matters: the texts are set, the poll interval is set to 500 ms, every handler
            // is attached, and the controls are disabled until a file finishes loading. AddEvents
            // dereferences the render windows, so InitWindows must already have run.
            UpdateGuiLanguage();
            loadTimer.Interval = 500;
            AddEvents();
            EnableGuiControls(false);
            System.Diagnostics.Trace.WriteLine("Window form run: OK");
        }

        /// <summary>
        /// Attaches every handler exactly once. Viewer_Shown is its only caller, so the form must
        /// not be shown twice or each action would be forwarded twice.
        /// </summary>
        private void AddEvents()
        {
            ExpandedMenu.FileLoading += new Action<string, string, string>(ExpandedMenu_FileLoading);
            ExpandedMenu.DataReloading += new Action<string>(ExpandedMenu_DataReloading);
            ExpandedMenu.FileSaving += new Action<string>(ExpandedMenu_FileSaving);
            ExpandedMenu.FileClosing += new Action(ExpandedMenu_FileClosing);
            ExpandedMenu.ApplicationClosing += new Action(ExpandedMenu_ApplicationClosing);

            Buttons.VolumeEnabling += new Action(Buttons_VolumeEnabling);
            Buttons.BScanEnabling += new Action(Buttons_BScanEnabling);
            Buttons.CScanEnabling += new Action(Buttons_CScanEnabling);
            Buttons.DScanEnabling += new Action(Buttons_DScanEnabling);
            Buttons.BCDEnabling += new Action(Buttons_BCDEnabling);

            Buttons.RaycastEnabling += new Action(Buttons_RaycastEnabling);
            Buttons.TextureEnabling += new Action(Buttons_TextureEnabling);
            Buttons.SurfaceEnabling += new Action(Buttons_SurfaceEnabling);

            Buttons.FitToScreenEnabling += new Action(Buttons_FitToScreenEnabling);
            Buttons.ProportionEnabling += new Action(Buttons_ProportionEnabling);

            Buttons.VolumeOverviewEnabling += new Action<bool>(Buttons_VolumeOverviewEnabling);
            Buttons.MovingEnabling += new Action<bool>(Buttons_MovingEnabling);
            Buttons.FullEnabling += new Action(Buttons_FullEnabling);
            Buttons.CutEnabling += new Action(Buttons_CutEnabling);
            Buttons.OriginSystemEnabling += new Action<bool>(Buttons_OriginSystemEnabling);

            Buttons.SyncCursorEnabling += new Action<bool>(Buttons_SyncCursorEnabling);
            Buttons.PositionCursorEnabling += new Action(Buttons_PositionCursorEnabling);
            Buttons.SizeCursorEnabling += new Action(Buttons_SizeCursorEnabling);

            Buttons.PositionDefectEnabling += new Action(Buttons_PositionDefectEnabling);
            Buttons.DistanceDefectEnabling += new Action(Buttons_DistanceDefectEnabling);
            Buttons.SizeDefectEnabling += new Action(Buttons_SizeDefectEnabling);
            Buttons.DefectDisabling += new Action(Buttons_DefectDisabling);

            Buttons.CurveEnabling += new Action<bool>(Buttons_CurveEnabling);

            Buttons.ScreenShotMaking += new Action(Buttons_ScreenShotMaking);

            // Called after the button handlers are attached.
            Buttons.ConnectEvents();

            ExpandedSettings.LanguageChangingEvent += new Action<ActualLanguage>(ExpandedSettings_LanguageChangingEvent);
            ExpandedSettings.DefectSizeThresholdEvent += new Action<int>(ExpandedSettings_DefectSizeThresholdEvent);

            PlaneGateSliders.PlaneEnabling += new Action(PlaneGateSliders_PlaneEnabling);
            PlaneGateSliders.GateEnabling += new Action(PlaneGateSliders_GateEnabling);
            PlaneGateSliders.BSliderChanging += new Action<float, float, Boolean>(PlaneGateSliders_BSliderChanging);
            PlaneGateSliders.CSliderChanging += new Action<float, float, Boolean>(PlaneGateSliders_CSliderChanging);
            PlaneGateSliders.DSliderChanging += new Action<float, float, Boolean>(PlaneGateSliders_DSliderChanging);
            PlaneGateSliders.BPlanesVisible += new Action<bool>(PlaneGateSliders_BPlanesVisible);
            PlaneGateSliders.CPlanesVisible += new Action<bool>(PlaneGateSliders_CPlanesVisible);
            PlaneGateSliders.DPlanesVisible += new Action<bool>(PlaneGateSliders_DPlanesVisible);

            ThresholdOpacity.ColorMapStyleChangedEvent += new Action<ViewerControls.ColorMapStyle>(ThresholdOpacity_ColorMapStyleChangedEvent);
            ThresholdOpacity.ThresholdChangedEvent += new Action<int, bool>(ThresholdOpacity_ThresholdChangedEvent);
            ThresholdOpacity.OpacityChangedEvent += new Action<int, bool>(ThresholdOpacity_OpacityChangedEvent);
            ThresholdOpacity.DefectThresholdChangedEvent += new Action<int, bool>(ThresholdOpacity_DefectThresholdChangedEvent);

            Gain.GainChangedEvent += new Action<int, bool>(Gain_GainChangedEvent);

            Tgc.TgcChangedEvent += new Action<int, bool>(Tgc_TgcChangedEvent);

            // The tick handler copies the stored progress into the load panel; it runs only while
            // the timer is started.
            loadTimer.Tick += new EventHandler(LoadTimer_Tick);

            RotationZoom.LeftButtonMove += new Action(RotationZoom_LeftButtonMove);
            RotationZoom.LeftButtonEnd += new Action(RotationZoom_LeftButtonEnd);
            RotationZoom.RightButtonMove += new Action(RotationZoom_RightButtonMove);
            RotationZoom.RightButtonEnd += new Action(RotationZoom_RightButtonEnd);
            RotationZoom.UpButtonMove += new Action(RotationZoom_UpButtonMove);
            RotationZoom.UpButtonEnd += new Action(RotationZoom_UpButtonEnd);
            RotationZoom.UpLeftButtonMove += new Action(RotationZoom_UpLeftButtonMove);
            RotationZoom.UpLeftButtonEnd += new Action(RotationZoom_UpLeftButtonEnd);
            RotationZoom.UpRightButtonMove += new Action(RotationZoom_UpRightButtonMove);
            RotationZoom.UpRightButtonEnd += new Action(RotationZoom_UpRightButtonEnd);
            RotationZoom.DownButtonMove += new Action(RotationZoom_DownButtonMove);
            RotationZoom.DownButtonEnd += new Action(RotationZoom_DownButtonEnd);
            RotationZoom.DownLeftButtonMove += new Action(RotationZoom_DownLeftButtonMove);
            RotationZoom.DownLeftButtonEnd += new Action(RotationZoom_DownLeftButtonEnd);
            RotationZoom.DownRightButtonMove += new Action(RotationZoom_DownRightButtonMove);
            RotationZoom.DownRightButtonEnd += new Action(RotationZoom_DownRightButtonEnd);
            RotationZoom.ZoomInButtonMove += new Action(RotationZoom_ZoomInButtonMove);
            RotationZoom.ZoomInButtonEnd += new Action(RotationZoom_ZoomInButtonEnd);
            RotationZoom.ZoomOutButtonMove += new Action(RotationZoom_ZoomOutButtonMove);
            RotationZoom.ZoomOutButtonEnd += new Action(RotationZoom_ZoomOutButtonEnd);

            ViewArea.SizeChanged += new EventHandler(ViewArea_SizeChanged);

            // Press, move and release in the volume window become controller drag calls, gated by
            // mouseButtonPressed.
            volumeWindow.VolumeMouseDown += new MouseEventHandler(VolumeWindow_VolumeMouseDown);
            volumeWindow.VolumeMouseMove += new MouseEventHandler(VolumeWindow_VolumeMouseMove);
            volumeWindow.VolumeMouseUp += new MouseEventHandler(VolumeWindow_VolumeMouseUp);

            // Wheel events are taken from the form itself and only their direction is forwarded.
            MouseWheel += new MouseEventHandler(Viewer_MouseWheel);

            // Each scan window reports cursor visibility, single and double cursor moves, cursor
            // value text and curve export. The handlers below mirror these into the other two
            // windows.
            bscanWindow.CursorShowing += new Action<bool>(BscanWindow_CursorShowing);
            cscanWindow.CursorShowing += new Action<bool>(CscanWindow_CursorShowing);
            dscanWindow.CursorShowing += new Action<bool>(DscanWindow_CursorShowing);

            bscanWindow.SingleCursorChanging += new Action<double, double>(BscanWindow_SingleCursorChanging);
            cscanWindow.SingleCursorChanging += new Action<double, double>(CscanWindow_SingleCursorChanging);
            dscanWindow.SingleCursorChanging += new Action<double, double>(DscanWindow_SingleCursorChanging);

            bscanWindow.DoubleCursorChanging += new Action<DoubleCursorEnum, double>(BscanWindow_DoubleCursorChanging);
            cscanWindow.DoubleCursorChanging += new Action<DoubleCursorEnum, double>(CscanWindow_DoubleCursorChanging);
            dscanWindow.DoubleCursorChanging += new Action<DoubleCursorEnum, double>(DscanWindow_DoubleCursorChanging);

            bscanWindow.CursorValueChanging += new Action<string>(BscanWindow_CursorValueChanging);
            cscanWindow.CursorValueChanging += new Action<string>(CscanWindow_CursorValueChanging);
            dscanWindow.CursorValueChanging += new Action<string>(DscanWindow_CursorValueChanging);

            bscanWindow.CurveExporting += new Action<List<CurveDescription>>(BscanWindow_CurveExporting);
            cscanWindow.CurveExporting += new Action<List<CurveDescription>>(CscanWindow_CurveExporting);
            dscanWindow.CurveExporting += new Action<List<CurveDescription>>(DscanWindow_CurveExporting);
        }

        private void ExpandedMenu_RegValuesReadEvent(bool isFull, ZeroPosition zeroPosition, int defectSizeTh)
        {
            // Stores the three values exactly as delivered; the zero position is translated to the
            // engine's enum only when the ZeroPosition property is read.
            ExpandedSettings.IsFullVizualization = isFull;
            ExpandedSettings.ZeroPositionState = zeroPosition;
            ExpandedSettings.DefectSizeThreshold = defectSizeTh;
        }

        public void CloseForm()
        {
            // Hands the menu the current language plus the same three values RegValuesReadEvent
            // delivered, so they round-trip through the menu.
            ExpandedMenu.Close(ExpandedSettings.CurrentLanguage, ExpandedSettings.IsFullVizualization,
                ExpandedSettings.ZeroPositionState, ExpandedSettings.DefectSizeThreshold);
        }

        protected string SoftwareTitel
        {
            get
            {
                // Name, " V", the main version and three spaces that separate the prefix from the
                // file name in the title bar.
                return SoftwareName + " V" + VersionGetter.VersionMain() + "   ";
            }
        }

        protected string FileTitel
        {
            get
            {
                // Removes every occurrence of the current prefix from the title, so the result is
                // only the file part. If SoftwareName changed after the title was set, the old
                // prefix would stay in the result.
                return this.Text.Replace(SoftwareTitel, "");
            }
            set
            {
                this.Text = SoftwareTitel + value;
            }
        } 

        /***************************************************************************/

        private void EnableGuiControls(bool bEnabled)
        {
            // Only the button bar, slider panel and side controls are toggled. The menu and
            // settings stay enabled, so a file can still be opened while these are off.
            Buttons.Enabled = bEnabled;
            PlaneGateSliders.Enabled = bEnabled;
            ThresholdOpacity.Enabled = bEnabled;
            Gain.Enabled = bEnabled;
            Tgc.Enabled = bEnabled;
        }

        private void PrepareGuiForClose()
        {
            // Returns the form to its empty state: title without a file, defect mode off, every
            // control reset to defaults, color map back to the Acs style, view area emptied and
            // all four windows reset.
            FileTitel = "";
            defectOn = false;
            PlaneGateSliders.Reset();
            // Leaves the slider panel with both plane and gate modes available for the next file.
            PlaneGateSliders.EnablePlaneGated();
            ExpandedMenu.DisableFileFunctions();
            Buttons.Reset();
            ThresholdOpacity.Reset();
            ThresholdOpacity.SetColorMapStyleAcs();
            Gain.Reset();
            Tgc.Reset();
            EnableGuiControls(false);
            ViewArea.Controls.Clear();
            volumeWindow.Reset();
            bscanWindow.Reset();
            cscanWindow.Reset();
            dscanWindow.Reset();

            // Forces a collection right after the windows are reset and the view area emptied.
            GC.Collect();

            // The controller's rendering is finished last, after the GUI no longer shows any
            // window.
            formController.FinishRendering();
        }

        private void PrepareGuiForLoading(string fileTitel)
        {
            // Unlike the close path, this sets the new title and puts the load panel into the view
            // area at 0 percent. Refresh paints it at once, before the caller starts the timer.
            FileTitel = fileTitel;
            defectOn = false;
            ViewArea.Controls.Clear();       
            EnableGuiControls(false);       
            // Zoom returns to fit-to-screen for every new file; this needs the scan windows to
            // exist.
            SetZoomType(ZoomTypeEnum.FitToScreen);
            load.SetFileName(fileTitel);
            load.SetLoadProgressInPercent(0, "");
            load.Dock = DockStyle.Fill;
            ViewArea.Controls.Add(load);
            Refresh();
        }

        /// <summary>
        /// Same resets as closing, but the title and file functions stay, so the current file's
        /// name appears on the load panel. The caller clears defectOn before calling this.
        /// </summary>
        private void PrepareGuiForReloading()
        {            
            EnableGuiControls(false);
            PlaneGateSliders.Reset();
            Buttons.Reset();
            ThresholdOpacity.Reset();
            ThresholdOpacity.SetColorMapStyleAcs();
            Gain.Reset();
            Tgc.Reset();
            ViewArea.Controls.Clear();
            volumeWindow.Reset();
            bscanWindow.Reset();
            cscanWindow.Reset();
            dscanWindow.Reset();
            SetZoomType(ZoomTypeEnum.FitToScreen);
            load.SetFileName(FileTitel);
            load.SetLoadProgressInPercent(0, "");
            load.Dock = DockStyle.Fill;
            ViewArea.Controls.Add(load);
            Refresh();
        }

        /// <summary>
        /// The volume window fills the view area alone. The overview and cursor tools are
        /// unavailable here, and moving is allowed.
        /// </summary>
        private void PrepareGuiForVolume()
        {
            actualScan = ActualScanEnum.Volume;          
            ViewArea.Controls.Clear();   
            ViewArea.Controls.Add(volumeWindow);
            volumeWindow.Dock = DockStyle.Fill;
            // Drops the direction pad; it comes back only through Buttons_MovingEnabling.
            volumeWindow.Controls.Remove(RotationZoom);
           
            PlaneGateSliders.EnableBCDSliders();
            // All three sliders are enabled because the full volume is shown.
            SwitchToRaycastIfNeeded();

            // Overview and moving are switched off. Only moving stays selectable, and zoom,
            // cursor, cursor sync and defect tools are disabled.
            Buttons.VolumeOverviewSwitchOff();
            Buttons.MovingSwitchOff();
            Buttons.VolumeOverveiwEnable(false);
            Buttons.MovingEnable(true);
            Buttons.ZoomEnable(false);
            Buttons.CursorEnable(false);
            Buttons.CursorSyncEnable(false);
            Buttons.DefectEnable(false);
        }

        /// <summary>
        /// The B-scan window fills the view area alone. Its cursors and curves and the readout are
        /// cleared so no values from the previous view remain.
        /// </summary>
        private void PrepareGuiForBScan()
        {
            actualScan = ActualScanEnum.BScan;          
            ViewArea.Controls.Clear();
            ViewArea.Controls.Add(bscanWindow);
            bscanWindow.Dock = DockStyle.Fill;
            // Takes out the small volume overview if it was placed inside this window.
            bscanWindow.Controls.Remove(volumeWindow);
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            volumeWindow.Controls.Remove(RotationZoom);

            // Only the B slider stays active.
            PlaneGateSliders.EnableOnlyBSlider();
            SwitchToRaycastIfNeeded();

            Buttons.VolumeOverviewSwitchOff();
            Buttons.MovingSwitchOff();
            // In a single-scan view the overview, zoom, cursor and defect tools are available, but
            // moving and cursor sync are not.
            Buttons.VolumeOverveiwEnable(true);
            Buttons.MovingEnable(false);
            Buttons.ZoomEnable(true);
            Buttons.CursorEnable(true);
            Buttons.CursorSyncEnable(false);
            Buttons.DefectEnable(true);
        }

        /// <summary>
        /// C-scan counterpart of PrepareGuiForBScan, with only the C slider active.
        /// </summary>
        private void PrepareGuiForCScan()
        {
            actualScan = ActualScanEnum.CScan;            
            ViewArea.Controls.Clear();
            ViewArea.Controls.Add(cscanWindow);
            cscanWindow.Dock = DockStyle.Fill;
            cscanWindow.Controls.Remove(volumeWindow);
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            volumeWindow.Controls.Remove(RotationZoom);

            PlaneGateSliders.EnableOnlyCSlider();
            SwitchToRaycastIfNeeded();

            Buttons.VolumeOverviewSwitchOff();
            Buttons.MovingSwitchOff();
            Buttons.VolumeOverveiwEnable(true);
            Buttons.MovingEnable(false);
            Buttons.ZoomEnable(true);
            Buttons.CursorEnable(true);
            Buttons.CursorSyncEnable(false);
            Buttons.DefectEnable(true);
        }

        /// <summary>
        /// D-scan counterpart of PrepareGuiForBScan, with only the D slider active.
        /// </summary>
        private void PrepareGuiForDScan()
        {
            actualScan = ActualScanEnum.DScan;          
            ViewArea.Controls.Clear();
            ViewArea.Controls.Add(dscanWindow);
            dscanWindow.Dock = DockStyle.Fill;
            dscanWindow.Controls.Remove(volumeWindow);
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            volumeWindow.Controls.Remove(RotationZoom);
            
            PlaneGateSliders.EnableOnlyDSlider();
            SwitchToRaycastIfNeeded();

            Buttons.VolumeOverviewSwitchOff();
            Buttons.MovingSwitchOff();
            Buttons.VolumeOverveiwEnable(true);
            Buttons.MovingEnable(false);
            Buttons.ZoomEnable(true);
            Buttons.CursorEnable(true);
            Buttons.CursorSyncEnable(false);
            Buttons.DefectEnable(true);
        }

        /// <summary>
        /// Shows all four windows at once: B top left, C bottom left, D top right and the volume
        /// bottom right.
        /// </summary>
        private void PrepareGuiForBCDScan()
        {
            actualScan = ActualScanEnum.BCDScan;
            ViewArea.Controls.Clear();

            ViewArea.Controls.Add(verticalSplitter);
            // Splits the view area in two equal halves, using integer division; a width of 953
            // puts the divider at 476.
            verticalSplitter.SplitterDistance = ViewArea.Width / 2;

            // The four panels are emptied first so each holds exactly its window after the adds
            // below.
            horizontalSplitterLeft.Panel1.Controls.Clear();
            horizontalSplitterLeft.Panel2.Controls.Clear();
            horizontalSplitterRight.Panel1.Controls.Clear();
            horizontalSplitterRight.Panel2.Controls.Clear();

            horizontalSplitterLeft.Panel1.Controls.Add(bscanWindow);
            horizontalSplitterLeft.Panel2.Controls.Add(cscanWindow);
            horizontalSplitterRight.Panel1.Controls.Add(dscanWindow);
            horizontalSplitterRight.Panel2.Controls.Add(volumeWindow);

            volumeWindow.Dock = DockStyle.Fill;
            bscanWindow.Dock = DockStyle.Fill;
            cscanWindow.Dock = DockStyle.Fill;
            dscanWindow.Dock = DockStyle.Fill;

            // Cursors, curves and the readout are cleared as in the single-scan layouts.
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            volumeWindow.Controls.Remove(RotationZoom);
            
            PlaneGateSliders.EnableBCDSliders();
            SwitchToRaycastIfNeeded();

            Buttons.VolumeOverviewSwitchOff();
            Buttons.MovingSwitchOff();
            // Only this layout enables cursor sync. The overview is off because the volume already
            // has its own quadrant, and moving is allowed.
            Buttons.VolumeOverveiwEnable(false);
            Buttons.MovingEnable(true);
            Buttons.ZoomEnable(true);
            Buttons.CursorEnable(true);
            Buttons.CursorSyncEnable(true);
            Buttons.DefectEnable(true);
        }

        /***************************************************************************/

        public void AddProgreeBar(string text)
        {
            // A second call while the bar is shown does nothing, including not changing its text.
            if (!isProgressBarActive)
            {
                ViewArea.Controls.Add(progressBar);
                // Centers the bar in the view area. For example, an area of 953 x 677 and a bar of
                // 300 x 50 give (476 - 150, 338 - 25) = (326, 313).
                progressBar.Location = new Point(ViewArea.Width / 2 - progressBar.Width / 2, ViewArea.Height / 2 - progressBar.Height / 2);
                progressBar.BringToFront();
                progressBar.Text = text;
                isProgressBarActive = true;
            }
        }

        public void RemoveProgressBar()
        {
            if (isProgressBarActive)
            {
                ViewArea.Controls.Remove(progressBar);
            }
            // The flag is cleared even when no bar was shown.
            isProgressBarActive = false;
        }

        /***************************************************************************/

        private VolumeRenderEngine.ZeroPositionEnum ZeroPosition
        {
            get
            {
                // Maps the settings choice to the engine's enum. Object maps to Edge, and any
                // value not listed also falls back to Edge.
                switch (ExpandedSettings.ZeroPositionState)
                {
                    case ViewerControls.ZeroPosition.Object:
                        return global::VolumeRenderEngine.ZeroPositionEnum.Edge;
                    case ViewerControls.ZeroPosition.Center:
                        return global::VolumeRenderEngine.ZeroPositionEnum.Center;
                    case ViewerControls.ZeroPosition.Sensor:
                        return global::VolumeRenderEngine.ZeroPositionEnum.Sensor;
                    default:
                        return global::VolumeRenderEngine.ZeroPositionEnum.Edge;
                }
            }
        }

        /***************************************************************************/

        private void ExpandedMenu_FileLoading(string fileTitel, string fileName, string scanItem)
        {
            // The controller is told to load before the old GUI is torn down. The teardown also
            // ends the previous rendering, and only then are the load panel and the polling timer
            // started.
            formController.FileLoading(fileTitel, fileName, scanItem, ExpandedSettings.IsFullVizualization,
                ZeroPosition);
            PrepareGuiForClose();
            PrepareGuiForLoading(fileTitel);            
            loadTimer.Start();
        }

        public void LoadProgress(int newPercentLoaded, string percentComment)
        {
            // Only stores the values; LoadTimer_Tick shows them on its next tick.
            percentLoaded = newPercentLoaded;
            progressComment = percentComment;
        }

        private void LoadTimer_Tick(object sender, EventArgs e)
        {
            // Each tick shows the stored progress, so the load panel lags the real value by up to
            // one interval.
            load.SetLoadProgressInPercent(percentLoaded, progressComment);

            // Exactly 100 stops the polling and clears the stored values, so a later load starts
            // from 0. The load panel then shows its own bar until LoadFinished removes it.
            if (percentLoaded == 100)
            {
                loadTimer.Stop();
                percentLoaded = 0;
                progressComment = "";
                load.AddProgressBar();
            }
        }

        /// <summary>
        /// Called once a data set is loaded. Resets the panel values, enables the controls, sizes
        /// the scan windows, chooses the first view from the data set's flags, and only then starts
        /// rendering.
        /// </summary>
        public void LoadFinished(DataSetInfo dsf, bool bResetZeroPosition)
        {
            load.RemoveProgressBar();
            // When requested, the zero position falls back to the center. ZeroPosition then maps
            // it to the engine's Center.
            if (bResetZeroPosition)
                ExpandedSettings.ZeroPositionState = ViewerControls.ZeroPosition.Center;

            // Sizes and spacing fill the readout panel, and the sliders get each axis's origin,
            // size and dimension.
            DataSetInfo.SetSizeInfo(dsf.SizeX, dsf.SizeY, dsf.SizeZ, dsf.SpacingX, dsf.SpacingY, dsf.SpacingZ);
            PlaneGateSliders.InitState(dsf.OriginB, dsf.OriginC, dsf.OriginD, dsf.SizeB, dsf.SizeC, dsf.SizeD,
                dsf.DimensionB, dsf.DimensionC, dsf.DimensionD);
            // Every new data set starts at threshold 0, opacity 0, defect threshold 50, gain 0 and
            // Tgc 0, with all three side controls in MIP mode.
            ThresholdOpacity.Threshold = 0;
            ThresholdOpacity.Opacity = 0;
            ThresholdOpacity.ThresholdDefect = 50;
            ThresholdOpacity.ActivateMIPmode();
            Gain.Gain = 0;
            Gain.ActivateMIPmode();
            Tgc.TGC = 0;
            Tgc.ActivateMIPmode();

            ExpandedMenu.EnableButtons();
            ExpandedMenu.EnableFileFunctions();
            EnableGuiControls(true);

            // The B and C windows flip their first axis unless the data set is flagged IsLower,
            // while the D window never flips. B uses D and C ranges, C uses D and B, and D uses B
            // and C.
            bscanWindow.SetSizes(!dsf.IsLower, dsf.OriginD, dsf.SizeD, false, dsf.OriginC, dsf.SizeC);
            cscanWindow.SetSizes(!dsf.IsLower, dsf.OriginD, dsf.SizeD, false, dsf.OriginB, dsf.SizeB);
            dscanWindow.SetSizes(false, dsf.OriginB, dsf.SizeB, false, dsf.OriginC, dsf.SizeC);

            ViewArea.BackColor = Color.LightGray;

            // The checks run in this order, so a data set flagged both as one X slice and as one Z
            // slice is shown as a B-scan. In the one-slice cases only the two sliders across the
            // slice stay enabled.
            if (dsf.IsOneSliceX)
            {
                PrepareGuiForBScan();

                bscanWindow.ResetRotation();
                bscanWindow.RotationEnabled = true;
                bscanWindow.SetProjectionWhole();

                Buttons.SliceState();
                PlaneGateSliders.EnableOnlyCD();
            }
            else if (dsf.IsOneSliceZ)
            {
                PrepareGuiForDScan();
                
                dscanWindow.ResetRotation();
                dscanWindow.RotationEnabled = true;
                dscanWindow.SetProjectionWhole();
               
                Buttons.SliceState();
                PlaneGateSliders.EnableOnlyBC();
            }
            else if (dsf.IsNoVolume)
            {
                // Without a volume the B-scan is shown, and the buttons switch to their no-volume
                // state.
                PrepareGuiForBScan();

                bscanWindow.ResetRotation();
                bscanWindow.RotationEnabled = true;
                bscanWindow.SetProjectionWhole();

                Buttons.NoVolumeState();
            }
            else
            {
                // A normal volume opens in the volume view with the buttons in their initial
                // state.
                PrepareGuiForVolume();
                                
                volumeWindow.SetVolumeSize();

                Buttons.InitState();
            }
            // Rendering starts only after the view and the windows are in place.
            formController.StartRendering(dsf);
        }

        public void LoadAbort(bool bReport)
        {
            // The error dialog is modal, so the reset below runs only after the user closes it.
            if (bReport)
                new ErrorForm(GuiResource.MessageWrongFileFormat).ShowDialog();

            loadTimer.Stop();
            ExpandedMenu.EnableButtons();
            // The menu buttons come back, but the file functions stay off because no file is
            // loaded.
            ExpandedMenu.DisableFileFunctions();
            PrepareGuiForClose();
        }

        private void ExpandedMenu_FileClosing()
        {
            DataSetInfo.Reset();
            // The white background shows the logo again, in contrast to the light gray used while
            // data is shown.
            ViewArea.BackColor = Color.White;
            PrepareGuiForClose();
            // The controller is told last, after the GUI is reset.
            formController.FileClosing();
        }

        private void ExpandedMenu_DataReloading(string scanItem)
        {
            // Reloads the current file with the current full-visualization and zero-position
            // settings. Unlike opening a file, there is no close step, so the title and file
            // functions stay.
            formController.FileReloading(scanItem, ExpandedSettings.IsFullVizualization, ZeroPosition);
            defectOn = false;
            PrepareGuiForReloading();
            loadTimer.Start();
        }

        private void ExpandedMenu_FileSaving(string fileName)
        {
            formController.FileSaving(fileName);
        }

        private void ExpandedMenu_ApplicationClosing()
        {            
            // Exits without calling CloseForm on this path.
            Application.Exit();
        }

        /***************************************************************************/

        private void Buttons_VolumeEnabling()
        {
            // The readout is cleared and the volume resized to the view area before the controller
            // switches views.
            PrepareGuiForVolume();
            DataSetInfo.ResetInfo();
            volumeWindow.SetVolumeSize();
            formController.VolumeEnabling();
        }

        /// <summary>
        /// Each single-scan switch resets the window's rotation, allows rotation, applies the
        /// current zoom mode and then asks the controller for a new image.
        /// </summary>
        private void Buttons_BScanEnabling()
        {
            PrepareGuiForBScan();
           
            bscanWindow.ResetRotation();
            bscanWindow.RotationEnabled = true;
            // Fit-to-screen shows the whole projection. Proportional uses the scale the window
            // computes for itself, and any other mode leaves the projection as it is.
            switch (ZoomType)
            {
                case ZoomTypeEnum.FitToScreen:
                    bscanWindow.SetProjectionWhole();
                    break;
                case ZoomTypeEnum.Proportional:
                    bscanWindow.SetProjectionScale(bscanWindow.ComputeProjectionScale());
                    break;
            }

            formController.BScanZoom();
        }

        /// <summary>
        /// C-scan counterpart of Buttons_BScanEnabling.
        /// </summary>
        private void Buttons_CScanEnabling()
        {
            PrepareGuiForCScan();
            
            cscanWindow.ResetRotation();
            cscanWindow.RotationEnabled = true;
            switch (ZoomType)
            {
                case ZoomTypeEnum.FitToScreen:
                    cscanWindow.SetProjectionWhole();
                    break;
                case ZoomTypeEnum.Proportional:
                    cscanWindow.SetProjectionScale(cscanWindow.ComputeProjectionScale());
                    break;
            }

            formController.CScanZoom();
        }

        /// <summary>
        /// D-scan counterpart of Buttons_BScanEnabling.
        /// </summary>
        private void Buttons_DScanEnabling()
        {
            PrepareGuiForDScan();
            
            dscanWindow.ResetRotation();
            dscanWindow.RotationEnabled = true;
            switch (ZoomType)
            {
                case ZoomTypeEnum.FitToScreen:
                    dscanWindow.SetProjectionWhole();
                    break;
                case ZoomTypeEnum.Proportional:
                    dscanWindow.SetProjectionScale(dscanWindow.ComputeProjectionScale());
                    break;
            }

            formController.DScanZoom();
        }

        /// <summary>
        /// In BCD the three scan windows reset rotation and have it disabled, so the quadrants stay
        /// aligned.
        /// </summary>
        private void Buttons_BCDEnabling()
        {
            PrepareGuiForBCDScan();  
            
            volumeWindow.SetVolumeSize();
            bscanWindow.ResetRotation();
            cscanWindow.ResetRotation();
            dscanWindow.ResetRotation();
            bscanWindow.RotationEnabled = false;
            cscanWindow.RotationEnabled = false;
            dscanWindow.RotationEnabled = false;
            switch (ZoomType)
            {
                case ZoomTypeEnum.FitToScreen:
                    bscanWindow.SetProjectionWhole();
                    cscanWindow.SetProjectionWhole();
                    dscanWindow.SetProjectionWhole();
                    break;
                case ZoomTypeEnum.Proportional:
                    // Proportional mode uses one shared scale, the largest of the three. For
                    // example, 0.8, 1.2 and 1.0 give 1.2 for all three windows.
                    double scale = bscanWindow.ComputeProjectionScale();
                    scale = Math.Max(scale, cscanWindow.ComputeProjectionScale());
                    scale = Math.Max(scale, dscanWindow.ComputeProjectionScale());
                    bscanWindow.SetProjectionScale(scale);
                    cscanWindow.SetProjectionScale(scale);
                    dscanWindow.SetProjectionScale(scale);
                    break;
            }

            formController.BCDZoom();
        }

        /***************************************************************************/

        private void Buttons_RaycastEnabling()
        {
            // Each render mode switches the three side controls to its matching mode before the
            // controller is told. The current plane-or-gate state is passed along.
            ThresholdOpacity.ActivateMIPmode();
            Gain.ActivateMIPmode();
            Tgc.ActivateMIPmode();
            formController.RaycastEnabling(PlaneGateSliders.IsPlane);
        }

        private void Buttons_TextureEnabling()
        {
            ThresholdOpacity.ActivateT3Dmode();
            Gain.ActivateT3Dmode();
            Tgc.ActivateT3Dmode();
            formController.TextureEnabling(PlaneGateSliders.IsPlane);
        }

        private void Buttons_SurfaceEnabling()
        {
            ThresholdOpacity.ActivateISOmode();
            Gain.ActivateISOmode();
            Tgc.ActivateISOmode();
            formController.SurfaceEnabling(PlaneGateSliders.IsPlane);
        }

        /// <summary>
        /// Used by each view switch so that, while defect mode is on, the raycast-only restriction
        /// and the defect modes of the side controls come back.
        /// </summary>
        private void SwitchToRaycastIfNeeded()
        {
            if (defectOn)
            {
                Buttons.SetGuiToRaycastOnly();
                ThresholdOpacity.ActivateDefectUpMode();
                Gain.ActivateDefectUpMode();                
            }
        }

        /***************************************************************************/

        private void SetZoomType(ZoomTypeEnum type)
        {
            // One place sets the mode for the form and all three scan windows, so the windows
            // never disagree.
            ZoomType = type;
            bscanWindow.ZoomType = type;
            cscanWindow.ZoomType = type;
            dscanWindow.ZoomType = type;
        }

        private void Buttons_FitToScreenEnabling()
        {
            SetZoomType(ZoomTypeEnum.FitToScreen);
            // Cursors, curves and the readout are cleared because the projection changes.
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            // Nothing is recomputed in the volume view. BCD also resizes the volume quadrant
            // before the scans are refit.
            switch (actualScan)
            {
                case ActualScanEnum.Volume:
                    break;
                case ActualScanEnum.BScan:
                    bscanWindow.SetProjectionWhole();
                    formController.BScanZoom();
                    break;
                case ActualScanEnum.CScan:
                    cscanWindow.SetProjectionWhole();
                    formController.CScanZoom();
                    break;
                case ActualScanEnum.DScan:
                    dscanWindow.SetProjectionWhole();
                    formController.DScanZoom();
                    break;
                case ActualScanEnum.BCDScan:
                    volumeWindow.SetVolumeSize();
                    bscanWindow.SetProjectionWhole();
                    cscanWindow.SetProjectionWhole();
                    dscanWindow.SetProjectionWhole();
                    formController.BCDZoom();
                    break;
            }
        }

        private void Buttons_ProportionEnabling()
        {
            // Same flow as fit-to-screen, but each window gets a computed scale. In BCD all three
            // share the largest one.
            SetZoomType(ZoomTypeEnum.Proportional);
            ClearCursors(true);
            DataSetInfo.ResetInfo();
            switch (actualScan)
            {
                case ActualScanEnum.Volume:
                    break;
                case ActualScanEnum.BScan:
                    bscanWindow.SetProjectionScale(bscanWindow.ComputeProjectionScale());
                    formController.BScanZoom();
                    break;
                case ActualScanEnum.CScan:
                    cscanWindow.SetProjectionScale(cscanWindow.ComputeProjectionScale());
                    formController.CScanZoom();
                    break;
                case ActualScanEnum.DScan:
                    dscanWindow.SetProjectionScale(dscanWindow.ComputeProjectionScale());
                    formController.DScanZoom();
                    break;
                case ActualScanEnum.BCDScan:
                    volumeWindow.SetVolumeSize();
                    double scale = bscanWindow.ComputeProjectionScale();
                    scale = Math.Max(scale, cscanWindow.ComputeProjectionScale());
                    scale = Math.Max(scale, dscanWindow.ComputeProjectionScale());
                    bscanWindow.SetProjectionScale(scale);
                    cscanWindow.SetProjectionScale(scale);
                    dscanWindow.SetProjectionScale(scale);
                    formController.BCDZoom();
                    break;
            }
        }

        private void Buttons_VolumeOverviewEnabling(bool enabled)
        {
            // The host is the window of the current single-scan view. It stays the volume window
            // only in the volume and BCD layouts, where the Prepare methods disable the overview
            // button.
            RenderWindow window = volumeWindow;
            switch (actualScan)
            {
                case ActualScanEnum.BScan:
                    window = bscanWindow;
                    break;
                case ActualScanEnum.CScan:
                    window = cscanWindow;
                    break;
                case ActualScanEnum.DScan:
                    window = dscanWindow;
                    break;
            }

            if (enabled)
            {
                // Showing the overview also enables the moving button so the small volume can be
                // turned.
                Buttons.MovingEnable(true);
                window.Controls.Add(volumeWindow);
                volumeWindow.Dock = DockStyle.None;
                // The overview is a 300 x 300 box in the host's bottom-right corner; a host of 953
                // x 677 places it at (653, 377).
                volumeWindow.Size = new Size(300, 300);
                volumeWindow.SetVolumeSize();
                volumeWindow.Location = new Point(window.Width - 300, window.Height - 300);
                volumeWindow.BringToFront();
            }
            else
            {
                // Hiding only detaches the volume window; the next Prepare or volume switch
                // reattaches it where needed.
                window.Controls.Remove(volumeWindow);
            }

            formController.VolumeOverviewEnabling(enabled);
        }

        private void Buttons_MovingEnabling(bool enabled)
        {
            // Recorded so ViewArea_SizeChanged keeps the pad in the corner.
            isRotationZoomVisible = enabled;
            if (enabled)
            {
                volumeWindow.Controls.Add(RotationZoom);
                RotationZoom.Dock = DockStyle.None;
                RotationZoom.Size = new Size(150, 150);
                // The pad is 150 x 150 in the volume window's bottom-right corner, drawn above the
                // image.
                RotationZoom.Location = new Point(volumeWindow.Width - 150, volumeWindow.Height - 150);
                RotationZoom.BringToFront();
            }
            else
            {
                volumeWindow.Controls.Remove(RotationZoom);
            }
        }

        private void Buttons_FullEnabling()
        {
            // Full, cut and origin-system choices go straight to the controller; the form keeps no
            // state for them.
            formController.FullEnabling();
        }

        private void Buttons_CutEnabling()
        {
            formController.CutEnabling();
        }

        private void Buttons_OriginSystemEnabling(bool enabled)
        {
            formController.OriginSystemEnabling(enabled);
        }

        /***************************************************************************/

        private void Buttons_PositionCursorEnabling()
        {
            // Position cursors switch all three scan windows to single cursors; size cursors
            // switch them to double cursors.
            bscanWindow.SetSingleCursors();
            cscanWindow.SetSingleCursors();
            dscanWindow.SetSingleCursors();
        }

        private void Buttons_SizeCursorEnabling()
        {
            bscanWindow.SetDoubleCursors();
            cscanWindow.SetDoubleCursors();
            dscanWindow.SetDoubleCursors();
        }

        private void Buttons_SyncCursorEnabling(bool enabled)
        {
            bool redrawNeeded = false;

            // SynchronizeCursor is called first on each line, so all three windows are told even
            // after one returns true.
            redrawNeeded = bscanWindow.SynchronizeCursor(enabled) || redrawNeeded;
            redrawNeeded = cscanWindow.SynchronizeCursor(enabled) || redrawNeeded;
            redrawNeeded = dscanWindow.SynchronizeCursor(enabled) || redrawNeeded;
            // Only enabling with at least one window asking for it makes all cursors visible and
            // resets them. The readout then shows X from D, Y from B and Z from C.
            if (enabled && redrawNeeded)
            {
                bscanWindow.ShowCursor(true);
                cscanWindow.ShowCursor(true);
                dscanWindow.ShowCursor(true);
                bscanWindow.ResetSingleCursor();
                cscanWindow.ResetSingleCursor();
                dscanWindow.ResetSingleCursor();
                bscanWindow.ResetDoubleCursor();
                cscanWindow.ResetDoubleCursor();
                dscanWindow.ResetDoubleCursor();

                DataSetInfo.SetXInfo(dscanWindow.CursorValueString);
                DataSetInfo.SetYInfo(bscanWindow.CursorValueString);
                DataSetInfo.SetZInfo(cscanWindow.CursorValueString);
            }
        }

        /// <summary>
        /// Showing or hiding the B cursor resets the Y part of the C cursors and the X part of the
        /// D cursors. Both windows follow its visibility.
        /// </summary>
        private void BscanWindow_CursorShowing(bool toShow)
        {
            cscanWindow.ResetSingleCursorY();
            cscanWindow.ResetDoubleCursorY();
            cscanWindow.ShowCursor(toShow);
            dscanWindow.ResetSingleCursorX();
            dscanWindow.ResetDoubleCursorX();
            dscanWindow.ShowCursor(toShow);
        }

        /// <summary>
        /// The C cursor drives the Y part of both the B and the D cursors.
        /// </summary>
        private void CscanWindow_CursorShowing(bool toShow)
        {
            bscanWindow.ResetSingleCursorY();
            bscanWindow.ResetDoubleCursorY();
            bscanWindow.ShowCursor(toShow);
            dscanWindow.ResetSingleCursorY();
            dscanWindow.ResetDoubleCursorY();
            dscanWindow.ShowCursor(toShow);
        }

        /// <summary>
        /// The D cursor drives the X part of both the B and the C cursors.
        /// </summary>
        private void DscanWindow_CursorShowing(bool toShow)
        {
            bscanWindow.ResetSingleCursorX();
            bscanWindow.ResetDoubleCursorX();
            bscanWindow.ShowCursor(toShow);
            cscanWindow.ResetSingleCursorX();
            cscanWindow.ResetDoubleCursorX();
            cscanWindow.ShowCursor(toShow);
        }

        /// <summary>
        /// Axis mapping: B's X becomes C's X, and B's Y becomes D's Y.
        /// </summary>
        private void BscanWindow_SingleCursorChanging(double newLocationX, double newLocationY)
        {
            double actX = newLocationX;
            double actY = newLocationY;
            cscanWindow.SingleCursorX = actX;
            dscanWindow.SingleCursorY = actY;
        }

        /// <summary>
        /// C's X becomes B's X, and C's Y becomes D's X.
        /// </summary>
        private void CscanWindow_SingleCursorChanging(double newLocationX, double newLocationY)
        {
            double actX = newLocationX;
            double actY = newLocationY;
            bscanWindow.SingleCursorX = actX;
            dscanWindow.SingleCursorX = actY;
        }

        /// <summary>
        /// D's Y becomes B's Y, and D's X becomes C's Y.
        /// </summary>
        private void DscanWindow_SingleCursorChanging(double newLocationX, double newLocationY)
        {
            double actX = newLocationX;
            double actY = newLocationY;
            bscanWindow.SingleCursorY = actY;
            cscanWindow.SingleCursorY = actX;
        }

        /// <summary>
        /// The left and right edges of B move the C window's left and right. B's top and bottom
        /// move D's top and bottom.
        /// </summary>
        private void BscanWindow_DoubleCursorChanging(DoubleCursorEnum cursor, double newLocation)
        {
            switch (cursor)
            {
                case DoubleCursorEnum.Left:
                    cscanWindow.DoubleCursorLeft = newLocation;
                    break;
                case DoubleCursorEnum.Right:
                    cscanWindow.DoubleCursorRight = newLocation;
                    break;
                case DoubleCursorEnum.Top:
                    dscanWindow.DoubleCursorTop = newLocation;
                    break;
                case DoubleCursorEnum.Bottom:
                    dscanWindow.DoublrCursorBottom = newLocation;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// C's left and right move B's left and right. C's top and bottom move D's left and right.
        /// </summary>
        private void CscanWindow_DoubleCursorChanging(DoubleCursorEnum cursor, double newLocation)
        {
            switch (cursor)
            {
                case DoubleCursorEnum.Left:
                    bscanWindow.DoubleCursorLeft = newLocation;
                    break;
                case DoubleCursorEnum.Right:
                    bscanWindow.DoubleCursorRight = newLocation;
                    break;
                case DoubleCursorEnum.Top:
                    dscanWindow.DoubleCursorLeft = newLocation;
                    break;
                case DoubleCursorEnum.Bottom:
                    dscanWindow.DoubleCursorRight = newLocation;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// D's left and right move C's top and bottom. D's top and bottom move B's top and bottom.
        /// </summary>
        private void DscanWindow_DoubleCursorChanging(DoubleCursorEnum cursor, double newLocation)
        {
            switch (cursor)
            {
                case DoubleCursorEnum.Left:
                    cscanWindow.DoubleCursorTop = newLocation;
                    break;
                case DoubleCursorEnum.Right:
                    cscanWindow.DoublrCursorBottom = newLocation;
                    break;
                case DoubleCursorEnum.Top:
                    bscanWindow.DoubleCursorTop = newLocation;
                    break;
                case DoubleCursorEnum.Bottom:
                    bscanWindow.DoublrCursorBottom = newLocation;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each scan window owns one readout axis: B writes Y, C writes Z and D writes X.
        /// </summary>
        private void BscanWindow_CursorValueChanging(string cursorValueString)
        {
            // An empty value means the cursor left the image. With sync on the whole readout is
            // cleared; otherwise only this window's axis is.
            if (cursorValueString == "")
            {
                if (Buttons.IsSync())
                    DataSetInfo.ResetInfo();
                else
                    DataSetInfo.ResetYInfo();
            }
            else
            {
                // With synchronized cursors in BCD all three axes are refreshed together.
                // Elsewhere only this window's axis changes.
                if (actualScan == ActualScanEnum.BCDScan && Buttons.IsSync())
                {
                    DataSetInfo.SetXInfo(dscanWindow.CursorValueString);
                    DataSetInfo.SetYInfo(bscanWindow.CursorValueString);
                    DataSetInfo.SetZInfo(cscanWindow.CursorValueString);
                }
                else
                {
                    DataSetInfo.SetYInfo(bscanWindow.CursorValueString);
                }
            }
        }

        /// <summary>
        /// Same rules as the B handler, for the Z axis.
        /// </summary>
        private void CscanWindow_CursorValueChanging(string cursorValueString)
        {
            if (cursorValueString == "")
            {
                if (Buttons.IsSync())
                    DataSetInfo.ResetInfo();
                else
                    DataSetInfo.ResetZInfo();
            }
            else
            {
                if (actualScan == ActualScanEnum.BCDScan && Buttons.IsSync())
                {
                    DataSetInfo.SetXInfo(dscanWindow.CursorValueString);
                    DataSetInfo.SetYInfo(bscanWindow.CursorValueString);
                    DataSetInfo.SetZInfo(cscanWindow.CursorValueString);
                }
                else
                {
                    DataSetInfo.SetZInfo(cscanWindow.CursorValueString);
                }
            }
        }

        /// <summary>
        /// Same rules as the B handler, for the X axis.
        /// </summary>
        private void DscanWindow_CursorValueChanging(string cursorValueString)
        {
            if (cursorValueString == "")
            {
                if (Buttons.IsSync())
                    DataSetInfo.ResetInfo();
                else
                    DataSetInfo.ResetXInfo();
            }
            else
            {
                if (actualScan == ActualScanEnum.BCDScan && Buttons.IsSync())
                {
                    DataSetInfo.SetXInfo(dscanWindow.CursorValueString);
                    DataSetInfo.SetYInfo(bscanWindow.CursorValueString);
                    DataSetInfo.SetZInfo(cscanWindow.CursorValueString);
                }
                else
                {
                    DataSetInfo.SetXInfo(dscanWindow.CursorValueString);
                }
            }
        }

        private void ClearCursors(bool clearCurves)
        {
            // False keeps the curves and clears only the cursors; true clears both.
            bscanWindow.ClearCursors(clearCurves);
            cscanWindow.ClearCursors(clearCurves);
            dscanWindow.ClearCursors(clearCurves);
        }

        /***************************************************************************/

        protected void DefectEnabling(bool bEnable)
        {
            // One switch for defect mode. On, the side controls go to defect mode and rendering is
            // limited to raycast; off, they return to MIP and the other render modes come back.
            defectOn = bEnable;

            if (bEnable)
            {                
                ThresholdOpacity.ActivateDefectUpMode();
                Gain.ActivateDefectUpMode();
                Buttons.SetGuiToRaycastOnly();
            }
            else
            {                
                ThresholdOpacity.ActivateMIPmode();
                Gain.ActivateMIPmode();
                Buttons.SetGuiToRaycastNotOnly();
            }
            // Cursor tools and defect tools exclude each other: the cursor buttons are off while
            // defect mode is on.
            Buttons.CursorEnable(!bEnable);

            // The controller is told after the GUI state is set.
            formController.DefectEnabling(bEnable);
        }

        /// <summary>
        /// Turns defect mode off, then clears the defect display in all three scan windows.
        /// </summary>
        private void Buttons_DefectDisabling()
        {
            DefectEnabling(false);
            bscanWindow.SetDefectToNone();
            cscanWindow.SetDefectToNone();
            dscanWindow.SetDefectToNone();
        }

        /// <summary>
        /// Each defect tool turns defect mode on, resets the curve button and puts the same tool in
        /// all three windows.
        /// </summary>
        private void Buttons_PositionDefectEnabling()
        {
            DefectEnabling(true);
            Buttons.CurveReset();
            bscanWindow.SetDefectToCenter();
            cscanWindow.SetDefectToCenter();
            dscanWindow.SetDefectToCenter();
        }

        private void Buttons_DistanceDefectEnabling()
        {
            DefectEnabling(true);
            Buttons.CurveReset();
            bscanWindow.SetDefectToDistance();
            cscanWindow.SetDefectToDistance();
            dscanWindow.SetDefectToDistance();
        }

        private void Buttons_SizeDefectEnabling()
        {
            DefectEnabling(true);
            Buttons.CurveReset();
            bscanWindow.SetDefectToSize();
            cscanWindow.SetDefectToSize();
            dscanWindow.SetDefectToSize();
        }

        /// <summary>
        /// The curve tool resets the defect buttons instead. Switching it off runs the full
        /// defect-off path.
        /// </summary>
        private void Buttons_CurveEnabling(bool bEnabling)
        {
            if (bEnabling)
            {
                DefectEnabling(true);
                Buttons.DefectReset();
                bscanWindow.SetDefectToCurve();
                cscanWindow.SetDefectToCurve();
                dscanWindow.SetDefectToCurve();
            }
            else
            {
                Buttons_DefectDisabling();
            }
        }


        private void BscanWindow_CurveExporting(List<CurveDescription> curves)
        {
            string gate;
            float f;
            // The exported gate text is the B plane position in plane mode, or the B gate's start
            // and end in gate mode.
            if (PlaneGateSliders.IsPlane)
            {
                float planeB;
                // Plane and Gate return all axes; f collects the values this handler does not
                // need.
                PlaneGateSliders.Plane(out planeB, out f, out f);

                // Two decimals in the current culture's format, so 3.14159 becomes "3.14".
                gate = Math.Round(planeB, 2).ToString();
            }
            else
            {
                float gateBstart, gateBend;
                PlaneGateSliders.Gate(out gateBstart, out gateBend, out f, out f, out f, out f);
                // A gate from 1.5 to 4.25 gives "1.5 - 4.25".
                gate = Math.Round(gateBstart, 2).ToString() + " - " + Math.Round(gateBend, 2).ToString();
            }

            // Only the view name differs between the three export handlers.
            ExportCurve("B-Scan", "0 x 0", gate, curves);
        }

        /// <summary>
        /// C-scan counterpart, taking the second plane value and the third and fourth gate values.
        /// </summary>
        private void CscanWindow_CurveExporting(List<CurveDescription> curves)
        {
            string gate;
            float f;
            if (PlaneGateSliders.IsPlane)
            {
                float planeC;
                PlaneGateSliders.Plane(out f, out planeC, out f);

                gate = Math.Round(planeC, 2).ToString();
            }
            else
            {
                float gateCstart, gateCend;
                PlaneGateSliders.Gate(out f, out f, out gateCstart, out gateCend, out f, out f);
                gate = Math.Round(gateCstart, 2).ToString() + " - " + Math.Round(gateCend, 2).ToString();
            }

            ExportCurve("C-Scan", "0 x 0", gate, curves);
        }

        /// <summary>
        /// D-scan counterpart, taking the third plane value and the fifth and sixth gate values.
        /// </summary>
        private void DscanWindow_CurveExporting(List<CurveDescription> curves)
        {
            string gate;
            float f;
            if (PlaneGateSliders.IsPlane)
            {
                float planeD;
                PlaneGateSliders.Plane(out f, out f, out planeD);

                gate = Math.Round(planeD, 2).ToString();
            }
            else
            {
                float gateDstart, gateDend;
                PlaneGateSliders.Gate(out f, out f, out f, out f, out gateDstart, out gateDend);
                gate = Math.Round(gateDstart, 2).ToString() + " - " + Math.Round(gateDend, 2).ToString();
            }

            ExportCurve("D-Scan", "0 x 0", gate, curves);
        }

        protected void ExportCurve(string view, string resolution, string gate, List<CurveDescription> curves)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.RestoreDirectory = true;
            dialog.Filter = "XML files (*.xml)|*.xml";
            // Nothing is written if the user cancels the dialog.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                List<string> labels = new List<string>();
                List<List<PointF>> points = new List<List<PointF>>();
                List<List<CurveFormat>> polynoms = new List<List<CurveFormat>>();

                // Builds three parallel lists, so index i in labels, points and polynoms all
                // describe curve i. An empty curve list still exports, with empty lists.
                for (int i = 0; i < curves.Count; i++)
                {
                    labels.Add(curves[i].label.value);
                    points.Add(curves[i].positionsMM);
                    polynoms.Add(curves[i].polynoms);
                }

                // The file also records the current file name from the title, the view and the
                // gate text.
                CurveIO.ExportCurves(dialog.FileName, FileTitel, view, gate, labels, points, polynoms);
            }
        }

        /***************************************************************************/

        private void Buttons_ScreenShotMaking()
        {
            // Gathers the image plus every render setting so the controller can save them
            // together.
            ScreenShotSettings settings = new ScreenShotSettings();

            settings.Bmp = GetCurrentImage();
            settings.Scan = GetCurrentScanName();
            settings.RenderingMode = Buttons.RenderingMode;
            settings.Threshold = ThresholdOpacity.Threshold;
            settings.Opacity = ThresholdOpacity.Opacity;
            settings.Gain = Gain.Gain;
            settings.Tgc = Tgc.TGC;
            settings.IsDefect = defectOn;
            settings.DefectThreshold = ThresholdOpacity.ThresholdDefect;
            settings.IsPlane = PlaneGateSliders.IsPlane;
            // Passing settings fields as out arguments means ScreenShotSettings exposes these
            // values as fields, since C# cannot pass properties by out.
            PlaneGateSliders.Plane(out settings.BPlane, out settings.CPlane, out settings.DPlane);
            PlaneGateSliders.Gate(out settings.BSGate, out settings.BEGate, out settings.CSGate, out settings.CEGate,
                out settings.DSGate, out settings.DEGate);

            // The settings object is handed over as a whole once every value is filled in.
            formController.ScreenShotMaking(settings);
        }

        private Bitmap GetCurrentImage()
        {
            // Volume, BCD and fit-to-screen images are taken from what the view area shows on
            // screen, so the area must be visible and not covered. Proportional single scans ask
            // their window for its own image.
            if (actualScan == ActualScanEnum.Volume || actualScan == ActualScanEnum.BCDScan ||
                ZoomType == ZoomTypeEnum.FitToScreen)
            {
                Bitmap bmp = new Bitmap(ViewArea.Width, ViewArea.Height);
                // Read from the screen: Mono's DrawToBitmap draws no child controls, and the views
                // are children of the view area.
                Graphics.FromImage(bmp).CopyFromScreen(ViewArea.PointToScreen(Point.Empty), Point.Empty, ViewArea.ClientSize);
                // Crops 5 px on the left and 2 px at the top. For example, a 953 x 677 area gives
                // a 948 x 675 image.
                Rectangle cropRect = new Rectangle(5, 2, ViewArea.Width - 5, ViewArea.Height - 2);
                Bitmap newBmp = new Bitmap(cropRect.Width, cropRect.Height);
                Graphics g = Graphics.FromImage(newBmp);
                g.DrawImage(bmp, 0, 0, cropRect, GraphicsUnit.Pixel);
                return newBmp;
            }
            // Scan values not handled above return null.
            switch (actualScan)
            {
                case ActualScanEnum.BScan:
                    return bscanWindow.GetCurrentImage();
                case ActualScanEnum.CScan:
                    return cscanWindow.GetCurrentImage();
                case ActualScanEnum.DScan:
                    return dscanWindow.GetCurrentImage();
                default:
                    return null;
            }
        }

        private PictureEnum GetCurrentScanName()
        {
            switch (actualScan)
            {
                case ActualScanEnum.Volume:
                    return PictureEnum.Volume;
                case ActualScanEnum.BScan:
                    return PictureEnum.BScan;
                case ActualScanEnum.CScan:
                    return PictureEnum.CScan;
                case ActualScanEnum.DScan:
                    return PictureEnum.DScan;
                case ActualScanEnum.BCDScan:
                    return PictureEnum.BCDScan;
            }
            // Reached only for a layout value with no picture counterpart.
            throw new Exception();
        }

        /***************************************************************************/

        private void ExpandedSettings_LanguageChangingEvent(ActualLanguage language)
        {
            // The controller is told first, then every panel and window redraws its texts.
            formController.LanguageChanging(language);
            UpdateGuiLanguage();
        }

        /// <summary>
        /// Each panel and all four render windows update their own texts; this needs the windows to
        /// exist.
        /// </summary>
        private void UpdateGuiLanguage()
        {
            ExpandedMenu.UpdateGuiLanguage();
            Buttons.UpdateGuiLanguge();
            ExpandedSettings.UpdateGuiLanguage();
            DataSetInfo.UpdateGuiLanguage();
            PlaneGateSliders.UpdateGuiLanguage();
            ThresholdOpacity.UpdateGuiLanguage();
            Gain.UpdateGuiLanguage();
            Tgc.UpdateGuiLanguage();
            volumeWindow.UpdateGuiLanguage();
            bscanWindow.UpdateGuiLanguage();
            cscanWindow.UpdateGuiLanguage();
            dscanWindow.UpdateGuiLanguage();
        }

        private void ExpandedSettings_DefectSizeThresholdEvent(int defectSizeThreshold)
        {
            // The new size threshold goes to all three scan windows.
            bscanWindow.DefectSizeThreshold = defectSizeThreshold;
            cscanWindow.DefectSizeThreshold = defectSizeThreshold;
            dscanWindow.DefectSizeThreshold = defectSizeThreshold;
        }

        /***************************************************************************/

        private void PlaneGateSliders_PlaneEnabling()
        {
            // Plane mode disables the render choice and forces MIP on all three side controls
            // before the controller switches to slices.
            Buttons.RenderEnable(false);
            ThresholdOpacity.ActivateMIPmode();
            Gain.ActivateMIPmode();
            Tgc.ActivateMIPmode();
            formController.SliceEnabling(true);
        }

        private void PlaneGateSliders_GateEnabling()
        {
            Buttons.RenderEnable(true);
            // Back in gate mode, the ISO modes come back only if ISO is the selected render mode.
            // Otherwise the side controls stay as they are.
            if (Buttons.IsISO())
            {
                ThresholdOpacity.ActivateISOmode();
                Gain.ActivateISOmode();
                Tgc.ActivateISOmode();
            }
            formController.SliceEnabling(false);
        }

        /// <summary>
        /// Plane visibility per axis goes straight to the controller.
        /// </summary>
        private void PlaneGateSliders_BPlanesVisible(bool planesVisible)
        {
            formController.BPlanesVisible(planesVisible);
        }

        private void PlaneGateSliders_CPlanesVisible(bool planesVisible)
        {
            formController.CPlanesVisible(planesVisible);
        }

        private void PlaneGateSliders_DPlanesVisible(bool planesVisible)
        {
            formController.DPlanesVisible(planesVisible);
        }

        private void PlaneGateSliders_BSliderChanging(float newStartValue, float newEndValue, bool isUpdating)
        {
            formController.BSliderChanged(newStartValue, newEndValue, isUpdating);
            // After the controller has the new range, the defect cursors of the matching window
            // are cleared, keeping its curves.
            bscanWindow.ClearDefectCursors(false);
        }

        private void PlaneGateSliders_CSliderChanging(float newStartValue, float newEndValue, bool isUpdating)
        {
            formController.CSliderChanged(newStartValue, newEndValue, isUpdating);
            cscanWindow.ClearDefectCursors(false);
        }

        private void PlaneGateSliders_DSliderChanging(float newStartValue, float newEndValue, bool isUpdating)
        {
            formController.DSliderChanged(newStartValue, newEndValue, isUpdating);
            dscanWindow.ClearDefectCursors(false);
        }

        /***************************************************************************/

        private void ThresholdOpacity_ColorMapStyleChangedEvent(ViewerControls.ColorMapStyle newColorMapStyle)
        {
            // The controller receives both the style and the control's current color map.
            formController.ColorMapStyleChanged(newColorMapStyle, ThresholdOpacity.ColorMap);            
        }

        /// <summary>
        /// The dragging flag goes along so the controller can tell a drag in progress from a final
        /// value.
        /// </summary>
        private void ThresholdOpacity_ThresholdChangedEvent(int newThreshold, bool isDragging)
        {
            formController.ThresholdChanged(newThreshold, isDragging);
        }

        private void ThresholdOpacity_DefectThresholdChangedEvent(int newThreshold, bool isDragging)
        {
            formController.DefectThresholdChanged(newThreshold, isDragging);
            // A changed defect threshold clears the cursors in all scan windows but keeps their
            // curves.
            ClearCursors(false);
        }

        private void ThresholdOpacity_OpacityChangedEvent(int newOpacity, bool isDragging)
        {
            formController.OpacityChanged(newOpacity, isDragging);
        }

        private void Gain_GainChangedEvent(int newGain, bool isDragging)
        {
            formController.GainChanged(newGain, isDragging);
        }

        private void Tgc_TgcChangedEvent(int newTgc, bool isDragging)
        {
            formController.TGCChanged(newTgc, isDragging);
        }

        /***************************************************************************/

        private void RotationZoom_LeftButtonMove()
        {
            // Each pad direction sends a fixed step of 5. Left and up are negative, right and down
            // positive, and diagonals combine both. Move and End carry the same step.
            formController.RotationMove(-5, 0);
        }

        private void RotationZoom_LeftButtonEnd()
        {
            formController.RotationEnd(-5, 0);
        }

        private void RotationZoom_RightButtonMove()
        {
            formController.RotationMove(5, 0);
        }

        private void RotationZoom_RightButtonEnd()
        {
            formController.RotationEnd(5, 0);
        }

        private void RotationZoom_UpButtonMove()
        {
            formController.RotationMove(0, -5);
        }

        private void RotationZoom_UpButtonEnd()
        {
            formController.RotationEnd(0, -5);
        }

        private void RotationZoom_UpLeftButtonMove()
        {
            formController.RotationMove(-5, -5);
        }

        private void RotationZoom_UpLeftButtonEnd()
        {
            formController.RotationEnd(-5, -5);
        }

        private void RotationZoom_UpRightButtonMove()
        {
            formController.RotationMove(5, -5);
        }

        private void RotationZoom_UpRightButtonEnd()
        {
            formController.RotationEnd(5, -5);
        }

        private void RotationZoom_DownButtonMove()
        {
            formController.RotationMove(0, 5);
        }

        private void RotationZoom_DownButtonEnd()
        {
            formController.RotationEnd(0, 5);
        }

        private void RotationZoom_DownLeftButtonMove()
        {
            formController.RotationMove(-5, 5);
        }

        private void RotationZoom_DownLeftButtonEnd()
        {
            formController.RotationEnd(-5, 5);
        }

        private void RotationZoom_DownRightButtonMove()
        {
            formController.RotationMove(5, 5);
        }

        private void RotationZoom_DownRightButtonEnd()
        {
            formController.RotationEnd(5, 5);
        }

        /// <summary>
        /// Zoom uses the second coordinate: zoom in sends -5 and zoom out sends +5.
        /// </summary>
        private void RotationZoom_ZoomInButtonMove()
        {
            formController.ZoomMove(0, -5);
        }

        private void RotationZoom_ZoomInButtonEnd()
        {
            formController.ZoomEnd(0, -5);
        }

        private void RotationZoom_ZoomOutButtonMove()
        {
            formController.ZoomMove(0, 5);
        }

        private void RotationZoom_ZoomOutButtonEnd()
        {
            formController.ZoomEnd(0, 5);
        }

        /***************************************************************************/

        public void RequestPossibleScans(MessageType type, long time)
        {
            // Sends the request to each window on screen, all four in BCD, then re-evaluates the
            // busy state.
            switch (actualScan)
            {
                case ActualScanEnum.Volume:
                    volumeWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.BScan:
                    bscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.CScan:
                    cscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.DScan:
                    dscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.BCDScan:
                    volumeWindow.AddRequest(type, time);
                    bscanWindow.AddRequest(type, time);
                    cscanWindow.AddRequest(type, time);
                    dscanWindow.AddRequest(type, time);
                    break;
            }
            CheckBusyState();
        }

        /// <summary>
        /// Like RequestPossibleScans, but never to the volume window, so the volume view gets no
        /// request.
        /// </summary>
        public void RequestPossibleScansWoVolume(MessageType type, long time)
        {
            switch (actualScan)
            {                
                case ActualScanEnum.BScan:
                    bscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.CScan:
                    cscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.DScan:
                    dscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.BCDScan:                    
                    bscanWindow.AddRequest(type, time);
                    cscanWindow.AddRequest(type, time);
                    dscanWindow.AddRequest(type, time);
                    break;
            }
            CheckBusyState();
        }

        /// <summary>
        /// Same dispatch as RequestPossibleScansWoVolume.
        /// </summary>
        public void RequestPossibleScansWoVolumeC(MessageType type, long time)
        {
            switch (actualScan)
            {
                case ActualScanEnum.BScan:
                    bscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.CScan:
                    cscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.DScan:
                    dscanWindow.AddRequest(type, time);
                    break;
                case ActualScanEnum.BCDScan:
                    bscanWindow.AddRequest(type, time);
                    cscanWindow.AddRequest(type, time);
                    dscanWindow.AddRequest(type, time);
                    break;
            }
            CheckBusyState();
        }

        /// <summary>
        /// The unconditional Add methods queue on their window whatever the layout.
        /// </summary>
        public void AddVolumeRequest(MessageType type, long time)
        {
            volumeWindow.AddRequest(type, time);
            CheckBusyState();
        }

        /// <summary>
        /// The IfNeeded variants queue only when that window is on screen, alone or in BCD. The
        /// busy check also runs only then.
        /// </summary>
        public void AddVolumeRequestIfNeeded(MessageType type, long time)
        {
            if (actualScan == ActualScanEnum.Volume || actualScan == ActualScanEnum.BCDScan)
            {
                volumeWindow.AddRequest(type, time);
                CheckBusyState();
            }
        }

        public void AddBScanRequest(MessageType type, long time)
        {
            bscanWindow.AddRequest(type, time);
            CheckBusyState();
        }

        public void AddBScanRequestIfNeeded(MessageType type, long time)
        {
            if (actualScan == ActualScanEnum.BScan || actualScan == ActualScanEnum.BCDScan)
            {
                bscanWindow.AddRequest(type, time);
                CheckBusyState();
            }
        }

        public void AddCScanRequest(MessageType type, long time)
        {
            cscanWindow.AddRequest(type, time);
            CheckBusyState();
        }

        public void AddCScanRequestIfNeeded(MessageType type, long time)
        {
            if (actualScan == ActualScanEnum.CScan || actualScan == ActualScanEnum.BCDScan)
            {
                cscanWindow.AddRequest(type, time);
                CheckBusyState();
            }
        }

        public void AddDScanRequest(MessageType type, long time)
        {
            dscanWindow.AddRequest(type, time);
            CheckBusyState();
        }

        public void AddDScanRequestIfNeeded(MessageType type, long time)
        {
            if (actualScan == ActualScanEnum.DScan || actualScan == ActualScanEnum.BCDScan)
            {
                dscanWindow.AddRequest(type, time);
                CheckBusyState();
            }
        }

        private void CheckBusyState()
        {
            // While any window reports busy, the button bar, sliders and side controls stop
            // raising events. They resume once all four are idle.
            if (volumeWindow.IsBusy || bscanWindow.IsBusy || cscanWindow.IsBusy || dscanWindow.IsBusy)
            {
                Buttons.DeactivateEvents();
                PlaneGateSliders.DeactivateEvents();
                ThresholdOpacity.DeactivateEvents();
                Gain.DeactivateEvents();
                Tgc.DeactivateEvents();
            }
            else
            {
                Buttons.ActivateEvents();
                PlaneGateSliders.ActivateEvents();
                ThresholdOpacity.ActivateEvents();
                Gain.ActivateEvents();
                Tgc.ActivateEvents();
            }
        }

        /***************************************************************************/

        public Color ColorCursorLine
        {
            // The color and font-scale setters are write-only and pass the value to all three scan
            // windows; the volume window is not included.
            set
            {
                bscanWindow.ColorCursorLine = value;
                cscanWindow.ColorCursorLine = value;
                dscanWindow.ColorCursorLine = value;
            }
        }

        public Color ColorCursorLabel
        {
            set
            {
                bscanWindow.ColorCursorLabel = value;
                cscanWindow.ColorCursorLabel = value;
                dscanWindow.ColorCursorLabel = value;
            }
        }

        public Color ColorCursorLabelBackground
        {
            set
            {
                bscanWindow.ColorCursorLabelBackground = value;
                cscanWindow.ColorCursorLabelBackground = value;
                dscanWindow.ColorCursorLabelBackground = value;
            }
        }

        public Color ColorDefectPoint
        {
            set
            {
                bscanWindow.ColorDefectPoint = value;
                cscanWindow.ColorDefectPoint = value;
                dscanWindow.ColorDefectPoint = value;
            }
        }

        public Color ColorDefectLabel
        {
            set
            {
                bscanWindow.ColorDefectLabel = value;
                cscanWindow.ColorDefectLabel = value;
                dscanWindow.ColorDefectLabel = value;
            }
        }

        public Color ColorDefectConnectionLine
        {
            set
            {
                bscanWindow.ColorDefectConnectionLine = value;
                cscanWindow.ColorDefectConnectionLine = value;
                dscanWindow.ColorDefectConnectionLine = value;
            }
        }

        public Color ColorDefectLabelBackground
        {
            set
            {
                bscanWindow.ColorDefectLabelBackground = value;
                cscanWindow.ColorDefectLabelBackground = value;
                dscanWindow.ColorDefectLabelBackground = value;
            }
        }

        public float FontScale
        {
            set
            {
                bscanWindow.FontScale = value;
                cscanWindow.FontScale = value;
                dscanWindow.FontScale = value;
            }
        }

        /***************************************************************************/

        public void NewVScan(Bitmap bmp, Bitmap bmpNull, long time, MessageType type)
        {
            // Shows the bitmap, removes the matching request and re-evaluates the busy state. This
            // is the counterpart of the Add request methods.
            volumeWindow.SetBitmap(bmp);
            volumeWindow.RemoveRequest(type, time);
            CheckBusyState();

        }

        /// <summary>
        /// Scan windows take two bitmaps.
        /// </summary>
        public void NewBScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            bscanWindow.SetBitmaps(bmp1, bmp2);
            bscanWindow.RemoveRequest(type, time);
            CheckBusyState();

        }

        public void NewCScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            cscanWindow.SetBitmaps(bmp1, bmp2);
            cscanWindow.RemoveRequest(type, time);
            CheckBusyState();

        }

        public void NewDScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            dscanWindow.SetBitmaps(bmp1, bmp2);
            dscanWindow.RemoveRequest(type, time);
            CheckBusyState();

        }

        /***************************************************************************/

        private void ViewArea_SizeChanged(object sender, EventArgs e)
        {
            // Each layout refits its windows to the new area and asks the controller for fresh
            // images.
            switch (actualScan)
            {
                case ActualScanEnum.Volume:
                    volumeWindow.SetVolumeSize();
                    // The volume view also keeps the pad in the corner 150 px from the right and
                    // bottom edges.
                    if (isRotationZoomVisible)
                    {
                        RotationZoom.Location = new Point(volumeWindow.Width - 150, volumeWindow.Height - 150);
                    }
                    formController.VolumeSizeChanged();
                    break;
                case ActualScanEnum.BScan:
                    // The overview, when visible, moves back 300 px from the bottom-right corner.
                    if (volumeWindow.Visible)
                    {
                        volumeWindow.Location = new Point(bscanWindow.Width - 300, bscanWindow.Height - 300);
                        volumeWindow.BringToFront();
                    }
                    // Cursors and curves are cleared because the projection is recomputed.
                    bscanWindow.ClearCursors(true);
                    switch (ZoomType)
                    {
                        case ZoomTypeEnum.FitToScreen:
                            bscanWindow.SetProjectionWhole();
                            break;
                        case ZoomTypeEnum.Proportional:
                            bscanWindow.SetProjectionScale(bscanWindow.ComputeProjectionScale());
                            break;
                    }

                    formController.BScanZoom();
                    break;
                case ActualScanEnum.CScan:
                    if (volumeWindow.Visible)
                    {
                        volumeWindow.Location = new Point(cscanWindow.Width - 300, cscanWindow.Height - 300);
                        volumeWindow.BringToFront();
                    }
                    cscanWindow.ClearCursors(true);
                    switch (ZoomType)
                    {
                        case ZoomTypeEnum.FitToScreen:
                            cscanWindow.SetProjectionWhole();
                            break;
                        case ZoomTypeEnum.Proportional:
                            cscanWindow.SetProjectionScale(cscanWindow.ComputeProjectionScale());
                            break;
                    }

                    formController.CScanZoom();
                    break;
                case ActualScanEnum.DScan:
                    if (volumeWindow.Visible)
                    {
                        volumeWindow.Location = new Point(dscanWindow.Width - 300, dscanWindow.Height - 300);
                        volumeWindow.BringToFront();
                    }
                    dscanWindow.ClearCursors(true);
                    switch (ZoomType)
                    {
                        case ZoomTypeEnum.FitToScreen:
                            dscanWindow.SetProjectionWhole();
                            break;
                        case ZoomTypeEnum.Proportional:
                            dscanWindow.SetProjectionScale(dscanWindow.ComputeProjectionScale());
                            break;
                    }

                    formController.DScanZoom();
                    break;
                // BCD resizes the volume quadrant and refits all three scans, sharing the largest
                // scale in proportional mode.
                case ActualScanEnum.BCDScan:
                    volumeWindow.SetVolumeSize();
                    ClearCursors(true);
                    switch (ZoomType)
                    {
                        case ZoomTypeEnum.FitToScreen:
                            bscanWindow.SetProjectionWhole();
                            cscanWindow.SetProjectionWhole();
                            dscanWindow.SetProjectionWhole();
                            break;
                        case ZoomTypeEnum.Proportional:
                            double scale = bscanWindow.ComputeProjectionScale();
                            scale = Math.Max(scale, cscanWindow.ComputeProjectionScale());
                            scale = Math.Max(scale, dscanWindow.ComputeProjectionScale());
                            bscanWindow.SetProjectionScale(scale);
                            cscanWindow.SetProjectionScale(scale);
                            dscanWindow.SetProjectionScale(scale);
                            break;
                    }

                    formController.BCDZoom();
                    break;
            }
        }

        private void VolumeWindow_VolumeMouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons, such as extra mouse buttons, neither start a drag nor reach the
            // controller.
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
            {
                mouseButtonPressed = true;
                formController.VolumeMouseDown(e.Button, e.Location);
            }
        }

        private void VolumeWindow_VolumeMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without a held button are dropped.
            if (mouseButtonPressed)
                formController.VolumeMouseMove(e.Location);
        }

        private void VolumeWindow_VolumeMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
            {
                mouseButtonPressed = false;
                formController.VolumeMouseUp(e.Location);
            }
        }

        private void Viewer_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the direction is forwarded: true for a positive wheel delta, false for zero or
            // negative.
            formController.VolumeMouseWheel(e.Delta > 0);
        }

        /***************************************************************************/

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when disposing and if it exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Outer split: the left panel, fixed at 150 px, holds the menu and sliders; the right
        /// panel holds the button bar, readout, side controls and view area.
        /// </summary>
        private SplitContainer MenuContainer;

        #region Added Functions

        /// <summary>
        /// Builds the designer layout. The right panel docks the button bar and readout at the top,
        /// three side controls on the right and the view area filling the rest. The title is
        /// replaced later by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.MenuContainer = new System.Windows.Forms.SplitContainer();
            this.PlaneGateSliders = new ViewerControls.PlaneGateSlidersControl();
            this.ExpandedMenu = new ViewerControls.MenuControl();
            this.ViewArea = new System.Windows.Forms.PictureBox();
            this.DataSetInfo = new ViewerControls.DataSetInfoControl();
            this.ThresholdOpacity = new ViewerControls.ThresholdOpacityControl();
            this.Tgc = new ViewerControls.TGCControl();
            this.Gain = new ViewerControls.GainControl();
            this.Buttons = new ViewerControls.ButtonsControl();
            ((System.ComponentModel.ISupportInitialize)(this.MenuContainer)).BeginInit();
            this.MenuContainer.Panel1.SuspendLayout();
            this.MenuContainer.Panel2.SuspendLayout();
            this.MenuContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ViewArea)).BeginInit();
            this.SuspendLayout();
            // 
            // MenuContainer
            // 
            this.MenuContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.MenuContainer.IsSplitterFixed = true;
            this.MenuContainer.Location = new System.Drawing.Point(0, 0);
            this.MenuContainer.Name = "MenuContainer";
            // 
            // MenuContainer.Panel1
            // 
            this.MenuContainer.Panel1.Controls.Add(this.PlaneGateSliders);
            this.MenuContainer.Panel1.Controls.Add(this.ExpandedMenu);
            // 
            // MenuContainer.Panel2
            // 
            this.MenuContainer.Panel2.Controls.Add(this.ViewArea);
            this.MenuContainer.Panel2.Controls.Add(this.DataSetInfo);
            this.MenuContainer.Panel2.Controls.Add(this.ThresholdOpacity);
            this.MenuContainer.Panel2.Controls.Add(this.Tgc);
            this.MenuContainer.Panel2.Controls.Add(this.Gain);
            this.MenuContainer.Panel2.Controls.Add(this.Buttons);
            this.MenuContainer.Panel2.SizeChanged += new System.EventHandler(this.MenuContainer_Panel2_SizeChanged);
            this.MenuContainer.Size = new System.Drawing.Size(1284, 762);
            this.MenuContainer.SplitterDistance = 150;
            this.MenuContainer.SplitterWidth = 1;
            this.MenuContainer.TabIndex = 0;
            // 
            // PlaneGateSliders
            // 
            this.PlaneGateSliders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PlaneGateSliders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PlaneGateSliders.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.PlaneGateSliders.Location = new System.Drawing.Point(0, 85);
            this.PlaneGateSliders.Name = "PlaneGateSliders";
            this.PlaneGateSliders.Size = new System.Drawing.Size(150, 677);
            this.PlaneGateSliders.TabIndex = 1;
            // 
            // ExpandedMenu
            // 
            this.ExpandedMenu.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ExpandedMenu.BackgroundImage")));
            this.ExpandedMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ExpandedMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.ExpandedMenu.Location = new System.Drawing.Point(0, 0);
            this.ExpandedMenu.Name = "ExpandedMenu";
            this.ExpandedMenu.Size = new System.Drawing.Size(150, 85);
            this.ExpandedMenu.TabIndex = 0;
            // 
            // ViewArea
            // 
            this.ViewArea.BackColor = System.Drawing.Color.White;
            this.ViewArea.BackgroundImage = global::IntroView_JALBETOR.Properties.Resources.IVconcreteLogo;
            this.ViewArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ViewArea.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ViewArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViewArea.Location = new System.Drawing.Point(0, 85);
            this.ViewArea.Name = "ViewArea";
            this.ViewArea.Size = new System.Drawing.Size(953, 677);
            this.ViewArea.TabIndex = 5;
            this.ViewArea.TabStop = false;
            // 
            // DataSetInfo
            // 
            this.DataSetInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DataSetInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.DataSetInfo.Font = new System.Drawing.Font("Century Gothic", 14.67F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.DataSetInfo.Location = new System.Drawing.Point(0, 65);
            this.DataSetInfo.Name = "DataSetInfo";
            this.DataSetInfo.Size = new System.Drawing.Size(953, 20);
            this.DataSetInfo.TabIndex = 4;
            // 
            // ThresholdOpacity
            // 
            this.ThresholdOpacity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ThresholdOpacity.Dock = System.Windows.Forms.DockStyle.Right;
            this.ThresholdOpacity.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ThresholdOpacity.Location = new System.Drawing.Point(893, 65);
            this.ThresholdOpacity.Name = "ThresholdOpacityGain";
            this.ThresholdOpacity.Opacity = 0;
            this.ThresholdOpacity.Size = new System.Drawing.Size(120, 697);
            this.ThresholdOpacity.TabIndex = 3;
            this.ThresholdOpacity.Threshold = 0;
            this.ThresholdOpacity.ThresholdDefect = 0;
            // 
            // Tgc
            // 
            this.Tgc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Tgc.Dock = System.Windows.Forms.DockStyle.Right;
            this.Tgc.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Tgc.Location = new System.Drawing.Point(1013, 65);
            this.Tgc.Name = "Tgc";
            this.Tgc.Size = new System.Drawing.Size(60, 697);
            this.Tgc.TabIndex = 2;
            this.Tgc.TGC = 0;
            // 
            // Gain
            // 
            this.Gain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Gain.Dock = System.Windows.Forms.DockStyle.Right;
            this.Gain.Font = new System.Drawing.Font("Century Gothic", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Gain.Gain = 0;
            this.Gain.Location = new System.Drawing.Point(1073, 65);
            this.Gain.Name = "Gain";
            this.Gain.Size = new System.Drawing.Size(60, 697);
            this.Gain.TabIndex = 1;
            // 
            // Buttons
            // 
            this.Buttons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Buttons.Dock = System.Windows.Forms.DockStyle.Top;
            this.Buttons.Location = new System.Drawing.Point(0, 0);
            this.Buttons.Name = "Buttons";
            this.Buttons.Size = new System.Drawing.Size(1133, 65);
            this.Buttons.TabIndex = 0;
            // 
            // Viewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1284, 762);
            this.Controls.Add(this.MenuContainer);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "Viewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IntroView RALNONO";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.Viewer_Shown);
            this.MenuContainer.Panel1.ResumeLayout(false);
            this.MenuContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MenuContainer)).EndInit();
            this.MenuContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewArea)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the settings control after InitializeComponent and rebuilds both panels with it
        /// in place.
        /// </summary>
        protected void InitializeExpandedSettings(bool bHideZeroPosition, bool bDisableLanguage)
        {
            this.ExpandedSettings = new ViewerControls.SettingsControl(bHideZeroPosition, bDisableLanguage);
            this.ExpandedSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // Placed 10 px from the right edge of panel 2; MenuContainer_Panel2_SizeChanged keeps
            // it there on resize.
            this.ExpandedSettings.Location = new System.Drawing.Point(MenuContainer.Panel2.Width - 10 - ExpandedSettings.Width, 1);
            this.ExpandedSettings.Name = "ExpandedSettings";
            this.ExpandedSettings.Size = new System.Drawing.Size(45, 63);
            this.ExpandedSettings.TabIndex = 4;
            ((System.Windows.Forms.Control)ExpandedMenu).BringToFront();

            // Panel 2 is refilled with the settings control first and the other controls in the
            // designer's order, because WinForms docking depends on collection order.
            MenuContainer.Panel2.Controls.Clear();
            this.MenuContainer.Panel2.Controls.Add(this.ExpandedSettings);
            this.MenuContainer.Panel2.Controls.Add(this.ViewArea);
            this.MenuContainer.Panel2.Controls.Add(this.DataSetInfo);
            this.MenuContainer.Panel2.Controls.Add(this.ThresholdOpacity);
            this.MenuContainer.Panel2.Controls.Add(this.Tgc);
            this.MenuContainer.Panel2.Controls.Add(this.Gain);
            this.MenuContainer.Panel2.Controls.Add(this.Buttons);

            // Panel 1 is refilled in the designer order too, so the menu stays docked at the top
            // and the sliders fill the rest.
            MenuContainer.Panel1.Controls.Clear();
            this.MenuContainer.Panel1.Controls.Add(PlaneGateSliders);
            this.MenuContainer.Panel1.Controls.Add(ExpandedMenu);
        }

        #endregion

        /// <summary>
        /// Designer controls used throughout the form. ExpandedSettings is created separately in
        /// InitializeExpandedSettings.
        /// </summary>
        private ViewerControls.MenuControl ExpandedMenu;
        private ViewerControls.PlaneGateSlidersControl PlaneGateSliders;
        private System.Windows.Forms.PictureBox ViewArea;
        private ViewerControls.ThresholdOpacityControl ThresholdOpacity;
        private ViewerControls.GainControl Gain;
        private ViewerControls.TGCControl Tgc;
        private ViewerControls.DataSetInfoControl DataSetInfo;
        private ViewerControls.ButtonsControl Buttons;
        /// <summary>
        /// Holds the language, zero position, full-visualization flag and defect size threshold
        /// that the form reads and hands to the menu on close.
        /// </summary>
        private ViewerControls.SettingsControl ExpandedSettings;
    }
}
