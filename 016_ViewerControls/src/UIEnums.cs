/*
 * Declares enumerations for viewer settings: zero position, defect threshold type, color map
 * style, color type and application type.
 */
using System;

namespace ViewerControls
{
    public enum ZeroPosition
    {
        Object = 0,
        Center = 1,
        Sensor = 2
    }

    public enum DefectThresholdType
    {
        None = 0,
        Up = 1
    }

    public enum ColorMapStyle
    {
        Olympus = 0,
        Inder = 1,
        Grey = 2,
        Acs = 3,
        User = 4
    }

    public enum ColorType
    {
        ColorStyle = 0,
        ISOcolor = 1
    }

    /// <summary>
    /// Every member in this file has an explicit value, counting up from zero within its enum.
    /// </summary>
    public enum ApplicationTypeEnum
    {
        Concrete = 0,
        Metal = 1
    }
}
