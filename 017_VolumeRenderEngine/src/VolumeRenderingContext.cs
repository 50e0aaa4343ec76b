/*
 * Wraps one loaded volume data set and drives thirteen render windows: one 3D volume view and, for
 * each of the X, Y and Z axes, four slice windows (plain, defect, gate-cut and gate-cut defect).
 * Each public setter stores a parameter in a field, pushes it through an Update method to the
 * windows that use it, and then renders the views it affects again. Rendering raises one of four
 * RenderHandler events with a main bitmap, an optional defect bitmap, the caller's time and a
 * MessageType naming the cause. actualScan decides which views are raised, gateMode and renderMode
 * choose between the full and cut slice windows, and defectMode adds the second bitmap. The
 * constructor builds everything from a DataSetLoader, StartVolumeRendering or StartSliceRendering
 * pushes the first settings, and handlers must be attached to the events before any call that
 * renders.
 */
using System.Drawing;
using DataSetLoading;
using RenderingDataBaseLibrary;
using RenderingSimpleVolumeLibrary;

namespace VolumeRenderEngine
{
    /// <summary>
    /// Signature of the four render events: main is the rendered view, add is the matching defect
    /// window's bitmap when defectMode is on and null otherwise, time is passed through unchanged
    /// from the caller (mouse drag and wheel pass 0), and type names the request that caused the
    /// render.
    /// </summary>
    public delegate void RenderHandler(Bitmap main, Bitmap add, long time, MessageType type);

    /// <summary>
    /// Lifetime runs constructor, then one Start call, then any number of setters, then Dispose;
    /// every setter works on the windows built in the constructor.
    /// </summary>
    public class VolumeRenderingContext
    {
        /// <summary>
        /// Set only by the two Start methods and read only by SetSize, so window resizes before a
        /// Start call resize the view without raising an event.
        /// </summary>
        protected bool isRendering = false;

        /// <summary>
        /// Copied from the loader once in the constructor and never read again here.
        /// </summary>
        public DataSetType DataType;

        /// <summary>
        /// Geometry of the full-resolution volume; its origin is centred on zero, unlike the loader
        /// origin used for planes and gates.
        /// </summary>
        protected DataGeometry dataGeometry;
        /// <summary>
        /// Volume samples scaled by scaleCoefficient; GetByteData reads them back with the same
        /// coefficient.
        /// </summary>
        protected ColorImage input;
        /// <summary>
        /// The 3D view, which also owns the six clipping plane objects handed to the slice windows
        /// in the constructor.
        /// </summary>
        protected VolumeSceneWindow volumeWindow;
        /// <summary>
        /// Plain slice windows, clipped only by their own axis' start and end planes; used when the
        /// gate is full or slices are shown.
        /// </summary>
        protected XScanSceneWindow xScanWindow;
        protected YScanSceneWindow yScanWindow;
        protected ZScanSceneWindow zScanWindow;


        /// <summary>
        /// Defect windows paired with the plain slice windows; they receive only the defect color
        /// map and thresholdUp, plus gain and TGC, and their bitmap becomes the add argument of an
        /// event.
        /// </summary>
        protected XScanSceneWindow xDefectWindow;
        protected YScanSceneWindow yDefectWindow;
        protected ZScanSceneWindow zDefectWindow;


        /// <summary>
        /// Cut slice windows, clipped by all six planes, used instead of the plain ones when
        /// gateMode is GATECUT and renderMode is not SLICES.
        /// </summary>
        protected XScanSceneWindow xScanCutWindow;
        protected YScanSceneWindow yScanCutWindow;
        protected ZScanSceneWindow zScanCutWindow;


        /// <summary>
        /// Defect windows paired with the cut slice windows; the render methods pick them under the
        /// same condition.
        /// </summary>
        protected XScanSceneWindow xDefectCutWindow;
        protected YScanSceneWindow yDefectCutWindow;
        protected ZScanSceneWindow zDefectCutWindow;

        /// <summary>
        /// Mirrors the mode last set on the windows; SLICES is set only by EnableSlices and forces
        /// the plain slice windows in the render methods.
        /// </summary>
        protected RenderMode renderMode = RenderMode.RAYCAST;
        /// <summary>
        /// Decides which views the render methods raise: VOLUME shows only the volume, XSCAN to
        /// ZSCAN one slice view, XVOLUME to ZVOLUME a slice view plus a small volume overview, and
        /// XYZVOLUME all four.
        /// </summary>
        protected ScanType actualScan = ScanType.VOLUME;
        /// <summary>
        /// Read only by the three slice render methods; it never affects the volume view.
        /// </summary>
        protected GateMode gateMode = GateMode.GATEFULL;

        /// <summary>
        /// When true each slice event carries the defect bitmap as its second argument.
        /// </summary>
        protected bool defectMode = false;

        /// <summary>
        /// Last X gate range and X plane position, kept so that EnableSlices and the Start methods
        /// can push them to the volume window again; Y and Z follow the same pattern.
        /// </summary>
        protected float xGateStartPos;
        protected float xGateEndPos;
        protected float xPlanePos;

        protected float yGateStartPos;
        protected float yGateEndPos;
        protected float yPlanePos;

        protected float zGateStartPos;
        protected float zGateEndPos;
        protected float zPlanePos;

        /// <summary>
        /// Holds the current and defect color maps; it is null after Dispose, so color-map calls
        /// then fail.
        /// </summary>
        protected ColorMaps colorMaps;
        /// <summary>
        /// threshold goes to the volume and slice windows, thresholdUp only to the six defect
        /// windows.
        /// </summary>
        protected float threshold = 0.0f;
        protected float thresholdUp = 0.0f;
        /// <summary>
        /// opacity is the value UpdateOpacity pushes; opacityTexture keeps the texture-mode value
        /// while other modes zero opacity, and SetTextureRendering copies it back.
        /// </summary>
        protected float opacity = 0.0f;
        protected float opacityTexture = 0.0f;
        /// <summary>
        /// Pushed to all thirteen windows, defect ones included.
        /// </summary>
        protected float gain = 0.0f;
        /// <summary>
        /// Time-gain compensation in dB per mm of depth, pushed to the windows as gain is.
        /// </summary>
        protected float tgc = 0.0f;

