/*
 * Hosts the eleven tool groups of the viewer toolbar, forwards their events outward, drives their
 * shared states, and lays them out in one row that scrolls when it is too narrow. The constructor
 * records the buttons and their widths. LocateButtons then asks FindNumberOfVisibleButtons for the
 * visible index window startBtnInd..endBtnInd and re-adds only those children, framed by two arrow
 * controls when not everything fits. Resizing and arrow clicks rerun that layout, and startBtnInd
 * is kept between runs. Callers must subscribe to this control's events before calling
 * ConnectEvents.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace ViewerControls
{
    public partial class ButtonsControl : UserControl
    {
        /// <summary>
        /// Set by SetDemoMode; once true, DefectEnable returns at once, so Defect and Curve stay
        /// disabled.
        /// </summary>
        protected bool _demo;
        /// <summary>
        /// The order of this array is the index space that startBtnInd and endBtnInd refer to;
        /// buttonSizes holds the matching widths, captured once at construction.
        /// </summary>
        private   Control[] buttonControls;
        private   int[] buttonSizes;
        /// <summary>
        /// Pixels kept free at the right edge; the row counts as fitting only while its total width
        /// stays below Width minus this value.
        /// </summary>
        private   int endPlace = 200;
        private   ArrowControl ArrowLeft;
        private   ArrowControl ArrowRight;
        /// <summary>
        /// Index of the first shown button; it survives relayouts and changes only through arrow
        /// clicks, or is reset to 0 when everything fits again.
        /// </summary>
        private   int startBtnInd;
        /// <summary>
        /// Index of the last shown button, recomputed on each layout; it can drop to startBtnInd -
        /// 1, and then no button is shown at all.
        /// </summary>
        private   int endBtnInd = buttonsCount - 1;
        private   const int buttonsCount = 11;
        
        
        /// <summary>
        /// The designer sets Size before it subscribes SizeChanged, so no layout runs before the
        /// arrays below exist; the explicit LocateButtons call does the first layout.
        /// </summary>
        public ButtonsControl()
        {
            InitializeComponent();
            InitializeControlsSystem();
            LocateButtons();
        }

        /// <summary>
        /// The flag keeps DefectEnable from turning Defect and Curve back on; nothing in this class
        /// enables ScreenShot again.
        /// </summary>
        public void SetDemoMode()
        {
            Defect.Enabled = false;
            Curve.Enabled  = false;
            ScreenShot.Enabled = false;
            _demo = true;
        }


        public event Action VolumeEnabling;
        public event Action BScanEnabling;
        public event Action CScanEnabling;
        public event Action DScanEnabling;
        public event Action BCDEnabling;
        public event Action RaycastEnabling;
        public event Action TextureEnabling;
        public event Action SurfaceEnabling;
        public event Action ProportionEnabling;
        public event Action FitToScreenEnabling;
        public event Action<bool> VolumeOverviewEnabling;
        public event Action<bool> MovingEnabling;
        public event Action FullEnabling;
        public event Action CutEnabling;
        public event Action<bool> OriginSystemEnabling;
        public event Action<bool> SyncCursorEnabling;
        public event Action PositionCursorEnabling;
        public event Action SizeCursorEnabling;
        public event Action PositionDefectEnabling;
        public event Action DistanceDefectEnabling;
        public event Action SizeDefectEnabling;
        public event Action DefectDisabling;
        public event Action<bool> CurveEnabling;
        public event Action ScreenShotMaking;



        /// <summary>
        /// Each += adds whatever handlers this control's event holds at the moment of the call, so
        /// handlers attached here later are not forwarded, and an event with no subscriber forwards
        /// nothing; calling this twice forwards every event twice.
        /// </summary>
        public void ConnectEvents()
        {
            BCDScan.VolumeEnabling  += VolumeEnabling;
            BCDScan.BScanEnabling   += BScanEnabling;
            BCDScan.CScanEnabling   += CScanEnabling;
            BCDScan.DScanEnabling   += DScanEnabling;
            BCDScan.BCDEnabling     += BCDEnabling;
            

            RenderMode.RaycastEnabling += RaycastEnabling;
            RenderMode.TextureEnabling += TextureEnabling;
            RenderMode.SurfaceEnabling += SurfaceEnabling;
            
            Zoom.FitToScreenEnabling   += FitToScreenEnabling;
            Zoom.ProportionEnabling    += ProportionEnabling;
            
            VolumeOverview.VolumeOverviewEnabling += VolumeOverviewEnabling;
            
            Moving.MovingEnabling   += MovingEnabling;
            
            GateMode.FullEnabling   += FullEnabling;
            GateMode.CutEnabling    += CutEnabling;
            
            OriginSystem.OriginSystemEnabling += OriginSystemEnabling;
            
            Cursor.SyncCursorEnabling       += SyncCursorEnabling;
            Cursor.PositionCursorEnabling   += PositionCursorEnabling;
            Cursor.SizeCursorEnabling       += SizeCursorEnabling;
           
            Defect.PositionEnabling += PositionDefectEnabling;
            Defect.DistanceEnabling += DistanceDefectEnabling;
            Defect.SizeEnabling     += SizeDefectEnabling;
            Defect.DefectDisabling  += DefectDisabling;

            Curve.CurveEnabling     += CurveEnabling;
            
            ScreenShot.ScreenShotMaking += ScreenShotMaking;
        }


        /// <summary>
        /// In the child controls shown, this clears the flag that makes their click handlers return
        /// without doing anything.
        /// </summary>
        public void ActivateEvents()
        {
            BCDScan.ActivateEvents();
            RenderMode.ActivateEvents();
            Zoom.ActivateEvents();
            VolumeOverview.ActivateEvents();
            Moving.ActivateEvents();
            GateMode.ActivateEvents();
            OriginSystem.ActivateEvents();
            Cursor.ActivateEvents();
            Defect.ActivateEvents();
            Curve.ActivateEvents();
            ScreenShot.ActivateEvents();
        }

        /// <summary>
        /// In the child controls shown, clicks are ignored after this until ActivateEvents is
        /// called.
        /// </summary>
        public void DeactivateEvents()
        {
            BCDScan.DeactivateEvents();
            RenderMode.DeactivateEvents();
            Zoom.DeactivateEvents();
            VolumeOverview.DeactivateEvents();
            Moving.DeactivateEvents();
            GateMode.DeactivateEvents();
            OriginSystem.DeactivateEvents();
            Cursor.DeactivateEvents();
            Defect.DeactivateEvents();
            Curve.DeactivateEvents();
            ScreenShot.DeactivateEvents();
        }


        public void UpdateGuiLanguge()
        {
            BCDScan.UpdateGuiLanguage();
            RenderMode.UpdateGuiLanguage();
            Zoom.UpdateGuiLanguage();
            VolumeOverview.UpdateGuiLanguage();
            Moving.UpdateGuiLanguage();
            GateMode.UpdateGuiLanguage();
            OriginSystem.UpdateGuiLanguage();
            Cursor.UpdateGuiLanguage();
            Defect.UpdateGuiLanguage();
            Curve.UpdateGuiLanguage();
            ScreenShot.UpdateGuiLanguage();
        }

        /// <summary>
        /// Resets nine children; Moving and ScreenShot are not called. RenderMode comes back
        /// enabled with no mode checked, so RenderingMode reads 0 until InitState or a click.
        /// </summary>
        public void Reset()
        {
            BCDScan.Reset();
            RenderMode.Reset();
            Zoom.Reset();
            VolumeOverview.Reset();
            GateMode.Reset();
            OriginSystem.Reset();
            Cursor.Reset();
            Defect.Reset();
            Curve.Reset();
        }


        /// <summary>
        /// Loaded-volume state: raycast checked, gate button unchecked, OriginSystem enabled;
        /// VolumeOverview and Moving are left as they are.
        /// </summary>
        public void InitState()
        { 
            BCDScan.InitState();
            RenderMode.InitState();
            Zoom.InitState();
            GateMode.InitStateFull();
            OriginSystem.InitState();
            OriginSystem.Enabled = true;
            Cursor.InitState();
        }

        /// <summary>
        /// RenderMode is first set to raycast and then disabled, so its buttons look plain while
        /// RenderingMode still reports 1; VolumeOverview and OriginSystem are turned off as well.
        /// </summary>
        public void SliceState()
        {
            BCDScan.SliceState();
            RenderMode.InitState();
            RenderEnable(false);
            Zoom.InitState();
            VolumeOverview.Disable();
            GateMode.InitStateFull();            
            OriginSystem.InitState();
            OriginSystem.Enabled = false;
            Cursor.InitState();
        }

        /// <summary>
        /// Differs from SliceState only in the BCDScan call and in leaving RenderMode enabled.
        /// </summary>
        public void NoVolumeState()
        {
            BCDScan.NoVolumeState();
            RenderMode.InitState();
            Zoom.InitState();
            VolumeOverview.Disable();
            GateMode.InitStateFull();
            OriginSystem.InitState();
            OriginSystem.Enabled = false;
            Cursor.InitState();
        }



        public void VolumeOverviewSwitchOff()
        {
            VolumeOverview.SwitchOff();
        }

        public void VolumeOverveiwEnable(bool enable)
        {
            VolumeOverview.Enabled = enable;
        }


        public void MovingSwitchOff()
        {
            Moving.SwitchOff();
        }

        public void MovingEnable(bool enable)
        {
            Moving.Enabled = enable;
        }

        public void ZoomEnable(bool enable)
        {
            Zoom.Enabled = enable;
        }


        public bool IsSync()
        {
            return Cursor.IsSync();
        }

        public void CursorSyncEnable(bool enable)
        {
            Cursor.SyncEnable(enable);
        }

        public void CursorEnable(bool enable)
        {
            Cursor.Enabled = enable;
        }

        /// <summary>
        /// Defect and Curve are switched together. When enabling finds either of them already
        /// toggled on, Cursor is disabled; disabling them never enables Cursor again.
        /// </summary>
        public void DefectEnable(bool enable)
        {
            if (_demo)
            {
                return;
            }

            Defect.Enabled = enable;
            Curve.Enabled = enable;
            if (enable)
            {
                if (Defect.isOn || Curve.isOn)
                {
                    Cursor.Enabled = false;
                }
            }
        }

        public void DefectReset()
        {
            Defect.Reset();
        }

        public void CurveReset()
        {
            Curve.Reset();
        }


        public void SetGuiToRaycastOnly()
        {
            RenderMode.SetGuiToRaycastOnly();
        }

        public void SetGuiToRaycastNotOnly()
        {
            RenderMode.SetGuiToRaycastNotOnly();
        }

        /// <summary>
        /// 1 for raycast, 2 for texture, 3 for surface, 0 when none is checked.
        /// </summary>
        public int RenderingMode
        {
            get
            {
                return RenderMode.RenderingMode;   
            }
        }


        public void RenderEnable(bool enable)
        {
            RenderMode.Enabled = enable;
        }

        /// <summary>
        /// True only while the surface button is checked.
        /// </summary>
        public bool IsISO()
        {
            return RenderMode.IsISO();
        }

        


        /// <summary>
        /// Any resize recomputes which buttons fit and where they go.
        /// </summary>
        private void ButtonsControl_SizeChanged(object sender, EventArgs e)
        {
            LocateButtons();
            
        }

        /// <summary>
        /// Must run after InitializeComponent, because it reads the designer-made children and
        /// their widths. The arrows are created here, not by the designer, so they appear only when
        /// LocateButtons adds them.
        /// </summary>
        private void InitializeControlsSystem() 
        {
            buttonControls = new Control[] { BCDScan, RenderMode, Zoom, VolumeOverview, Moving, GateMode, OriginSystem, Cursor, Defect, Curve, ScreenShot };
            buttonSizes    = new int[]     { BCDScan.Width, RenderMode.Width, Zoom.Width, VolumeOverview.Width, Moving.Width, GateMode.Width, OriginSystem.Width, Cursor.Width, Defect.Width, Curve.Width, ScreenShot.Width };
            ArrowLeft  = new ArrowControl(true);
            ArrowRight = new ArrowControl(false);
            ArrowLeft.Location  = new Point(0, 0);
            ArrowRight.Location = new Point(this.Width - endPlace - ArrowRight.Width);
            
            ArrowLeft.ClickEvent  += ArrowLeft_ClickEvent;
            ArrowRight.ClickEvent += ArrowRight_ClickEvent;
        }

        /// <summary>
        /// Clears every child and re-adds the visible set. When all buttons fit, each button with a
        /// nonzero recorded width is added. Otherwise ArrowRight is added, then the buttons from
        /// endBtnInd down to startBtnInd, then ArrowLeft. Buttons go in from last to first, as the
        /// designer adds them.
        /// </summary>
        private void LocateButtons()
        {
            this.Controls.Clear();

            FindNumberOfVisibleButtons();

            if (startBtnInd == 0 && endBtnInd == buttonsCount - 1)
            {
                for (int i = buttonsCount - 1; i >= 0; i--)
                {
                    if (buttonSizes[i] > 0)
                    {
                        this.Controls.Add(buttonControls[i]);
                    }
                }
            }
            else
            {
                this.Controls.Add(ArrowRight);

                for (int i = endBtnInd; i >= startBtnInd; i--)
                {
                    if (buttonSizes[i] > 0)
                    {
                        this.Controls.Add(buttonControls[i]);       
                    }
                }

                this.Controls.Add(ArrowLeft);
            }
            
        }

        /// <summary>
        /// First every button is placed in one row starting at x = 10 with 10-pixel gaps. With the
        /// designer widths the row ends at 1105, which is above 1100 - 200 = 900, so at design size
        /// the arrows are needed.
        /// </summary>
        private void FindNumberOfVisibleButtons()
        {
            int sumWidth = 10;
            //Buttons
            for (int i = 0; i < buttonsCount; i++)
            {
                buttonControls[i].Location = new Point(sumWidth, 0);
                sumWidth += buttonSizes[i] + 10;
            }
            // Everything fits, so the window is widened to all buttons and any earlier scrolling
            // is dropped.
            if (sumWidth < this.Width - endPlace)
            {
                startBtnInd = 0;
                endBtnInd = buttonsCount - 1;
            }
            else
            {
                // Buttons are placed again, from startBtnInd, just right of the left arrow. The
                // first button whose right edge plus gap reaches Width - endPlace - 10 -
                // ArrowRight.Width is left out. For example, with both arrows 20 wide and Width
                // 1100 the limit is 870; the running edge goes 260, 405, 505, 560, 615, 670, 725,
                // 870, so index 7 hits it and endBtnInd is 6.
                int sumWidthRight = 10 + ArrowRight.Width;
                int sumWidthLeft  = ArrowLeft.Width + 10;
                ArrowRight.Location = new Point(this.Width - endPlace - ArrowRight.Width);
                for (int i = startBtnInd; i < buttonsCount; i++)
                {
                    buttonControls[i].Location = new Point(sumWidthLeft, 0);
                    sumWidthLeft += buttonSizes[i] + 10;
                    if (sumWidthLeft >= this.Width - endPlace - sumWidthRight)
                    {
                        endBtnInd = i - 1;
                        return;
                    }
                }
                
                // No button crossed the limit, so the window runs to the last button.
                endBtnInd = buttonsCount - 1;
            }
        }


        //---Handlers
        private void ArrowLeft_ClickEvent()
        {
            // Moves the window forward by one: the first shown button is dropped so a later one
            // can appear. Nothing happens once the last button is shown.
            if (endBtnInd < buttonsCount - 1)
            {
                startBtnInd++;
                LocateButtons();
            }
        }

        private void ArrowRight_ClickEvent()
        {
            // Moves the window back by one, stopping at index 0.
            if (startBtnInd > 0)
            {
                startBtnInd--;
                LocateButtons();
            }
        }


    }
}
