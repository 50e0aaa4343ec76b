/*
 * Drives a volume rendering context from messages that other code pushes. PushMessage queues a
 * message and signals a wait handle. The MessageQueue loop then wakes and, in one fixed order,
 * applies the latest message of each type to the context. A LoadStart message releases the current
 * context and reader and empties the queue. Load then reads the file on a BackgroundWorker, and on
 * success a LoadFinished message brings the reader back to the loop, where Visualize builds the
 * new context and forwards its render events. Save writes the context's data to a file, CloseFile
 * releases the context, and Abort also ends the loop.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using RenderingBaseLibrary;
using DataSetLoading;

namespace VolumeRenderEngine
{
    public class VolumeEngine
    {
        /// <summary>
        /// Null while no data set is loaded. Only Visualize creates it and only contextDispose
        /// clears it, so the handlers in MessageQueue check it before use.
        /// </summary>
        protected VolumeRenderingContext context;
        /// <summary>
        /// Both GPU limits are queried once in the constructor and passed to every reader that Load
        /// creates.
        /// </summary>
        private int _maxTextureAllSize;
        private int _maxTextureDimSize;

        /// <summary>
        /// The reader of the most recent Load. A LoadFinished message is acted on only while it
        /// carries this same instance.
        /// </summary>
        protected DataSetLoading.DataSetReader reader;
        /// <summary>
        /// A new worker is made for each Load. contextDispose uses IsBusy to decide whether the
        /// reader may be disposed.
        /// </summary>
        protected BackgroundWorker loadWorker;
        protected MessageQueue messageQueue = new MessageQueue();
        /// <summary>
        /// Only the Abort handler sets this to false. The loop then ends after finishing the pass
        /// in progress.
        /// </summary>
        protected bool isRunning = true;
        /// <summary>
        /// An AutoResetEvent keeps a single signalled state, so several pushes made before the loop
        /// wakes give one wake-up, and that pass handles every queued type.
        /// </summary>
        private AutoResetEvent _waitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Written by LoadWorker_DoWork on the worker thread and read by
        /// LoadWorker_RunWorkerCompleted. It starts as Unknown.
        /// </summary>
        protected LoadingErrorEnum loadError = LoadingErrorEnum.Unknown;

        public event RenderHandler NewVScan;
        public event RenderHandler NewXScan;
        public event RenderHandler NewYScan;
        public event RenderHandler NewZScan;
        public event Action<int, string> LoadProgress;
        public event Action<bool> LoadError;
        public event Action<DataSetInfo> LoadFinished;
        public event Action SaveFinished;

        /// <summary>
        /// Replaced by the Language of each LoadStart before Load runs. Both Load and the worker
        /// set their thread cultures from it.
        /// </summary>
        protected string currentLanguage = "en-GB";

        /// <summary>
        /// Set by the program when it starts the engine; nothing in the engine reads it yet.
        /// </summary>
        public bool DoNotUseZeroValues { get; set; }

        public VolumeEngine()
        {
            _maxTextureAllSize = GPUproperties.MaxTextureAllSize();
            _maxTextureDimSize = RenderingBaseLibrary.GPUproperties.MaxTextureDimSize();
        }

        /// <summary>
        /// Combining an event field with += copies the subscriber list that NewVScan and the others
        /// hold at this moment. A handler added to NewVScan after Visualize is not forwarded to the
        /// current context. An event with no subscribers adds nothing.
        /// </summary>
        private void ContextEvents()
        {
            context.VolumeRenderEvent += NewVScan;
            context.XScanRenderEvent += NewXScan;
            context.YScanRenderEvent += NewYScan;
            context.ZScanRenderEvent += NewZScan; 
        }
        
        /// <summary>
        /// The lock serialises Set calls from several pushing threads; WaitOne in MessageQueue does
        /// not take this lock.
        /// </summary>
        public void ProcessRequest()
        {
            lock (_waitHandle) { _waitHandle.Set(); }
        }

        /// <summary>
        /// The message is queued before the signal, so the pass that the signal wakes can already
        /// see it.
        /// </summary>
        public void PushMessage(Message message)
        {
            messageQueue.PushMessage(message);
            ProcessRequest();
        }

        /// <summary>
        /// A blocking loop that runs until Abort, on whatever thread calls it. Message types are
        /// handled in the order written below, not in the order they arrived. For example, a
        /// MouseButtonUp pushed before a MouseButtonDown is still applied after it within the same
        /// pass. For each type, only the message returned by GetLastMessageOfType is applied: three
        /// Opacity messages queued before one wake-up give a single SetOpacity with the third
        /// value.
        /// </summary>
        public void MessageQueue()
        {
            while (isRunning)
            {
                // Blocks until ProcessRequest signals.
                _waitHandle.WaitOne();
                _waitHandle.Reset();

                // The button of the latest down message picks which of three context setters gets
                // the position. Any other button value is ignored.
                if (messageQueue.ContainsMessageType(MessageType.MouseButtonDown))
                {
                    MouseButtonDownMessage m = (MouseButtonDownMessage)messageQueue.GetLastMessageOfType(MessageType.MouseButtonDown);
                    if (context != null)
                        switch (m.MouseButton)
                        {
                            case System.Windows.Forms.MouseButtons.Left:
                                context.SetLeftButtonDownEventPosition(m.EventCoordinate);
                                break;
                            case System.Windows.Forms.MouseButtons.Right:
                                context.SetRightButtonDownEventPosition(m.EventCoordinate);
                                break;
                            case System.Windows.Forms.MouseButtons.Middle:
                                context.SetMiddleButtonDownEventPosition(m.EventCoordinate);
                                break;
                        }
                }
                if (messageQueue.ContainsMessageType(MessageType.MouseDragging))
                {
                    MouseDraggingMessage m = (MouseDraggingMessage)messageQueue.GetLastMessageOfType(MessageType.MouseDragging);
                    if (context != null) context.SetMouseDraggingEventPosition(m.EventCoordinate);
                }
                if (messageQueue.ContainsMessageType(MessageType.MouseButtonUp))
                {
                    MouseButtonUpMessage m = (MouseButtonUpMessage)messageQueue.GetLastMessageOfType(MessageType.MouseButtonUp);
                    if (context != null) context.SetButtonUpEventPosition(m.EventCoordinate, m.TimeStamp);
                }
                // IsForvard chooses between the two wheel events; the message carries no wheel
                // amount.
                if (messageQueue.ContainsMessageType(MessageType.MouseWheel))
                {
                    MouseWheelMessage m = (MouseWheelMessage)messageQueue.GetLastMessageOfType(MessageType.MouseWheel);
                    if (context != null)
                        if (m.IsForvard) context.SetMouseWheelForwardEvent(); else context.SetMouseWheelBackwardEvent();
                }
                if (messageQueue.ContainsMessageType(MessageType.WindowSize))
                {
                    WindowSizeMessage m = (WindowSizeMessage)messageQueue.GetLastMessageOfType(MessageType.WindowSize);
                    if (context != null) context.SetSize(m.NewSize.Width, m.NewSize.Height, m.TimeStamp);
                }

                // A single window sets only its own size. XYZVolume passes all four window sizes
                // in one call.
                if (messageQueue.ContainsMessageType(MessageType.ActualScanSize))
                {
                    ActualScanSizeMessage m = (ActualScanSizeMessage)messageQueue.GetLastMessageOfType(MessageType.ActualScanSize);
                    if (context != null)
                        switch (m.ActualScan)
                        {
                            case WindowEnum.Volume: context.SetVolumeSize(m.NewVSize.Width, m.NewVSize.Height, m.TimeStamp); break;
                            case WindowEnum.XScan: context.SetXScanSize(m.NewXSize.Width, m.NewXSize.Height, m.TimeStamp); break;
                            case WindowEnum.YScan: context.SetYScanSize(m.NewYSize.Width, m.NewYSize.Height, m.TimeStamp); break;
                            case WindowEnum.ZScan: context.SetZScanSize(m.NewZSize.Width, m.NewZSize.Height, m.TimeStamp); break;
                            case WindowEnum.XYZVolume:
                                context.SetXYZVolumeSize(
                                    m.NewVSize.Width, m.NewVSize.Height,
                                    m.NewXSize.Width, m.NewXSize.Height,
                                    m.NewYSize.Width, m.NewYSize.Height,
                                    m.NewZSize.Width, m.NewZSize.Height,
                                    m.TimeStamp); break;
                        }
                }
                if (messageQueue.ContainsMessageType(MessageType.VolumeOverview))
                {
                    VolumeOverviewMessage m = (VolumeOverviewMessage)messageQueue.GetLastMessageOfType(MessageType.VolumeOverview);
                    if (context != null) context.EnableVolumeOverview(m.Visible, m.TimeStamp);
                }
                
                if (messageQueue.ContainsMessageType(MessageType.ColorMap))
                {
                    ColorMapMessage m = (ColorMapMessage)messageQueue.GetLastMessageOfType(MessageType.ColorMap);
                    // A user colour map, when present, takes precedence; ColorMapStyle is
                    // consulted only when ColorMap is null.
                    if (context != null)
                        if (m.ColorMap != null) context.SetUserColorMap(m.ColorMap, m.TimeStamp);
                        else
                            switch (m.ColorMapStyle)
                            {
                                case ColorMapStyle.Inder: context.SetInderColorMap(m.TimeStamp); break;
                                case ColorMapStyle.Olympus: context.SetOlympusColorMap(m.TimeStamp); break;
                                case ColorMapStyle.Acs: context.SetAcsColorMap(m.TimeStamp); break;
                                case ColorMapStyle.Grey: context.SetGreyColorMap(m.TimeStamp); break;
                            }
                }
                if (messageQueue.ContainsMessageType(MessageType.Threshold))
                {
                    ThresholdMessage m = (ThresholdMessage)messageQueue.GetLastMessageOfType(MessageType.Threshold);
                    if (context != null) context.SetThreshold(m.NewThreshold, m.IsDefect, m.TimeStamp);
                }
                if (messageQueue.ContainsMessageType(MessageType.Opacity))
                {
                    OpacityMessage m = (OpacityMessage)messageQueue.GetLastMessageOfType(MessageType.Opacity);
                    if (context != null) context.SetOpacity(m.NewOpacity, m.TimeStamp);
                }
                if (messageQueue.ContainsMessageType(MessageType.Gain))
                {
                    GainMessage m = (GainMessage)messageQueue.GetLastMessageOfType(MessageType.Gain);
                    if (context != null) context.SetGain(m.NewGain, m.TimeStamp);
                }
                if (messageQueue.ContainsMessageType(MessageType.TGC))
                {
                    TGCMessage m = (TGCMessage)messageQueue.GetLastMessageOfType(MessageType.TGC);
                    if (context != null) context.SetTGC(m.NewTGC, m.TimeStamp);
                }

                if (messageQueue.ContainsMessageType(MessageType.AxesText))
                {
                    AxesTextMessage m = (AxesTextMessage)messageQueue.GetLastMessageOfType(MessageType.AxesText);
                    if (context != null) context.SetAxesText(m.XText, m.YText, m.ZText, m.TimeStamp);
                }

                if (messageQueue.ContainsMessageType(MessageType.OriginArrows))
                {
                    OriginArrowsMessage m = (OriginArrowsMessage)messageQueue.GetLastMessageOfType(MessageType.OriginArrows);
                    if (context != null) context.EnableOriginArrows(m.Visible, m.TimeStamp);
                }                

                if (messageQueue.ContainsMessageType(MessageType.RenderMode))
                {
                    RenderModeMessage m = (RenderModeMessage)messageQueue.GetLastMessageOfType(MessageType.RenderMode);                    
                    if (context != null)
                        switch (m.Mode)
                        {
                            case RenderModeEnum.RayCast: context.SetRayCastRendering(m.TimeStamp); break;
                            case RenderModeEnum.Texture: context.SetTextureRendering(m.TimeStamp); break;
                            case RenderModeEnum.Surface: context.SetSurfaceRendering(m.TimeStamp); break;
                        }
                }

                if (messageQueue.ContainsMessageType(MessageType.GateMode))
                {
                    GateModeMessage m = (GateModeMessage)messageQueue.GetLastMessageOfType(MessageType.GateMode);
                    if (context != null)
                        switch (m.GateModeType)
                        {
                            case GateModeType.Full: context.SetFullGateMode(m.TimeStamp); break;
                            case GateModeType.Cut: context.SetCutGateMode(m.TimeStamp); break;
                        }
                }
                if (messageQueue.ContainsMessageType(MessageType.Slices))
                {
                    SlicesMessage m = (SlicesMessage)messageQueue.GetLastMessageOfType(MessageType.Slices);
                    if (context != null) context.EnableSlices(m.Enable, m.TimeStamp);
                }
                if (messageQueue.ContainsMessageType(MessageType.GatedPlanes))
                {
                    GatedPlanesMessage m = (GatedPlanesMessage)messageQueue.GetLastMessageOfType(MessageType.GatedPlanes);
                    if (context != null)
                        switch (m.Planes)
                        {
                            case GatedPlanesEnum.XPlanes: context.EnableXPlanes(m.Visible, m.TimeStamp); break;
                            case GatedPlanesEnum.YPlanes: context.EnableYPlanes(m.Visible, m.TimeStamp); break;
                            case GatedPlanesEnum.ZPlanes: context.EnableZPlanes(m.Visible, m.TimeStamp); break;
                        }
                }
                if (messageQueue.ContainsMessageType(MessageType.PlaneMove))
                {
                    PlaneMoveMessage m = (PlaneMoveMessage)messageQueue.GetLastMessageOfType(MessageType.PlaneMove);
                    if (context != null)
                    {
                        // IsPlane selects a single-plane position for the chosen axis. Otherwise
                        // PosStart and PosEnd set a gate range on that axis.
                        if (m.IsPlane)
                            switch (m.Planes)
                            {
                                case GatedPlanesEnum.XPlanes: context.SetXPlane(m.Position, m.TimeStamp); break;
                                case GatedPlanesEnum.YPlanes: context.SetYPlane(m.Position, m.TimeStamp); break;
                                case GatedPlanesEnum.ZPlanes: context.SetZPlane(m.Position, m.TimeStamp); break;
                            }
                        else
                            switch (m.Planes)
                            {
                                case GatedPlanesEnum.XPlanes: context.SetXGate(m.PosStart, m.PosEnd, m.TimeStamp); break;
                                case GatedPlanesEnum.YPlanes: context.SetYGate(m.PosStart, m.PosEnd, m.TimeStamp); break;
                                case GatedPlanesEnum.ZPlanes: context.SetZGate(m.PosStart, m.PosEnd, m.TimeStamp); break;
                            }
                    }
                }

                if (messageQueue.ContainsMessageType(MessageType.Defects))
                {
                    DefectsMessage m = (DefectsMessage)messageQueue.GetLastMessageOfType(MessageType.Defects);
                    if (context != null) context.EnableDefects(m.Enable, m.TimeStamp);
                }

                // This branch has no context check, so it requires a context that Visualize has
                // already created. IsOneSlice chooses slice rendering, which takes no axis texts,
                // over volume rendering.
                if (messageQueue.ContainsMessageType(MessageType.StartRendering))
                {
                    StartRenderingMessage m = (StartRenderingMessage)messageQueue.GetLastMessageOfType(MessageType.StartRendering);
                    if (m.IsOneSlice)
                        context.StartSliceRendering(
                            m.NewSize.Width, m.NewSize.Height,
                            m.NewThreshold, m.NewOpacity, m.NewGain, m.NewThresholdDefectUp, m.TimeStamp);
                    else
                        context.StartVolumeRendering(
                            m.NewSize.Width, m.NewSize.Height,
                            m.NewThreshold, m.NewOpacity, m.NewGain,
                            m.NewThresholdDefectUp,
                            m.XText, m.YText, m.ZText, m.TimeStamp);
                }

                if (messageQueue.ContainsMessageType(MessageType.LoadStart))
                {
                    LoadStartMessage m = (LoadStartMessage)messageQueue.GetLastMessageOfType(MessageType.LoadStart);
                    // contextDispose also empties the queue. Any other message still queued at
                    // this point is dropped, including later types in this same pass such as Save,
                    // CloseFile or Abort. GC.Collect then runs after the old context and reader
                    // have been let go.
                    contextDispose();
                    GC.Collect();
                    // Must be set before Load, which applies this culture to this thread and to
                    // the worker.
                    currentLanguage = m.Language;
                    Load(m.FileName, m.ScanItem, m.IsFull, m.ZeroPosition);
                }

                // This message is pushed by LoadWorker_RunWorkerCompleted only after Read returned
                // OK, and it carries the reader whose data is passed on here. A reader that is no
                // longer the current one was closed or replaced by a newer load while it read.
                if (messageQueue.ContainsMessageType(MessageType.LoadFinished))
                {
                    LoadFinishedMessage m = (LoadFinishedMessage)messageQueue.GetLastMessageOfType(MessageType.LoadFinished);
                    if (m.Reader == reader)
                        Visualize(
                                    m.Reader.DataSet, m.Reader.CubesSet, m.Reader.DataBitCount,
                                    m.Reader.OriginGLX, m.Reader.OriginGLY, m.Reader.OriginGLZ,
                                    m.Reader.SizeGLX, m.Reader.SizeGLY, m.Reader.SizeGLZ,
                                    m.Reader.DimensionGLX, m.Reader.DimensionGLY, m.Reader.DimensionGLZ,
                                    m.Reader.DimensionCubesX, m.Reader.DimensionCubesY, m.Reader.DimensionCubesZ,
                                    m.Reader.DataType);
                }

                if (messageQueue.ContainsMessageType(MessageType.Save))
                {
                    SaveDataMessage m = (SaveDataMessage)messageQueue.GetLastMessageOfType(MessageType.Save);
                    // The bytes and all sizes come from the current context, so nothing is written
                    // while no file is loaded; SaveFinished is raised either way.
                    if (context != null)
                    {
                        byte[] bytes = context.GetByteData();
                        // 0.0001 lies below the 0.0002 cutoff in Visualize. There an X size that
                        // small is replaced by 2 for the DataSetLoader, while the unchanged value
                        // goes into DataSetInfo.
                        IvvDataSetWriter writer = new IvvDataSetWriter()
                        {
                            FileName = m.FileName,
                            Type = context.DataType,
                            DimX = context.DimX,
                            DimY = context.DimY,
                            DimZ = context.DimZ,
                            SizeX = m.IsBScan ? 0.0001f : context.SizeX,
                            SizeY = context.SizeY,
                            SizeZ = context.SizeZ,
                            OriginX = context.OriginX,
                            OriginY = context.OriginY,
                            OriginZ = context.OriginZ,
                            Data = bytes
                        };
                        writer.Write();
                    }
                    if (SaveFinished != null) SaveFinished();
                }

                if (messageQueue.ContainsMessageType(MessageType.CloseFile))
                {
                    // The CloseFile message carries nothing used here; only its presence triggers
                    // the release. The engine keeps running and waits for a new LoadStart.
                    messageQueue.GetLastMessageOfType(MessageType.CloseFile);
                    contextDispose();
                    GC.Collect();
                }

                if (messageQueue.ContainsMessageType(MessageType.Abort))
                {
                    // Abort comes last in the pass, so every earlier type in this pass has already
                    // been applied before the context is released.
                    messageQueue.GetLastMessageOfType(MessageType.Abort);
                    contextDispose();
                    isRunning = false;
                }
            }
        }

        /// <summary>
        /// Releases the rendering context and the reader and empties the message queue. After this,
        /// context is null until the next Visualize, and the handlers above leave out what needs it.
        /// A reader still being read on the worker is only let go, not disposed under it.
        /// </summary>
        private void contextDispose()
        {
            if (context != null) { context.Dispose(); context = null; }
            // reader is non-null only after a Load that also created loadWorker, so loadWorker is
            // set here. Both fields are cleared whether or not the reader was disposed.
            if (reader != null) { if (!loadWorker.IsBusy) reader.Dispose(); reader = null; }
            messageQueue.ClearQueue();
        }

        private void Load(string fileName, string scanItem, bool isFull, ZeroPositionEnum zeroPosition)
        {
            // Sets the culture of the thread that runs MessageQueue, so this lasts for the code
            // that runs after it on that thread.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(currentLanguage);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentLanguage);

            // zeroPosition becomes two flags. Edge gives (true, false), Center gives (false,
            // true), and any other value gives (false, false).
            reader = Loader.CreateReader(
                _maxTextureAllSize,
                _maxTextureDimSize,
                fileName, scanItem, isFull,
                zeroPosition == ZeroPositionEnum.Edge, zeroPosition == ZeroPositionEnum.Center);
            // No reader serves the file's extension: reported as a file of the wrong format.
            if (reader == null)
            {
                if (LoadError != null) LoadError(true);
                return;
            }
            // Progress from the reader is relayed unchanged through LoadProgress. It is raised on
            // whichever thread the reader reports from.
            reader.LoadStateEvent += new Action<int, string>(Reader_LoadStateEvent);

            loadWorker = new BackgroundWorker();
            loadWorker.DoWork += new DoWorkEventHandler(LoadWorker_DoWork);
            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadWorker_RunWorkerCompleted);
            // The reader goes in as the worker argument, so DoWork reads the reader from this call
            // even if the reader field is replaced later.
            loadWorker.RunWorkerAsync(reader);
        }

        private void LoadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker runs on a thread other than the one that called Load, so the culture from
            // LoadStart is applied here again.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(currentLanguage);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentLanguage);
            // The result is kept in a field for RunWorkerCompleted. An exception thrown by Read
            // leaves Unknown in place. The reader read is handed on as the worker's result.
            loadError = LoadingErrorEnum.Unknown;
            loadError = (e.Argument as DataSetReader).Read();
            e.Result = e.Argument;
        }

        private void Reader_LoadStateEvent(int percentLoaded, string comment)
        {
            if (LoadProgress != null) LoadProgress(percentLoaded, comment); 
        }

        private void LoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Disposes the worker that loadWorker names when the completion runs, which is the one
            // from the latest Load.
            loadWorker.Dispose();
            messageQueue.GetLastMessageOfType(MessageType.LoadProgress);
            // Any result other than OK is reported as an error. The flag passed on is false
            // only for NoReport, and true for every other failure.
            if (loadError != LoadingErrorEnum.OK)
            {
                // e.Error is set only when Read threw. In that case loadError is Unknown.
                if (e.Error != null) System.Diagnostics.Trace.TraceError(e.Error.ToString());
                bool file_worked = (loadError != LoadingErrorEnum.NoReport);
                if (LoadError != null) LoadError(file_worked);
            }
            else
            {
                Trace.WriteLine("Reader has finished");
                // The reader that was read is handed back to the message thread, so Visualize and
                // context creation run there and not on the worker thread.
                PushMessage(new LoadFinishedMessage((DataSetReader)e.Result));
            }
        }

        protected void Visualize(
                   ushort[] dataSet, ushort[] cubesSet, int bit,
                   float ox, float oy, float oz,
                   float sx, float sy, float sz,
                   int dx, int dy, int dz,
                   int ddx, int ddy, int ddz,
                   DataSetType type
            )
        {
            Trace.WriteLine("Start rendering");
            // Stays true if DataSetLoader throws, but in that case the exception is rethrown and
            // the value goes unused.
            bool isLower = true;
            try
            {
                // Only the X size is clamped. For example, sx = 0.0001 reaches the loader as 2,
                // while sx = 0.5 passes unchanged. sy and sz are never changed.
                var loader = new DataSetLoader(
                        dataSet, bit,
                        ox, oy, oz,
                        sx < 0.0002 ? 2 : sx, sy, sz,
                        dx, dy, dz,
                        cubesSet,
                        ddx, ddy, ddz,
                        type);
                isLower = loader.IsLower;

                // The context is assigned before ContextEvents, which subscribes to the events on
                // the field. MessageQueue handlers can reach it from the next pass on.
                context = new VolumeRenderingContext(loader);
                ContextEvents();
                loader = null;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                Trace.WriteLine(e.InnerException);
                // The exception propagates out of Visualize and then out of MessageQueue, which
                // has no handler, so LoadFinished is not raised.
                throw e;
            }
            Trace.WriteLine("Rendering is initialized");
            // DataSetInfo receives the sx given to Visualize, not the clamped value. Its last
            // argument is true only for Ivision data.
            if (LoadFinished != null)
                LoadFinished(new DataSetInfo(
                    ox, oy, oz, sx, sy, sz, dx, dy, dz,
                    isLower,
                    type == DataSetType.Ivision));
        }
    }
}