        /// <summary>
        /// Factor applied to samples on load and on GetByteData; see the constructor for how it is
        /// derived.
        /// </summary>
        protected int scaleCoefficient = 1;

        #region Update

        /// <summary>
        /// Sends the current map to the volume window and the six non-defect slice windows; defect
        /// windows are left to UpdateDefectColorTable.
        /// </summary>
        protected void UpdateColorTable()
        {
            volumeWindow.SetColorTable(colorMaps.ColorMapPoints);
            xScanWindow.SetColorTable(colorMaps.ColorMapPoints);
            yScanWindow.SetColorTable(colorMaps.ColorMapPoints);
            zScanWindow.SetColorTable(colorMaps.ColorMapPoints);
            xScanCutWindow.SetColorTable(colorMaps.ColorMapPoints);
            yScanCutWindow.SetColorTable(colorMaps.ColorMapPoints);
            zScanCutWindow.SetColorTable(colorMaps.ColorMapPoints);
        }

        /// <summary>
        /// Sends the defect map to the six defect windows only; called by the Start methods, not by
        /// the color-map setters.
        /// </summary>
        protected void UpdateDefectColorTable()
        {
            xDefectWindow.SetColorTable(colorMaps.DefectColorMap);
            yDefectWindow.SetColorTable(colorMaps.DefectColorMap);
            zDefectWindow.SetColorTable(colorMaps.DefectColorMap);

            xDefectCutWindow.SetColorTable(colorMaps.DefectColorMap);
            yDefectCutWindow.SetColorTable(colorMaps.DefectColorMap);
            zDefectCutWindow.SetColorTable(colorMaps.DefectColorMap);
        }

        /// <summary>
        /// Seven windows: the volume and the six non-defect slice windows.
        /// </summary>
        protected void UpdateThreshold()
        {
            volumeWindow.SetThreshold(threshold);
            xScanWindow.SetThreshold(threshold);
            yScanWindow.SetThreshold(threshold);
            zScanWindow.SetThreshold(threshold);
            xScanCutWindow.SetThreshold(threshold);
            yScanCutWindow.SetThreshold(threshold);
            zScanCutWindow.SetThreshold(threshold);
        }

        /// <summary>
        /// The six defect windows take thresholdUp through the same SetThreshold call the other
        /// windows use for threshold.
        /// </summary>
        protected void UpdateDefectUpThreshold()
        {
            xDefectWindow.SetThreshold(thresholdUp);
            yDefectWindow.SetThreshold(thresholdUp);
            zDefectWindow.SetThreshold(thresholdUp);
            xDefectCutWindow.SetThreshold(thresholdUp);
            yDefectCutWindow.SetThreshold(thresholdUp);
            zDefectCutWindow.SetThreshold(thresholdUp);
        }

        /// <summary>
        /// Pushes opacity, not opacityTexture, to the volume and the six non-defect slice windows.
        /// </summary>
        protected void UpdateOpacity()
        {
            volumeWindow.SetOpacity(opacity);
            xScanWindow.SetOpacity(opacity);
            yScanWindow.SetOpacity(opacity);
            zScanWindow.SetOpacity(opacity);
            xScanCutWindow.SetOpacity(opacity);
            yScanCutWindow.SetOpacity(opacity);
            zScanCutWindow.SetOpacity(opacity);
        }

        /// <summary>
        /// Unlike threshold and opacity, gain reaches all thirteen windows.
        /// </summary>
        protected void UpdateGain()
        {
            volumeWindow.SetGain(gain);
            xScanWindow.SetGain(gain);
            yScanWindow.SetGain(gain);
            zScanWindow.SetGain(gain);
            xScanCutWindow.SetGain(gain);
            yScanCutWindow.SetGain(gain);
            zScanCutWindow.SetGain(gain);
            xDefectWindow.SetGain(gain);
            yDefectWindow.SetGain(gain);
            zDefectWindow.SetGain(gain);
            xDefectCutWindow.SetGain(gain);
            yDefectCutWindow.SetGain(gain);
            zDefectCutWindow.SetGain(gain);
        }

        /// <summary>
        /// TGC goes to the same thirteen windows as gain.
        /// </summary>
        protected void UpdateTGC()
        {
            volumeWindow.SetTGC(tgc);
            xScanWindow.SetTGC(tgc);
            yScanWindow.SetTGC(tgc);
            zScanWindow.SetTGC(tgc);
            xScanCutWindow.SetTGC(tgc);
            yScanCutWindow.SetTGC(tgc);
            zScanCutWindow.SetTGC(tgc);
            xDefectWindow.SetTGC(tgc);
            yDefectWindow.SetTGC(tgc);
            zDefectWindow.SetTGC(tgc);
            xDefectCutWindow.SetTGC(tgc);
            yDefectCutWindow.SetTGC(tgc);
            zDefectCutWindow.SetTGC(tgc);
        }
        #endregion

        #region Rendering

        #region Render Events

        /// <summary>
        /// Raised for the volume view; like the other three events it is invoked without a null
        /// check, so it needs a handler before any render.
        /// </summary>
        public event RenderHandler VolumeRenderEvent;

        /// <summary>
        /// Renders and raises the volume bitmap only when actualScan includes the volume, so calls
        /// made in a slice-only state do nothing.
        /// </summary>
        protected void RenderVolume(long time, MessageType type)
        {
            // Every mode except XSCAN, YSCAN and ZSCAN shows the volume, either as the main view
            // or as the overview beside a slice.
            if ((actualScan == ScanType.VOLUME) || (actualScan == ScanType.XVOLUME) || (actualScan == ScanType.YVOLUME)
                || (actualScan == ScanType.ZVOLUME) || (actualScan == ScanType.XYZVOLUME))
            {
                VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, type);
            }
        }

        public event RenderHandler XScanRenderEvent;

