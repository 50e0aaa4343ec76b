/*
 * Enumerations selecting scan type, double-cursor edge, mass-center method and zoom mode.
 */
namespace RenderingPresentation
{
    public enum ScanType { BScan, CScan, DScan };
    public enum DoubleCursorEnum { None, Left, Right, Top, Bottom };
    public enum MassCenterEnum { Geom, Weight, Max };
    public enum ZoomTypeEnum { FitToScreen, Proportional }; 
}
