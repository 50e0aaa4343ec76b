/*
 * Option enumerations for the volume renderer: render mode, window or scan view, zero position,
 * color map, gating and axes.
 */
namespace VolumeRenderEngine
{
    /// <summary>
    /// Explicitly numbered 0 to 2; RenderMode below covers the same three modes without explicit
    /// numbers and adds SLICES.
    /// </summary>
    public enum RenderModeEnum
    {
        RayCast = 0,
        Texture = 1,
        Surface = 2
    }

    public enum WindowEnum
    {
        Volume = 0,
        XScan = 1,
        YScan = 2,
        ZScan = 3,
        /// <summary>
        /// Stands for all four views at once; ActualScanSizeMessage sets it when it carries every
        /// size together.
        /// </summary>
        XYZVolume = 4
    }
    public enum ZeroPositionEnum
    {
        Edge = 0,
        Center = 1,
        Sensor = 2
    }
    public enum ColorMapStyle
    {
        Olympus = 0,
        Inder = 1,
        Acs = 2,
        Grey = 3,
    }
    public enum ScanType
    {
        VOLUME,
        XSCAN,
        YSCAN,
        ZSCAN,
        XVOLUME,
        YVOLUME,
        ZVOLUME,
        XYZVOLUME
    }
    public enum RenderMode
    {
        RAYCAST,
        TEXTURE,
        SURFACE,
        SLICES
    }
    public enum BCDenum
    {
        B = 0,
        C = 1,
        D = 2
    }
    public enum GateMode
    {
        GATEFULL,
        GATECUT
    }
    public enum GateModeType
    {
        Full,
        Cut
    }
    public enum GatedPlanesEnum
    {
        XPlanes,
        YPlanes,
        ZPlanes
    }
    public enum XYZenum
    {
        X,
        Y,
        Z
    }
}