        /// <summary>
        /// Raises the X slice view when actualScan is XSCAN, XVOLUME or XYZVOLUME; the defect
        /// bitmap is rendered only when defectMode is on.
        /// </summary>
        protected void RenderXScan(long time, MessageType type)
        {
            if ((actualScan == ScanType.XSCAN) || (actualScan == ScanType.XVOLUME) || (actualScan == ScanType.XYZVOLUME))
            {
                // SLICES mode overrides the gate: with GATECUT and SLICES the plain windows are
                // still used, so the cut windows are chosen only for GATECUT with RAYCAST, TEXTURE
                // or SURFACE.
                if ((gateMode == GateMode.GATEFULL) || (renderMode == RenderMode.SLICES))
                    XScanRenderEvent(xScanWindow.RenderToBitmap(), defectMode == true ? xDefectWindow.RenderToBitmap() : null, time, type);
                else
                    XScanRenderEvent(xScanCutWindow.RenderToBitmap(), defectMode == true ? xDefectCutWindow.RenderToBitmap() : null, time, type);
            }
        }

        public event RenderHandler YScanRenderEvent;

        /// <summary>
        /// Same selection as RenderXScan for the Y axis and the YSCAN, YVOLUME and XYZVOLUME modes.
        /// </summary>
        protected void RenderYScan(long time, MessageType type)
        {
            if ((actualScan == ScanType.YSCAN) || (actualScan == ScanType.YVOLUME) || (actualScan == ScanType.XYZVOLUME))
            {
                if ((gateMode == GateMode.GATEFULL) || (renderMode == RenderMode.SLICES))
                    YScanRenderEvent(yScanWindow.RenderToBitmap(), defectMode == true ? yDefectWindow.RenderToBitmap() : null, time, type);
                else
                    YScanRenderEvent(yScanCutWindow.RenderToBitmap(), defectMode == true ? yDefectCutWindow.RenderToBitmap() : null, time, type);
            }
        }

        public event RenderHandler ZScanRenderEvent;

        /// <summary>
        /// Same selection as RenderXScan for the Z axis and the ZSCAN, ZVOLUME and XYZVOLUME modes.
        /// </summary>
        protected void RenderZScan(long time, MessageType type)
        {
            if ((actualScan == ScanType.ZSCAN) || (actualScan == ScanType.ZVOLUME) || (actualScan == ScanType.XYZVOLUME))
            {
                if ((gateMode == GateMode.GATEFULL) || (renderMode == RenderMode.SLICES))
                    ZScanRenderEvent(zScanWindow.RenderToBitmap(), defectMode == true ? zDefectWindow.RenderToBitmap() : null, time, type);
                else
                    ZScanRenderEvent(zScanCutWindow.RenderToBitmap(), defectMode == true ? zDefectCutWindow.RenderToBitmap() : null, time, type);
            }
        }

        /// <summary>
        /// Raises the shown views in a fixed order, volume then X, Y and Z, each with the same time
        /// and type; views excluded by actualScan are skipped.
        /// </summary>
        protected void Render(long time, MessageType type)
        {
            RenderVolume(time, type);
            RenderXScan(time, type);
            RenderYScan(time, type);
            RenderZScan(time, type);
        }

        #endregion

        #endregion

        #region Public interface

        #region Constructor

        /// <summary>
        /// Builds both data images, the thirteen windows and the default planes and gates from the
        /// loader; nothing is rendered and no event is raised here.
        /// </summary>
        public VolumeRenderingContext(DataSetLoader loader)
        {
            DataType = loader.DataType;

            // Scales samples up to a 16-bit range: 12-bit data gives 2^(16-12) = 16, 8-bit gives
            // 256, and 16-bit gives 1.
            scaleCoefficient = (int)(System.Math.Pow(2, 16 - loader.DataBitCount));

            // Origins are half the physical size negated, centring the box on zero: SizeX = 100
            // gives OriginX = -50.
            dataGeometry = new DataGeometry
                               {
                                   DimX = loader.DimensionX,
                                   DimY = loader.DimensionY,
                                   DimZ = loader.DimensionZ,
                                   SizeX = loader.SizeX,
                                   SizeY = loader.SizeY,
                                   SizeZ = loader.SizeZ,
                                   OriginX = -loader.SizeX / 2f,
                                   OriginY = -loader.SizeY / 2f,
                                   OriginZ = -loader.SizeZ / 2f
                               };

            // Dimensions come from dataGeometry, so the ushort data must hold DimX*DimY*DimZ
            // samples.
            input = new ColorImage(dataGeometry.DimX, dataGeometry.DimY, dataGeometry.DimZ);
            input.SetData(loader.UshortData, scaleCoefficient);

            // A second grid with the cubes dimensions but the same physical size and centred
            // origin as the main volume.
            DataGeometry cubesDataGeometry = new DataGeometry
                                                 {
                                                     DimX = loader.CubesDimX,
                                                     DimY = loader.CubesDimY,
                                                     DimZ = loader.CubesDimZ,
                                                     SizeX = loader.SizeX,
                                                     SizeY = loader.SizeY,
                                                     SizeZ = loader.SizeZ,
                                                     OriginX = -loader.SizeX / 2f,
                                                     OriginY = -loader.SizeY / 2f,
                                                     OriginZ = -loader.SizeZ / 2f
                                                 }; 

            // Scaled with the same coefficient as the main volume, so both images share one value
            // range.
            CubesImage cubesInput = new CubesImage(cubesDataGeometry.DimX, cubesDataGeometry.DimY, cubesDataGeometry.DimZ);
            cubesInput.SetData(loader.CubesData, scaleCoefficient);

            colorMaps = new ColorMaps();

            // Planes start at the loader origin, not at the centred dataGeometry origin.
            xPlanePos = loader.OriginX;
            yPlanePos = loader.OriginY;
            zPlanePos = loader.OriginZ;

            // Gates start at full extent: origin 0 and size 100 give a gate from 0 to 100.
            xGateStartPos = loader.OriginX;
            xGateEndPos = loader.OriginX + loader.SizeX;
            yGateStartPos = loader.OriginY;
            yGateEndPos = loader.OriginY + loader.SizeY;
            zGateStartPos = loader.OriginZ;
            zGateEndPos = loader.OriginZ + loader.SizeZ;

            RenderingDataBaseLibrary.Objects.DirectionColorType dirCol = RenderingDataBaseLibrary.Objects.DirectionColorType.RGB_COLOR;
            RenderingDataBaseLibrary.Objects.StartPositionType strPos;
            // The loader's IsLower flag selects the starting corner; the direction colors are
            // always RGB.
            if (loader.IsLower == true)
                strPos = RenderingDataBaseLibrary.Objects.StartPositionType.LOWERLEFT;
            else
                strPos = RenderingDataBaseLibrary.Objects.StartPositionType.UPPERRIGHT;

            // Built first because every slice window takes its clipping planes from it below.
            volumeWindow = new VolumeSceneWindow(dirCol, strPos);
            volumeWindow.SetWorldOtigin(loader.OriginX, loader.OriginY, loader.OriginZ);
            volumeWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            volumeWindow.SetRayCastRendering();

            // X and Y windows take one true argument and Z windows two false arguments, the same
            // for all four window sets.
            xScanWindow = new XScanSceneWindow(true);
            yScanWindow = new YScanSceneWindow(true);
            zScanWindow = new ZScanSceneWindow(false, false);

            xDefectWindow = new XScanSceneWindow(true);
            yDefectWindow = new YScanSceneWindow(true);
            zDefectWindow = new ZScanSceneWindow(false, false);

            xScanCutWindow = new XScanSceneWindow(true);
            yScanCutWindow = new YScanSceneWindow(true);
            zScanCutWindow = new ZScanSceneWindow(false, false);

            xDefectCutWindow = new XScanSceneWindow(true);
            yDefectCutWindow = new YScanSceneWindow(true);
            zDefectCutWindow = new ZScanSceneWindow(false, false);

            // All twelve slice windows share the same two images and geometries as the volume
            // window.
            xScanWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            yScanWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            zScanWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);

            xDefectWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            yDefectWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            zDefectWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);

            xScanCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            yScanCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            zScanCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);

            xDefectCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            yDefectCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);
            zDefectCutWindow.SetInput(dataGeometry, input, cubesDataGeometry, cubesInput);


            // Each plain and defect window is clipped only along its own axis.
            xScanWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane);
            yScanWindow.SetClippingPlanes(volumeWindow.YStartPlane, volumeWindow.YEndPlane);
            zScanWindow.SetClippingPlanes(volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);

            xDefectWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane);
            yDefectWindow.SetClippingPlanes(volumeWindow.YStartPlane, volumeWindow.YEndPlane);
            zDefectWindow.SetClippingPlanes(volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);

            // Cut windows get all six planes, so moving any gate through SetXGate, SetYGate or
            // SetZGate changes what they show.
            xScanCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);
            yScanCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);
            zScanCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);

            xDefectCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);
            yDefectCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);
            zDefectCutWindow.SetClippingPlanes(volumeWindow.XStartPlane, volumeWindow.XEndPlane, volumeWindow.YStartPlane,
                                             volumeWindow.YEndPlane, volumeWindow.ZStartPlane, volumeWindow.ZEndPlane);


            // Only the volume and the six non-defect slice windows are set to raycast; defect
            // windows never receive a render-mode call in this class.
            xScanWindow.SetRayCastRendering();
            yScanWindow.SetRayCastRendering();
            zScanWindow.SetRayCastRendering();

            xScanCutWindow.SetRayCastRendering();
            yScanCutWindow.SetRayCastRendering();
            zScanCutWindow.SetRayCastRendering();
        }

        #endregion

        /// <summary>
        /// Disposes all thirteen windows; the context cannot render afterwards.
        /// </summary>
        public void Dispose()
        {
            // Cleared before the windows are disposed, so later color-map calls fail on the null
            // reference.
            colorMaps = null;

            volumeWindow.Dispose();
            xScanWindow.Dispose();
            yScanWindow.Dispose();
            zScanWindow.Dispose();

            xDefectWindow.Dispose();
            yDefectWindow.Dispose();
            zDefectWindow.Dispose();

            xScanCutWindow.Dispose();
            yScanCutWindow.Dispose();
            zScanCutWindow.Dispose();

            xDefectCutWindow.Dispose();
            yDefectCutWindow.Dispose();
            zDefectCutWindow.Dispose();
        }

        /// <summary>
        /// Pushes the ACS color map and the given settings to the windows, sizes and labels the
        /// volume view, restores its planes and gates, and raises the first volume event with
        /// StartRendering; actualScan is not changed here.
        /// </summary>
        public void StartVolumeRendering(int winSizeX, int winSizeY, float Threshold_pc, float Opacity, float Gain,
                                     float thresholdDefectUp, string scanText, string indexText, string depthText, long time)
        {
            colorMaps.SetAcsColorMap();
            UpdateColorTable();
            UpdateDefectColorTable();

            threshold = Threshold_pc;
            UpdateThreshold();

            thresholdUp = thresholdDefectUp;
            UpdateDefectUpThreshold();

            // The argument is stored only as opacityTexture; UpdateOpacity pushes the field
            // opacity, which stays 0.0 on a new context until SetOpacity or SetTextureRendering
            // changes it.
            opacityTexture = Opacity;
            UpdateOpacity();

            gain = Gain;
            UpdateGain();
            // TGC is pushed with its current field value; no argument sets it here.
            UpdateTGC();

            // The saved plane and gate positions are written again, so a restarted session shows
            // the previous planes and gates.
            volumeWindow.SetViewSize(winSizeX, winSizeY);
            volumeWindow.SetAxesText(scanText, indexText, depthText);
            volumeWindow.SetXPlanePosition(xPlanePos);
            volumeWindow.SetYPlanePosition(yPlanePos);
            volumeWindow.SetZPlanePosition(zPlanePos);
            volumeWindow.SetXGatePositions(xGateStartPos, xGateEndPos);
            volumeWindow.SetYGatePositions(yGateStartPos, yGateEndPos);
            volumeWindow.SetZGatePositions(zGateStartPos, zGateEndPos);

            // From here on SetSize raises events after a resize.
            isRendering = true;

            // Raised directly rather than through RenderVolume, so it fires whatever actualScan
            // holds.
            VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.StartRendering);
        }

        /// <summary>
        /// Same setup as StartVolumeRendering but for the X slice view: actualScan becomes XSCAN
        /// and only the four X windows are sized.
        /// </summary>
        public void StartSliceRendering(int winSizeX, int winSizeY, float Threshold_pc, float Opacity, float Gain,
                                    float thresholdDefectUp, long time)
        {
            colorMaps.SetAcsColorMap();
            UpdateColorTable();
            UpdateDefectColorTable();

            threshold = Threshold_pc;
            UpdateThreshold();

            thresholdUp = thresholdDefectUp;
            UpdateDefectUpThreshold();

            opacityTexture = Opacity;
            UpdateOpacity();

            gain = Gain;
            UpdateGain();
            UpdateTGC();

            // Switching to XSCAN means later Render calls raise only the X slice view until
            // another size or overview call changes actualScan.
            actualScan = ScanType.XSCAN;
            xScanWindow.SetViewSize(winSizeX, winSizeY);
            xDefectWindow.SetViewSize(winSizeX, winSizeY);
            xScanCutWindow.SetViewSize(winSizeX, winSizeY);
            xDefectCutWindow.SetViewSize(winSizeX, winSizeY);

            // Planes and gates are written to the volume window because the slice windows clip
            // against its plane objects.
            volumeWindow.SetXPlanePosition(xPlanePos);
            volumeWindow.SetYPlanePosition(yPlanePos);
            volumeWindow.SetZPlanePosition(zPlanePos);
            volumeWindow.SetXGatePositions(xGateStartPos, xGateEndPos);
            volumeWindow.SetYGatePositions(yGateStartPos, yGateEndPos);
            volumeWindow.SetZGatePositions(zGateStartPos, zGateEndPos);

            // Resets any earlier SLICES state so that RenderXScan can choose between full and cut
            // windows by gateMode.
            renderMode = RenderMode.RAYCAST;
            isRendering = true;

            // Always sends the plain window with a null defect bitmap, even when defectMode is on.
            XScanRenderEvent(xScanWindow.RenderToBitmap(), null, time, MessageType.StartRendering);
        }

        /// <summary>
        /// Resizes the volume view only in VOLUME or XYZVOLUME mode and raises WindowSize only
        /// after a Start call; in other modes the call does nothing.
        /// </summary>
        public void SetSize(int x, int y, long time)
        {
            if ((actualScan == ScanType.VOLUME) || (actualScan == ScanType.XYZVOLUME))
            {
                volumeWindow.SetViewSize(x, y);
                if (isRendering == true)
                    VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.WindowSize);
            }
        }

        /// <summary>
        /// Forces VOLUME mode, dropping any slice or overview state, and raises the event even
        /// before a Start call.
        /// </summary>
        public void SetVolumeSize(int x, int y, long time)
        {
            actualScan = ScanType.VOLUME;
            volumeWindow.SetViewSize(x, y);
            VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.ActualScanSize);
        }

        /// <summary>
        /// Keeps the XVOLUME overview if it is on; any other state, XYZVOLUME included, becomes
        /// XSCAN.
        /// </summary>
        public void SetXScanSize(int x, int y, long time)
        {
            if (actualScan != ScanType.XVOLUME)
            {
                actualScan = ScanType.XSCAN;
            }
            xScanWindow.SetViewSize(x, y);
            xDefectWindow.SetViewSize(x, y);
            xScanCutWindow.SetViewSize(x, y);
            xDefectCutWindow.SetViewSize(x, y);

            // actualScan is XSCAN or XVOLUME at this point, so the X view is always raised.
            RenderXScan(time, MessageType.ActualScanSize);
        }

        /// <summary>
        /// Y counterpart of SetXScanSize, keeping YVOLUME and otherwise switching to YSCAN.
        /// </summary>
        public void SetYScanSize(int x, int y, long time)
        {
            if (actualScan != ScanType.YVOLUME)
            {
                actualScan = ScanType.YSCAN;
            }
            yScanWindow.SetViewSize(x, y);
            yDefectWindow.SetViewSize(x, y);

            yScanCutWindow.SetViewSize(x, y);
            yDefectCutWindow.SetViewSize(x, y);

            RenderYScan(time, MessageType.ActualScanSize);
        }

        /// <summary>
        /// Z counterpart of SetXScanSize, keeping ZVOLUME and otherwise switching to ZSCAN.
        /// </summary>
        public void SetZScanSize(int x, int y, long time)
        {
            if (actualScan != ScanType.ZVOLUME)
            {
                actualScan = ScanType.ZSCAN;
            }
            zScanWindow.SetViewSize(x, y);
            zDefectWindow.SetViewSize(x, y);

            zScanCutWindow.SetViewSize(x, y);
            zDefectCutWindow.SetViewSize(x, y);

            RenderZScan(time, MessageType.ActualScanSize);
        }

        /// <summary>
        /// Arguments come in pairs of width and height: (xv, yv) for the volume, then (xx, yx),
        /// (xy, yy) and (xz, yz) for the X, Y and Z windows; each pair goes to all four windows of
        /// that axis.
        /// </summary>
        public void SetXYZVolumeSize(int xv, int yv, int xx, int yx, int xy, int yy, int xz, int yz, long time)
        {
            actualScan = ScanType.XYZVOLUME;

            volumeWindow.SetViewSize(xv, yv);
            xScanWindow.SetViewSize(xx, yx);
            yScanWindow.SetViewSize(xy, yy);
            zScanWindow.SetViewSize(xz, yz);

            xDefectWindow.SetViewSize(xx, yx);
            yDefectWindow.SetViewSize(xy, yy);
            zDefectWindow.SetViewSize(xz, yz);

            xScanCutWindow.SetViewSize(xx, yx);
            yScanCutWindow.SetViewSize(xy, yy);
            zScanCutWindow.SetViewSize(xz, yz);

            xDefectCutWindow.SetViewSize(xx, yx);
            yDefectCutWindow.SetViewSize(xy, yy);
            zDefectCutWindow.SetViewSize(xz, yz);

            Render(time, MessageType.ActualScanSize);
        }

        /// <summary>
        /// Mouse-down handlers only pass the point to the volume window; the view changes and
        /// renders on the following drag or button-up call.
        /// </summary>
        public void SetLeftButtonDownEventPosition(Point location)
        {
            volumeWindow.LeftMouseDown(location);
        }

        public void SetMiddleButtonDownEventPosition(Point location)
        {
            volumeWindow.MiddleMouseDown(location);
        }

        public void SetRightButtonDownEventPosition(Point location)
        {
            volumeWindow.RightMouseDown(location);
        }

        /// <summary>
        /// Renders with time 0 and NotSet on each drag step, so handlers can tell these from a
        /// timed request.
        /// </summary>
        public void SetMouseDraggingEventPosition(Point location)
        {
            volumeWindow.MouseMove(location);
            RenderVolume(0, MessageType.NotSet);
        }

        /// <summary>
        /// Only this call in the mouse sequence carries a caller time, tagged MouseButtonUp.
        /// </summary>
        public void SetButtonUpEventPosition(Point location, long time)
        {
            volumeWindow.MouseUp();
            RenderVolume(time, MessageType.MouseButtonUp);
        }

        /// <summary>
        /// Wheel steps render like drag steps, with time 0 and NotSet.
        /// </summary>
        public void SetMouseWheelForwardEvent()
        {
            volumeWindow.WheelForward();
            RenderVolume(0, MessageType.NotSet);
        }

        public void SetMouseWheelBackwardEvent()
        {
            volumeWindow.WheelBackward();
            RenderVolume(0, MessageType.NotSet);
        }

        /// <summary>
        /// Each preset map is applied to the volume and non-defect slice windows and every shown
        /// view is raised with ColorMap; defect windows keep their map.
        /// </summary>
        public void SetInderColorMap(long time)
        {
            colorMaps.SetInderColorMap();
            UpdateColorTable();
            Render(time, MessageType.ColorMap);
        }

        public void SetOlympusColorMap(long time)
        {
            colorMaps.SetOlympusColorMap();
            UpdateColorTable();
            Render(time, MessageType.ColorMap);
        }

        public void SetAcsColorMap(long time)
        {
            colorMaps.SetAcsColorMap();
            UpdateColorTable();
            Render(time, MessageType.ColorMap);
        }

        public void SetGreyColorMap(long time)
        {
            colorMaps.SetGreyColorMap();
            UpdateColorTable();
            Render(time, MessageType.ColorMap);
        }

        /// <summary>
        /// The user map is handed to ColorMaps unchanged; its expected layout is defined there.
        /// </summary>
        public void SetUserColorMap(byte[,] map, long time)
        {
            colorMaps.SetUserColorMap(map);
            UpdateColorTable();
            Render(time, MessageType.ColorMap);
        }

        /// <summary>
        /// Threshold_pc updates either the main threshold or, when isDefect is true, the defect
        /// windows' thresholdUp.
        /// </summary>
        public void SetThreshold(float Threshold_pc, bool isDefect, long time)
        {
            if (isDefect == false)
            {
                threshold = Threshold_pc;
                UpdateThreshold();
                Render(time, MessageType.Threshold);
            }
            else
            {
                // Only the slice views are raised, because the volume window never receives
                // thresholdUp.
                thresholdUp = Threshold_pc;
                UpdateDefectUpThreshold();
                RenderXScan(time, MessageType.Threshold);
                RenderYScan(time, MessageType.Threshold);
                RenderZScan(time, MessageType.Threshold);
            }
        }

        /// <summary>
        /// Stores and pushes the value in any render mode; a later switch away from texture mode
        /// moves it into opacityTexture and zeroes the field.
        /// </summary>
        public void SetOpacity(float Opacity, long time)
        {
            opacity = Opacity;
            UpdateOpacity();
            Render(time, MessageType.Opacity);
        }

        /// <summary>
        /// Renders every shown view, since gain reaches all thirteen windows.
        /// </summary>
        public void SetGain(float Gain, long time)
        {
            gain = Gain;
            UpdateGain();
            Render(time, MessageType.Gain);
        }

        /// <summary>
        /// Keeps the new time-gain compensation and renders the shown views again, answering the
        /// request under MessageType.TGC.
        /// </summary>
        public void SetTGC(float TGC, long time)
        {
            tgc = TGC;
            UpdateTGC();
            Render(time, MessageType.TGC);
        }

        /// <summary>
        /// Labels exist only on the volume view, so only it is raised.
        /// </summary>
        public void SetAxesText(string scanText, string indexText, string depthText, long time)
        {
            volumeWindow.SetAxesText(scanText, indexText, depthText);
            RenderVolume(time, MessageType.AxesText);
        }

        /// <summary>
        /// Only the volume view shows the origin arrows and is raised.
        /// </summary>
        public void EnableOriginArrows(bool bEnable, long time)
        {
            volumeWindow.EnableOriginArrows(bEnable);
            RenderVolume(time, MessageType.OriginArrows);
        }

        /// <summary>
        /// Adds or removes the 300 x 300 volume overview beside a single slice view; from VOLUME or
        /// XYZVOLUME neither branch changes anything.
        /// </summary>
        public void EnableVolumeOverview(bool bEnable, long time)
        {
            if (bEnable == true)
            {
                // The checks run in sequence, but after one succeeds actualScan holds an
                // XVOLUME-style value, so later checks fail and only one branch runs.
                if (actualScan == ScanType.XSCAN)
                {
                    actualScan = ScanType.XVOLUME;
                    // The overview size is fixed here, overriding any earlier volume size.
                    volumeWindow.SetViewSize(300, 300);
                    VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.VolumeOverview);
                }
                if (actualScan == ScanType.YSCAN)
                {
                    actualScan = ScanType.YVOLUME;
                    volumeWindow.SetViewSize(300, 300);
                    VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.VolumeOverview);
                }
                if (actualScan == ScanType.ZSCAN)
                {
                    actualScan = ScanType.ZVOLUME;
                    volumeWindow.SetViewSize(300, 300);
                    VolumeRenderEvent(volumeWindow.RenderToBitmap(), null, time, MessageType.VolumeOverview);
                }
            }
            else
            {
                // Disabling only changes the state; no event is raised, so the handler removes the
                // overview itself.
                if (actualScan == ScanType.XVOLUME)
                {
                    actualScan = ScanType.XSCAN;
                }
                if (actualScan == ScanType.YVOLUME)
                {
                    actualScan = ScanType.YSCAN;
                }
                if (actualScan == ScanType.ZVOLUME)
                {
                    actualScan = ScanType.ZSCAN;
                }
            }
        }

        /// <summary>
        /// Raycast mode does not use opacity: when leaving texture mode the current value is kept
        /// in opacityTexture, and opacity is zeroed. UpdateOpacity is not called, so the windows
        /// keep whatever opacity they were last given.
        /// </summary>
        public void SetRayCastRendering(long time)
        {
            if (renderMode == RenderMode.TEXTURE)
                opacityTexture = opacity;
            opacity = 0.0f;

            renderMode = RenderMode.RAYCAST;
            volumeWindow.SetRayCastRendering();
            xScanWindow.SetRayCastRendering();
            yScanWindow.SetRayCastRendering();
            zScanWindow.SetRayCastRendering();

            xScanCutWindow.SetRayCastRendering();
            yScanCutWindow.SetRayCastRendering();
            zScanCutWindow.SetRayCastRendering();

            // Defect windows are not switched and keep the mode they had.
            Render(time, MessageType.RenderMode);
        }

        /// <summary>
        /// Restores the texture opacity into the field without calling UpdateOpacity, so the
        /// windows' opacity changes only on the next SetOpacity or Start call; defect windows are
        /// not switched.
        /// </summary>
        public void SetTextureRendering(long time)
        {
            opacity = opacityTexture;

            renderMode = RenderMode.TEXTURE;
            volumeWindow.SetTextureRendering();
            xScanWindow.SetTextureRendering();
            yScanWindow.SetTextureRendering();
            zScanWindow.SetTextureRendering();

            xScanCutWindow.SetTextureRendering();
            yScanCutWindow.SetTextureRendering();
            zScanCutWindow.SetTextureRendering();

            Render(time, MessageType.RenderMode);
        }

        /// <summary>
        /// Follows SetRayCastRendering, saving texture opacity first and zeroing the field, but
        /// selects iso-surface rendering.
        /// </summary>
        public void SetSurfaceRendering(long time)
        {
            if (renderMode == RenderMode.TEXTURE)
                opacityTexture = opacity;
            opacity = 0.0f;

            renderMode = RenderMode.SURFACE;
            volumeWindow.SetSurfaceRendering();
            xScanWindow.SetSurfaceRendering();
            yScanWindow.SetSurfaceRendering();
            zScanWindow.SetSurfaceRendering();

            xScanCutWindow.SetSurfaceRendering();
            yScanCutWindow.SetSurfaceRendering();
            zScanCutWindow.SetSurfaceRendering();

            Render(time, MessageType.RenderMode);
        }

        /// <summary>
        /// Only the slice views are raised; the volume view does not depend on gateMode.
        /// </summary>
        public void SetFullGateMode(long time)
        {
            gateMode = GateMode.GATEFULL;
            RenderXScan(time, MessageType.GateMode);
            RenderYScan(time, MessageType.GateMode);
            RenderZScan(time, MessageType.GateMode);
        }

        /// <summary>
        /// Takes effect only while renderMode is not SLICES, since RenderXScan and its Y and Z
        /// counterparts then use the cut windows.
        /// </summary>
        public void SetCutGateMode(long time)
        {
            gateMode = GateMode.GATECUT;
            RenderXScan(time, MessageType.GateMode);
            RenderYScan(time, MessageType.GateMode);
            RenderZScan(time, MessageType.GateMode);
        }

        /// <summary>
        /// Toggles slice display in the volume view, then realigns the slice windows' render mode
        /// with the resulting renderMode and raises all shown views with Slices.
        /// </summary>
        public void EnableSlices(bool bEnable, long time)
        {
            // The gated plane sets are switched off in both branches, so enabling and disabling
            // slices both leave them hidden.
            volumeWindow.EnableXPlanes(false);
            volumeWindow.EnableYPlanes(false);
            volumeWindow.EnableZPlanes(false);

            if (bEnable == true)
            {
                volumeWindow.SetXPlanePosition(xPlanePos);
                volumeWindow.SetYPlanePosition(yPlanePos);
                volumeWindow.SetZPlanePosition(zPlanePos);
                volumeWindow.EnableSlices(true);
                // SLICES makes the slice views use the plain windows whatever gateMode holds.
                renderMode = RenderMode.SLICES;
            }
            else
            {
                // Leaving slices writes the gate ranges back, since the volume window shows gates
                // again.
                volumeWindow.SetXGatePositions(xGateStartPos, xGateEndPos);
                volumeWindow.SetYGatePositions(yGateStartPos, yGateEndPos);
                volumeWindow.SetZGatePositions(zGateStartPos, zGateEndPos);
                volumeWindow.EnableSlices(false);
                // The mode is read back from the volume window: TextureMapping gives TEXTURE, so
                // the six slice windows switch to texture below.
                switch (volumeWindow.RenderingMode)
                {
                    case DataRenderingMode.MipRaycasting: renderMode = RenderMode.RAYCAST;
                        break;

                    case DataRenderingMode.TextureMapping: renderMode = RenderMode.TEXTURE;
                        break;

                    case DataRenderingMode.IsoSurface: renderMode = RenderMode.SURFACE;
                        break;
                    // An unlisted mode leaves renderMode unchanged, which after slices were on is
                    // still SLICES, so the raycast branch below runs.
                    default:
                        break;
                }
            }

            // SLICES and RAYCAST both put the slice windows into raycast; defect windows are not
            // touched in any branch.
            if (renderMode == RenderMode.SLICES || renderMode == RenderMode.RAYCAST)
            {
                xScanWindow.SetRayCastRendering();
                yScanWindow.SetRayCastRendering();
                zScanWindow.SetRayCastRendering();

                xScanCutWindow.SetRayCastRendering();
                yScanCutWindow.SetRayCastRendering();
                zScanCutWindow.SetRayCastRendering();
            }
            else if (renderMode == RenderMode.TEXTURE)
            {
                xScanWindow.SetTextureRendering();
                yScanWindow.SetTextureRendering();
                zScanWindow.SetTextureRendering();

                xScanCutWindow.SetTextureRendering();
                yScanCutWindow.SetTextureRendering();
                zScanCutWindow.SetTextureRendering();
            }
            else if (renderMode == RenderMode.SURFACE)
            {
                xScanWindow.SetSurfaceRendering();
                yScanWindow.SetSurfaceRendering();
                zScanWindow.SetSurfaceRendering();

                xScanCutWindow.SetSurfaceRendering();
                yScanCutWindow.SetSurfaceRendering();
                zScanCutWindow.SetSurfaceRendering();
            }

            // Raised after the slice windows are switched so every shown view reflects the new
            // mode.
            Render(time, MessageType.Slices);
        }

        /// <summary>
        /// Plane toggles affect only the volume window, so only its view is raised; the Y and Z
        /// toggles below behave alike.
        /// </summary>
        public void EnableXPlanes(bool bEnable, long time)
        {
            volumeWindow.EnableXPlanes(bEnable);
            RenderVolume(time, MessageType.GatedPlanes);
        }

        public void EnableYPlanes(bool bEnable, long time)
        {
            volumeWindow.EnableYPlanes(bEnable);
            RenderVolume(time, MessageType.GatedPlanes);
        }

        public void EnableZPlanes(bool bEnable, long time)
        {
            volumeWindow.EnableZPlanes(bEnable);
            RenderVolume(time, MessageType.GatedPlanes);
        }

        /// <summary>
        /// Moves the X plane in the volume and raises only the volume and X slice views; Y and Z
        /// leave the other slice views unrendered.
        /// </summary>
        public void SetXPlane(float position, long time)
        {
            xPlanePos = position;
            volumeWindow.SetXPlanePosition(position);
            RenderVolume(time, MessageType.PlaneMove);
            RenderXScan(time, MessageType.PlaneMove);
        }

        public void SetYPlane(float position, long time)
        {
            yPlanePos = position;
            volumeWindow.SetYPlanePosition(position);
            RenderVolume(time, MessageType.PlaneMove);
            RenderYScan(time, MessageType.PlaneMove);
        }

        public void SetZPlane(float position, long time)
        {
            zPlanePos = position;
            volumeWindow.SetZPlanePosition(position);
            RenderVolume(time, MessageType.PlaneMove);
            RenderZScan(time, MessageType.PlaneMove);
        }

        /// <summary>
        /// Stores the X gate and renders every shown view, because cut windows of all three axes
        /// are clipped by the X planes.
        /// </summary>
        public void SetXGate(float posStart, float posEnd, long time)
        {
            xGateStartPos = posStart;
            xGateEndPos = posEnd;

            volumeWindow.SetXGatePositions(posStart, posEnd);
            Render(time, MessageType.PlaneMove);
        }

        public void SetYGate(float posStart, float posEnd, long time)
        {
            yGateStartPos = posStart;
            yGateEndPos = posEnd;

            volumeWindow.SetYGatePositions(posStart, posEnd);
            Render(time, MessageType.PlaneMove);
        }

        public void SetZGate(float posStart, float posEnd, long time)
        {
            zGateStartPos = posStart;
            zGateEndPos = posEnd;

            volumeWindow.SetZGatePositions(posStart, posEnd);
            Render(time, MessageType.PlaneMove);
        }

        /// <summary>
        /// Turning defects on forces raycast on the volume and non-defect slice windows and zeroes
        /// opacity, saving a texture value first; turning them off only clears the flag and keeps
        /// the render mode.
        /// </summary>
        public void EnableDefects(bool bEnable, long time)
        {
            defectMode = bEnable;

            if (defectMode == true)
            {
                if (renderMode == RenderMode.TEXTURE)
                    opacityTexture = opacity;
                renderMode = RenderMode.RAYCAST;
                volumeWindow.SetRayCastRendering();
                // The volume view is raised here with RenderMode and again by the final Render
                // with Defects, so handlers can see two volume events for one call.
                RenderVolume(time, MessageType.RenderMode);

                xScanWindow.SetRayCastRendering();
                yScanWindow.SetRayCastRendering();
                zScanWindow.SetRayCastRendering();

                xScanCutWindow.SetRayCastRendering();
                yScanCutWindow.SetRayCastRendering();
                zScanCutWindow.SetRayCastRendering();

                // Zeroed after the windows switch, without UpdateOpacity, so the windows keep
                // their last pushed opacity.
                opacity = 0.0f;
            }

            // Raised in both branches; with defects off the slice events again carry a null defect
            // bitmap.
            Render(time, MessageType.Defects); 
        }

        /// <summary>
        /// Returns the volume samples unscaled by scaleCoefficient as raw bytes, two per sample.
        /// </summary>
        public byte[] GetByteData()
        {
            ushort[] res = input.GetData(scaleCoefficient);
            byte[] bytedata = new byte[res.Length * 2];
            // BlockCopy copies memory as is, so the bytes follow the machine's byte order: 1000
            // samples give 2000 bytes.
            System.Buffer.BlockCopy(res, 0, bytedata, 0, bytedata.Length);

            return bytedata;
        }

        /// <summary>
        /// Voxel counts of the main volume, not of the cubes grid.
        /// </summary>
        public int DimX { get { return dataGeometry.DimX; } }
        public int DimY { get { return dataGeometry.DimY; } }
        public int DimZ { get { return dataGeometry.DimZ; } }

        /// <summary>
        /// These return the centred origin (-Size/2), not the loader origin used for planes and
        /// gates.
        /// </summary>
        public float OriginX { get { return dataGeometry.OriginX; } }
        public float OriginY { get { return dataGeometry.OriginY; } }
        public float OriginZ { get { return dataGeometry.OriginZ; } }

        /// <summary>
        /// Physical extent taken from the loader, shared by the main and cubes geometries.
        /// </summary>
        public float SizeX { get { return dataGeometry.SizeX; } }
        public float SizeY { get { return dataGeometry.SizeY; } }
        public float SizeZ { get { return dataGeometry.SizeZ; } }
        #endregion
    }
}
