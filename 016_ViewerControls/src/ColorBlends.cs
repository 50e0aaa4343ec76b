using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using RenderingDataBaseLibrary;

namespace ViewerControls
{
    /// <summary>
    /// The four preset colour scales as the controls draw them, taken from the scales the renderer
    /// uses (ColorMaps), so both show the same colours.
    /// </summary>
    public static class ColorBlends
    {
        public static ColorBlend GetOlympusColorBlend()
        {
            ColorMaps maps = new ColorMaps();
            maps.SetOlympusColorMap();
            return ToColorBlend(maps.ColorMapPoints);
        }

        public static ColorBlend GetInderColorBlend()
        {
            ColorMaps maps = new ColorMaps();
            maps.SetInderColorMap();
            return ToColorBlend(maps.ColorMapPoints);
        }

        public static ColorBlend GetAcsColorBlend()
        {
            ColorMaps maps = new ColorMaps();
            maps.SetAcsColorMap();
            return ToColorBlend(maps.ColorMapPoints);
        }

        public static ColorBlend GetGreyColorBlend()
        {
            ColorMaps maps = new ColorMaps();
            maps.SetGreyColorMap();
            return ToColorBlend(maps.ColorMapPoints);
        }

        /// <summary>
        /// Stop positions in percent become blend positions from 0 to 1.
        /// </summary>
        private static ColorBlend ToColorBlend(List<ColorMapPoint> points)
        {
            ColorBlend blend = new ColorBlend(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                blend.Colors[i] = points[i].CurrentColor;
                blend.Positions[i] = points[i].AmplitudeInPercent / 100f;
            }
            return blend;
        }
    }
}
