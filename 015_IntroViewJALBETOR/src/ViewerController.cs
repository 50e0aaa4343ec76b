/*
 * Runs one viewer session: it installs crash handlers that log and exit, picks the UI language,
 * checks the license and shows a support-expiry warning. It then starts a rendering thread that
 * hosts a VolumeEngine and runs the Viewer form's message loop inside the constructor. Public
 * methods called by the form turn user actions into messages pushed onto the engine's queue, most
 * of them first registering the message's type and timestamp with the form as an expected redraw.
 * Engine events come back on the engine side and are marshaled to the form with Invoke unless the
 * form is closing. Shared state such as fileName, isRendered, GateCut and isDefectEnabled decides
 * which messages are sent and which windows expect results.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VolumeRenderEngine;
using Utilities;
using ViewerControls;
using XMLLicensing;
using System.Drawing;
using System.Globalization;
using GUiDictionary;
using Dictionary.Languages.Messages;
using ScreenShot;
using RegisterHandler;

namespace IntroView_JALBETOR
{
	/// <summary>
	/// The constructor does not return until the form closes, so creating an instance is the whole
	/// application run; every other public method is reached from the form while Application.Run is
	/// active.
	/// </summary>
	public class ViewerController
	{
		/// <summary>
		/// Culture name sent with each LoadStartMessage; SetCurrentLanguage keeps it in step with
		/// the UI thread's culture.
		/// </summary>
		private string currentCulture = "en-GB";
		/// <summary>
		/// Title used in screenshot reports; FileLoading sets it and FileClosing clears it.
		/// </summary>
		private string dataSetName = "";
		/// <summary>
		/// Path of the last file given to FileLoading, reused by FileReloading, LoadFinished and
		/// ScreenShotMaking; FileClosing leaves it set.
		/// </summary>
		private string fileName = "";
        
		/// <summary>
		/// The thread, engine and handle are static, so a second controller would replace the first
		/// one's references.
		/// </summary>
		private static Thread RenderingThread;
		private static VolumeEngine RenderingEngine;
		/// <summary>
		/// Used once, so the constructor can block until the rendering thread has created the
		/// engine.
		/// </summary>
		private static AutoResetEvent RenderingWaitHandle;
        private ScreenShotForm screenshotDialog = new ScreenShotForm();
		private Viewer guiForm;
        private bool ToDrawWatermark;
		/// <summary>
		/// Copied into the engine's DoNotUseZeroValues when the rendering thread creates it, so it
		/// must be assigned before that thread starts.
		/// </summary>
		protected bool _doNotUseZeroValues;
	    /// <summary>
	    /// Set when the form starts closing; engine callbacks check it and then skip Invoke on the
	    /// closing form.
	    /// </summary>
	    private bool isFormDisposing;
        /// <summary>
        /// True between StartRendering and FinishRendering; the slider handlers ignore input while
        /// it is false.
        /// </summary>
        private bool isRendered;
        /// <summary>
        /// Taken from DataSetInfo.IsOneSlice in StartRendering and passed to SaveDataMessage when
        /// saving.
        /// </summary>
        private bool isBScan;
        /// <summary>
        /// True in Cut gate mode; a slider moved over a non-empty range then also requests redraws
        /// of the other two scan windows.
        /// </summary>
        protected bool GateCut;
        /// <summary>
        /// Stops DefectEnabling from resending an enable while defects are already on; reset on
        /// every load, reload and close.
        /// </summary>
        private bool isDefectEnabled;

        /// <summary>
        /// Any unhandled exception on the UI thread is logged and the process exits with code 1;
        /// there is no recovery path.
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs t)
        {
            TraceHelper.WriteException(t.Exception);
            Environment.Exit(1);
        }

        /// <summary>
        /// Handles exceptions from any other thread, including the rendering thread.
        /// ExceptionObject may not be an Exception, in which case the cast yields null.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            TraceHelper.WriteException(e.ExceptionObject as Exception);
            Environment.Exit(1);
        }

		#region Constructor

        /// <summary>
        /// If the license check fails the constructor returns early, before the engine thread or
        /// the form exist, so the application shows nothing further.
        /// </summary>
        public ViewerController(SoftwareTypeEnum type, bool doNotUseZeroValues = false)
		{                                  
            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Set the unhandled exception mode to force all Windows Forms errors to go through our handler.            
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			Trace.WriteLine("");
            Trace.WriteLine("IntroView-JALBETOR START " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());

            ActualLanguage currentLanguage = ActualLanguage.English;
            // A Russian release forces Russian. Otherwise the language is read from the settings
            // of the product type, and English stays the default if the type is neither Concrete
            // nor Metal.
            if (SetupSettings.IsRussianRelease)
            {
                currentLanguage = ActualLanguage.Russian;
            }
            else
            {
                if (type == SoftwareTypeEnum.Concrete)
                {
                    currentLanguage = SettingsReader.ReadLanguageConcrete();
                }
                if (type == SoftwareTypeEnum.Metal)
                {
                    currentLanguage = SettingsReader.ReadLanguageMetal();
                }
            }
            // Applied before the support dialog and the main form are created, so both are built
            // under the chosen culture.
            SetCurrentLanguage(currentLanguage);

            ViewerLicenseSupportEngine licenseSE = new ViewerLicenseSupportEngine();
            DateTime? supportExpireDate;
            if (!licenseSE.CheckLicense(type, out supportExpireDate, SetupSettings.IsRussianRelease))
            {
                return;
            }
            Trace.WriteLine("License check: OK");

            if (!SetupSettings.IsRussianRelease)
            {
                // Reading Value assumes CheckLicense supplied a date whenever it succeeded outside
                // a Russian release; a null date would throw here.
                DateTime endPeriodDate = supportExpireDate.Value;
                int daysBeforeEnd = endPeriodDate.Subtract(DateTime.Today.Date).Days;
                // The warning shows only while expiry is today or ahead but within the threshold.
                // Example: expiry 10 days away with a threshold of 30 gives 10, which lies in [0,
                // 30), so the dialog appears; an already expired date gives a negative count and
                // no dialog.
                if ((0 <= daysBeforeEnd) && (daysBeforeEnd < SetupSettings.EnoughDaysForSupport))
                {
                    SupportForm warningDialog = new SupportForm();
                    warningDialog.SetMessage(endPeriodDate);
                    warningDialog.ShowDialog();
                }
            }

		    _doNotUseZeroValues = doNotUseZeroValues;

            // Created before the thread starts because the thread body signals it right after
            // creating the engine.
            RenderingWaitHandle = new AutoResetEvent(false);

			RenderingThread = new Thread(RenderingEngineThreadStart);
			RenderingThread.Priority = ThreadPriority.Highest;
            RenderingThread.Start();
			// Blocks until RenderingEngineThreadStart has assigned RenderingEngine; without this
			// wait the subscriptions below could run against a null engine.
			RenderingWaitHandle.WaitOne();

			// The X, Y and Z scan events feed the form's B, C and D scan windows in that order;
			// see the handlers below.
			RenderingEngine.NewVScan += RenderingEngine_NewVScan;
			RenderingEngine.NewXScan += RenderingEngine_NewXScan;
			RenderingEngine.NewYScan += RenderingEngine_NewYScan;
			RenderingEngine.NewZScan += RenderingEngine_NewZScan;

			RenderingEngine.LoadError += RenderingEngine_LoadError;
			RenderingEngine.LoadProgress += RenderingEngine_LoadProgress;
			RenderingEngine.LoadFinished += RenderingEngine_LoadFinished;

            RenderingEngine.SaveFinished += RenderingEngine_SaveFinished;

			Trace.WriteLine("Rendering engine creation: OK");
         
            DataTypesSupporting availableDataTypes = new DataTypesSupporting();
            // VLM is available to both products; each product type then adds its own formats.
            availableDataTypes.VLM = true;

            ApplicationTypeEnum appType = ApplicationTypeEnum.Concrete;
            if (type == SoftwareTypeEnum.Concrete)
            {
                availableDataTypes.LBV = true;
                availableDataTypes.MLC = true;
                availableDataTypes.M3D = true;
                availableDataTypes.CFG = true;
                availableDataTypes.IVV = true;

                appType = ApplicationTypeEnum.Concrete;
                screenshotDialog.SetConcrete();
            }
            if (type == SoftwareTypeEnum.Metal)
            {
                availableDataTypes.SGR = true;
                availableDataTypes.SCM = true;

                appType = ApplicationTypeEnum.Metal;
                screenshotDialog.SetMetal();
            }

            guiForm = new Viewer(this, appType, availableDataTypes, currentLanguage);
            guiForm.InitWindows(ToDrawWatermark);
            guiForm.SetCursorColors(ViewerControls.ColorMapStyle.Acs);
            guiForm.FontScale = 1.5f;
		    guiForm.FormClosing += GuiForm_FormClosing;

            Trace.WriteLine("Window form creation: OK");
			// Runs the UI message loop on this thread and blocks until the form closes.
			Application.Run(guiForm);
		}

		#endregion

		#region Rendering Engine handling

		/// <summary>
		/// Body of the rendering thread: it creates the engine on this thread, releases the waiting
		/// constructor, and then stays in the engine's message loop, which handles every message
		/// pushed by the public methods.
		/// </summary>
		void RenderingEngineThreadStart()
		{
			RenderingEngine = new VolumeEngine{DoNotUseZeroValues = _doNotUseZeroValues};
			lock (RenderingWaitHandle)
			{
				RenderingWaitHandle.Set();
			}
			RenderingEngine.MessageQueue();
		}

        /// <summary>
        /// The flag is set before the abort message is pushed, so engine events raised during
        /// shutdown no longer Invoke onto the closing form.
        /// </summary>
        void GuiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
	        isFormDisposing = true;
            if (RenderingEngine != null)
            {
                RenderingEngine.PushMessage(new AbortMessage());
            }
            guiForm.CloseForm();

            Trace.WriteLine("IntroView-JALBETOR FINISH " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
        }

        /// <summary>
        /// Invoke is synchronous, so the engine side waits here until the form has handled the load
        /// error.
        /// </summary>
        void RenderingEngine_LoadError(bool bReport)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() =>{guiForm.LoadAbort(bReport);}));
            }
        }

        void RenderingEngine_LoadProgress(int percentLoaded, String comment)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.LoadProgress(percentLoaded, comment); }));
            }
        }

        void RenderingEngine_LoadFinished(DataSetInfo dataSetInfo)
        {
            // The comparison is case-sensitive: a path ending in ".m3d" gives true, while ".M3D"
            // gives false.
            bool isM3D = Path.GetExtension(fileName) == ".m3d";
            Trace.WriteLine("File loaded: " + fileName);

            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.LoadFinished(dataSetInfo, isM3D); }));
            }
        }

        /// <summary>
        /// Each scan event carries two bitmaps, a time and a message type, and the form receives
        /// them unchanged on the UI thread.
        /// </summary>
        private void RenderingEngine_NewVScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.NewVScan(bmp1, bmp2, time, type); }));
            }
        }
        /// <summary>
        /// Engine X scans are shown in the form's B-scan window.
        /// </summary>
        private void RenderingEngine_NewXScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.NewBScan(bmp1, bmp2, time, type); }));
            }
        }
        /// <summary>
        /// Engine Y scans are shown in the form's C-scan window.
        /// </summary>
        private void RenderingEngine_NewYScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.NewCScan(bmp1, bmp2, time, type); }));
            }
        }
        /// <summary>
        /// Engine Z scans are shown in the form's D-scan window.
        /// </summary>
        private void RenderingEngine_NewZScan(Bitmap bmp1, Bitmap bmp2, long time, MessageType type)
        {
            if (!isFormDisposing)
            {
                guiForm.Invoke(new Action(() => { guiForm.NewDScan(bmp1, bmp2, time, type); }));
            }
        }
		#endregion

		#region Public methods
		/// <summary>
		/// Stores the title and path, then loads through FileReloading, so both entry points send
		/// the same load message.
		/// </summary>
		public void FileLoading(String fileTitel, string fileName, string scanItem, bool isFullVisualization, ZeroPositionEnum zeroPosition)
		{
			dataSetName = fileTitel;
			this.fileName = fileName;

            FileReloading(scanItem, isFullVisualization, zeroPosition);
		}

		/// <summary>
		/// Reloads whatever path is in fileName. Called before any FileLoading, it sends an empty
		/// path. The screenshot report and the defect flag are reset because the load replaces the
		/// data they describe.
		/// </summary>
		public void FileReloading(string scanItem, bool isFullVisualization, ZeroPositionEnum zeroPosition)
        {
            screenshotDialog.ClearReport();
            isDefectEnabled = false;

            RenderingEngine.PushMessage(new LoadStartMessage(fileName, scanItem, isFullVisualization, zeroPosition, currentCulture));
        }

        /// <summary>
        /// A single-slice or volume-less data set starts in the B-scan window; otherwise the volume
        /// window starts with axis order Y, Z, X. In both cases the request is registered with the
        /// form before the message is pushed, so the form knows of it before the engine can reply.
        /// </summary>
        public void StartRendering(DataSetInfo dsf)
        {
            isRendered = true;
            isBScan = dsf.IsOneSlice;
            if (dsf.IsOneSlice || dsf.IsNoVolume)
            {
                StartRenderingMessage msg = new StartRenderingMessage(guiForm.BScanDrawingAreaSize, 0.0f, 0.0f, 0.0f, 50.0f);
                guiForm.AddBScanRequest(msg.MessageType, msg.TimeStamp);
                RenderingEngine.PushMessage(msg);
            }
            else
            {
                StartRenderingMessage msg = new StartRenderingMessage(guiForm.VolumeDrawingAreaSize, 0.0f, 0.0f, 0.0f, 50.0f, "Y", "Z", "X");
                guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
                RenderingEngine.PushMessage(msg);
            }
        }

        public void FinishRendering()
        {
            isRendered = false;
        }

        /// <summary>
        /// Does not clear fileName, so a later FileReloading reloads the last file.
        /// </summary>
        public void FileClosing()
		{
            isDefectEnabled = false;
            dataSetName = "";
            RenderingEngine.PushMessage(new CloseFileMessage());
		}

        /// <summary>
        /// Runs on the UI thread and adds the progress bar directly; RenderingEngine_SaveFinished
        /// removes it again.
        /// </summary>
        public void FileSaving(String fileName)
        {
            guiForm.AddProgreeBar(GuiResource.TitleDataSaving + "...");
            RenderingEngine.PushMessage(new SaveDataMessage(fileName, isBScan));
        }

        /// <summary>
        /// Unlike the other engine callbacks, this one does not check isFormDisposing before
        /// calling Invoke.
        /// </summary>
        void RenderingEngine_SaveFinished()
        {
            guiForm.Invoke(new Action(() => { guiForm.RemoveProgressBar(); }));
        }

        /// <summary>
        /// isPlane selects the form's request variant without the volume window; the message itself
        /// is the same in both cases. TextureEnabling and SurfaceEnabling follow the same pattern.
        /// </summary>
        public void RaycastEnabling(bool isPlane)
        {
            RenderModeMessage msg = new RenderModeMessage(RenderModeEnum.RayCast);
            if (isPlane)
            {
                guiForm.RequestPossibleScansWoVolume(msg.MessageType, msg.TimeStamp);
            }
            else
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        public void TextureEnabling(bool isPlane)
        {
            RenderModeMessage msg = new RenderModeMessage(RenderModeEnum.Texture);
            if (isPlane)
            {
                guiForm.RequestPossibleScansWoVolume(msg.MessageType, msg.TimeStamp);
            }
            else
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        public void SurfaceEnabling(bool isPlane)
        {
            RenderModeMessage msg = new RenderModeMessage(RenderModeEnum.Surface);
            if (isPlane)
            {
                guiForm.RequestPossibleScansWoVolume(msg.MessageType, msg.TimeStamp);
            }
            else
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Sends nothing unless both dimensions are positive, so a zero-sized drawing area produces
        /// no resize message.
        /// </summary>
        public void VolumeSizeChanged()
        {
            if (guiForm.VolumeDrawingAreaSize.Width > 0)
            {
                if (guiForm.VolumeDrawingAreaSize.Height > 0)
                {
                    WindowSizeMessage msg = new WindowSizeMessage(guiForm.VolumeDrawingAreaSize);
                    guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
                    RenderingEngine.PushMessage(msg);
                }
            }
        }

        /// <summary>
        /// Sends the current volume area size for the volume window alone; the three zoom methods
        /// below do the same for the B, C and D windows.
        /// </summary>
        public void VolumeEnabling()
        {
            ActualScanSizeMessage msg = new ActualScanSizeMessage(WindowEnum.Volume, guiForm.VolumeDrawingAreaSize);
            guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void BScanZoom()
        {
            ActualScanSizeMessage msg = new ActualScanSizeMessage(WindowEnum.XScan, guiForm.BScanDrawingAreaSize);
            guiForm.AddBScanRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void CScanZoom()
        {
            ActualScanSizeMessage msg = new ActualScanSizeMessage(WindowEnum.YScan, guiForm.CScanDrawingAreaSize);
            guiForm.AddCScanRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void DScanZoom()
        {
            ActualScanSizeMessage msg = new ActualScanSizeMessage(WindowEnum.ZScan, guiForm.DScanDrawingAreaSize);
            guiForm.AddDScanRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// One message carries all four area sizes, so all four windows register the same type and
        /// timestamp and are answered by a single engine request.
        /// </summary>
        public void BCDZoom()
        {
            ActualScanSizeMessage msg = new ActualScanSizeMessage(guiForm.VolumeDrawingAreaSize, guiForm.BScanDrawingAreaSize,
                guiForm.CScanDrawingAreaSize, guiForm.DScanDrawingAreaSize);
            guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            guiForm.AddBScanRequest(msg.MessageType, msg.TimeStamp);
            guiForm.AddCScanRequest(msg.MessageType, msg.TimeStamp);
            guiForm.AddDScanRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Disabling still informs the engine but registers no volume redraw.
        /// </summary>
        public void VolumeOverviewEnabling(bool enabled)
        {
            VolumeOverviewMessage msg = new VolumeOverviewMessage(enabled);
            if (enabled)
            {
                guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Sets GateCut before pushing; FullEnabling and CutEnabling are the only places that
        /// change the flag the slider handlers read.
        /// </summary>
        public void FullEnabling()
        {
            GateCut = false;
            GateModeMessage msg = new GateModeMessage(GateModeType.Full);
            guiForm.RequestPossibleScansWoVolumeC(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void CutEnabling()
        {
            GateCut = true;
            GateModeMessage msg = new GateModeMessage(GateModeType.Cut);
            guiForm.RequestPossibleScansWoVolumeC(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void OriginSystemEnabling(bool enabled)
        {
            OriginArrowsMessage msg = new OriginArrowsMessage(enabled);
            guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Only an enable while already enabled is skipped. Example: state on and enable again
        /// gives no message; state on and disable, or state off with either value, updates the flag
        /// and sends.
        /// </summary>
        public void DefectEnabling(bool enabled)
        {
            if (!(isDefectEnabled && enabled))
            {
                isDefectEnabled = enabled;
                DefectsMessage msg = new DefectsMessage(enabled);
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
                RenderingEngine.PushMessage(msg);
            }
        }

	    public void ScreenShotMaking(ScreenShotSettings sets)
	    {
            sets.DataSetName = dataSetName;
            sets.FileSource = fileName;
            screenshotDialog.UpdateGuiLanguage();
            screenshotDialog.FillReportingData(sets);
            
            screenshotDialog.ShowDialog();
	    }

        public void LanguageChanging(ActualLanguage language)
        {
            SetCurrentLanguage(language);
        }

        /// <summary>
        /// A language outside the three cases keeps the previous culture. The culture is set on the
        /// calling thread and the application only; the engine receives the culture name through
        /// LoadStartMessage.
        /// </summary>
        private void SetCurrentLanguage(ActualLanguage language)
        {
            switch (language)
            {
                case ActualLanguage.English:
                    currentCulture = "en-GB";
                    break;
                case ActualLanguage.German:
                    currentCulture = "de-DE";
                    break;
                case ActualLanguage.Russian:
                    currentCulture = "ru-RU";
                    break;
            }
            CultureInfo eng = new CultureInfo(currentCulture);
            Thread.CurrentThread.CurrentCulture = eng;
            Thread.CurrentThread.CurrentUICulture = eng;
            Application.CurrentCulture = eng;
        }

        public void SliceEnabling(bool enable)
        {
            SlicesMessage msg = new SlicesMessage(enable);
            guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void BPlanesVisible(bool visible)
        {
            GatedPlanesMessage msg = new GatedPlanesMessage(GatedPlanesEnum.XPlanes, visible);
            guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void CPlanesVisible(bool visible)
        {
            GatedPlanesMessage msg = new GatedPlanesMessage(GatedPlanesEnum.YPlanes, visible);
            guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        public void DPlanesVisible(bool visible)
        {
            GatedPlanesMessage msg = new GatedPlanesMessage(GatedPlanesEnum.ZPlanes, visible);
            guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }
        
        /// <summary>
        /// Equal start and end values move one plane, unequal values set a range. While isUpdating
        /// is true the message is pushed but no redraw is registered. Example: 10 and 10 give a
        /// single plane; 10 and 20 in Cut mode also register the C and D windows. CSliderChanged
        /// and DSliderChanged mirror this for their own axes.
        /// </summary>
        public void BSliderChanged(float newStartValue, float newEndValue, bool isUpdating)
        {
            if (!isRendered)
            {
                return;
            }

            PlaneMoveMessage msg;
            if (newStartValue == newEndValue)
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.XPlanes,newStartValue);
            }
            else
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.XPlanes, newStartValue,newEndValue);
            }
            
            if (!isUpdating)
            {
                guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                guiForm.AddBScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                if (GateCut && newStartValue != newEndValue)
                {
                    guiForm.AddCScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                    guiForm.AddDScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                }
            }
            RenderingEngine.PushMessage(msg);
        }

        public void CSliderChanged(float newStartValue, float newEndValue, bool isUpdating)
        {
            if (!isRendered)
            {
                return;
            }

            PlaneMoveMessage msg;
            if (newStartValue == newEndValue)
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.YPlanes, newStartValue);
            }
            else
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.YPlanes, newStartValue, newEndValue);
            }
            
            if (!isUpdating)
            {
                guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                guiForm.AddCScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                if (GateCut && newStartValue != newEndValue)
                {
                    guiForm.AddBScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                    guiForm.AddDScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                }
            }
            RenderingEngine.PushMessage(msg);
        }

        public void DSliderChanged(float newStartValue, float newEndValue, bool isUpdating)
        {
            if (!isRendered)
            {
                return;
            }

            PlaneMoveMessage msg;
            if (newStartValue == newEndValue)
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.ZPlanes, newStartValue);
            }
            else
            {
                msg = new PlaneMoveMessage(GatedPlanesEnum.ZPlanes, newStartValue, newEndValue);
            }
            
            if (!isUpdating)
            {
                guiForm.AddVolumeRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                guiForm.AddDScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                if (GateCut && newStartValue != newEndValue)
                {
                    guiForm.AddBScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                    guiForm.AddCScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                }
            }
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Maps the form's color map style to the engine's style of the same name; only User passes
        /// the supplied table, and any other value throws.
        /// </summary>
        public void ColorMapStyleChanged(ViewerControls.ColorMapStyle colorMapStyle, byte[,] colorMap)
        {
            guiForm.SetCursorColors(colorMapStyle);

            ColorMapMessage msg;
            switch (colorMapStyle)
            {
                case ViewerControls.ColorMapStyle.Grey:
                    msg = new ColorMapMessage(VolumeRenderEngine.ColorMapStyle.Grey);
                    break;
                case ViewerControls.ColorMapStyle.Olympus:
                    msg = new ColorMapMessage(VolumeRenderEngine.ColorMapStyle.Olympus);
                    break;
                case ViewerControls.ColorMapStyle.Acs:
                    msg = new ColorMapMessage(VolumeRenderEngine.ColorMapStyle.Acs);
                    break;
                case ViewerControls.ColorMapStyle.Inder:
                    msg = new ColorMapMessage(VolumeRenderEngine.ColorMapStyle.Inder);
                    break;
                case ViewerControls.ColorMapStyle.User:
                    msg = new ColorMapMessage(colorMap);
                    break;
                default:
                    throw new Exception();
            }

            guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// The second argument false marks the volume threshold, and DefectThresholdChanged passes
        /// true. While dragging the message is still pushed, but no redraw is registered.
        /// </summary>
        public void ThresholdChanged(float threshold, bool isDragging)
        {
            var msg = new ThresholdMessage(threshold, false);
            if (!isDragging)
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// The defect threshold registers only the B, C and D windows, not the volume window.
        /// </summary>
        public void DefectThresholdChanged(float threshold, bool isDragging)
        {
            var msg = new ThresholdMessage(threshold, true);
            if (!isDragging)
            {
                guiForm.AddBScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                guiForm.AddCScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
                guiForm.AddDScanRequestIfNeeded(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

	    public void OpacityChanged(int opacity, bool isDragging)
        {
            var msg = new OpacityMessage((float)opacity);
            if (!isDragging)
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        public void GainChanged(int gain, bool isDragging)
        {
            var msg = new GainMessage((float) gain);
            if (!isDragging)
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        public void TGCChanged(int tgc, bool isDragging)
        {
            // The slider value is scaled down by 1000, so 1500 becomes 1.5.
            var msg = new TGCMessage((tgc)/1000f);
            if (!isDragging)
            {
                guiForm.RequestPossibleScans(msg.MessageType, msg.TimeStamp);
            }
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Emulates a left-button drag that starts at the centre of the volume area, with a new
        /// press on every call, so each shift is measured from the centre. Example: an 800x600 area
        /// and shift (30, -10) press at (400, 300) and drag to (430, 290).
        /// </summary>
        public void RotationMove(int widthShift, int heightShift)
        {
            RenderingEngine.PushMessage(new MouseButtonDownMessage(MouseButtons.Left, new Point(guiForm.VolumeDrawingAreaSize.Width / 2, guiForm.VolumeDrawingAreaSize.Height / 2)));
            RenderingEngine.PushMessage(new MouseDraggingMessage(new Point(guiForm.VolumeDrawingAreaSize.Width / 2 + widthShift, guiForm.VolumeDrawingAreaSize.Height / 2 + heightShift)));

        }

        /// <summary>
        /// Releases at the same centre-based point as RotationMove and registers the volume redraw,
        /// which RotationMove does not.
        /// </summary>
        public void RotationEnd(int widthShift, int heightShift)
        {
            var msg = new MouseButtonUpMessage(new Point(guiForm.VolumeDrawingAreaSize.Width / 2 + widthShift, guiForm.VolumeDrawingAreaSize.Height / 2 + heightShift));
            guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Same centre-based emulation as RotationMove, but with the middle button; ZoomEnd
        /// releases it.
        /// </summary>
        public void ZoomMove(int widthShift, int heightShift)
        {
            RenderingEngine.PushMessage(new MouseButtonDownMessage(MouseButtons.Middle, new Point(guiForm.VolumeDrawingAreaSize.Width / 2, guiForm.VolumeDrawingAreaSize.Height / 2)));
            RenderingEngine.PushMessage(new MouseDraggingMessage(new Point(guiForm.VolumeDrawingAreaSize.Width / 2 + widthShift, guiForm.VolumeDrawingAreaSize.Height / 2 + heightShift)));
        }

        public void ZoomEnd(int widthShift, int heightShift)
        {
            var msg = new MouseButtonUpMessage(new Point(guiForm.VolumeDrawingAreaSize.Width / 2 + widthShift, guiForm.VolumeDrawingAreaSize.Height / 2 + heightShift));
            guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Press and move register nothing with the form; only VolumeMouseUp registers a volume
        /// redraw request.
        /// </summary>
        public void VolumeMouseDown(MouseButtons mouseButton, Point loc)
        {
            RenderingEngine.PushMessage(new MouseButtonDownMessage(mouseButton, loc));
        }

        public void VolumeMouseMove(Point loc)
        {
            RenderingEngine.PushMessage(new MouseDraggingMessage(loc));
        }

        public void VolumeMouseUp(Point loc)
        {
            var msg = new MouseButtonUpMessage(loc);
            guiForm.AddVolumeRequest(msg.MessageType, msg.TimeStamp);
            RenderingEngine.PushMessage(msg);
        }

        /// <summary>
        /// Wheel steps are pushed without registering any redraw request.
        /// </summary>
        public void VolumeMouseWheel(bool isForward)
        {
            RenderingEngine.PushMessage(new MouseWheelMessage(isForward));
        }
		#endregion
    }
}
