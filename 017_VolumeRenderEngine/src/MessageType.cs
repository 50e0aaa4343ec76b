/*
 * Names each kind of message; the message classes shown pass one to the Message base constructor
 * to tag themselves.
 */
namespace VolumeRenderEngine
{
    public enum MessageType
    {
        /// <summary>
        /// First, so it is value 0, the default of an unassigned MessageType.
        /// </summary>
        NotSet,
        MouseButtonDown,
        MouseButtonUp,
        MouseDragging,
        MouseWheel,
        WindowSize,
        ActualScanSize,
        VolumeOverview,
        ColorMap,
        Threshold,
        Opacity,
        Gain,
        GateMode,
        RenderMode,
        OriginArrows,
        GatedPlanes,
        AxesText,
        PlaneMove,
        Slices,
        Defects,
        StartRendering,
        LoadStart,
        LoadProgress,
        LoadFinished,
        Save,
        CloseFile,
        Abort,
        TGC
    }
}
