/*
 * Holds a set of fixed color ramps, one optional user-supplied ramp and a separate two-point ramp
 * for defects. Each ramp is a list of stops that pair an amplitude percentage with a color. The
 * constructor builds every preset and starts with the grey ramp. Each Set method only swaps which
 * list ColorMapPoints returns, so a consumer must read ColorMapPoints again after a switch. The
 * lists are handed out by reference, so any change a caller makes to them changes the stored ramp.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace RenderingDataBaseLibrary
{
    /// <summary>
    /// One stop of a color ramp. Every preset lists its stops in ascending AmplitudeInPercent from
    /// 0 to 100.
    /// </summary>
    public class ColorMapPoint
    {
        /// <summary>
        /// Percentage of the amplitude range, 0 to 100 in the presets. User ramps take it from a
        /// byte, so there it can run from 0 to 255.
        /// </summary>
        public float AmplitudeInPercent;
        public Color CurrentColor;

        public ColorMapPoint(float amplitudeInPercent, Color currentColor)
        {
            AmplitudeInPercent = amplitudeInPercent;
            CurrentColor = currentColor;
        }

    }

    public class ColorMaps
    {
        protected List<ColorMapPoint> inderColorMap;
        protected List<ColorMapPoint> olympusColorMap;
        protected List<ColorMapPoint> acsColorMap;
        protected List<ColorMapPoint> greyColorMap;
        /// <summary>
        /// Refers to one of the preset lists or to a list built by SetUserColorMap. It is never
        /// copied, so it shares that list.
        /// </summary>
        protected List<ColorMapPoint> currentColorMap;

        /// <summary>
        /// Kept apart from currentColorMap; no Set method changes it.
        /// </summary>
        protected List<ColorMapPoint> defectColorMap;

        public List<ColorMapPoint> ColorMapPoints {
            get {
                return currentColorMap;
            }
        }

        public List<ColorMapPoint> DefectColorMap {
            get {
                return defectColorMap;
            }
        }

        public ColorMaps()
        {
            inderColorMap = new List<ColorMapPoint>();
            // Color.FromArgb with three arguments gives an opaque color (alpha 255), as
            // Color.White does, so every preset stop is opaque.
            inderColorMap.Add(new ColorMapPoint( 0, Color.FromArgb(255, 255, 255)));
            inderColorMap.Add(new ColorMapPoint(10, Color.FromArgb(205, 202, 255)));
            inderColorMap.Add(new ColorMapPoint(20, Color.FromArgb(147, 149, 255)));
            inderColorMap.Add(new ColorMapPoint(30, Color.FromArgb( 99, 101, 255)));
            inderColorMap.Add(new ColorMapPoint(40, Color.FromArgb( 49,  48, 255)));
            inderColorMap.Add(new ColorMapPoint(50, Color.FromArgb(  0,   0, 255)));
            inderColorMap.Add(new ColorMapPoint(60, Color.FromArgb(255, 255,   0)));
            inderColorMap.Add(new ColorMapPoint(65, Color.FromArgb(255, 190,   0)));
            inderColorMap.Add(new ColorMapPoint(70, Color.FromArgb(255, 145,   0)));
            inderColorMap.Add(new ColorMapPoint(75, Color.FromArgb(255, 105,   0)));
            inderColorMap.Add(new ColorMapPoint(80, Color.FromArgb(255,  80,   0)));
            inderColorMap.Add(new ColorMapPoint(90, Color.FromArgb(255,  48,   0)));
            inderColorMap.Add(new ColorMapPoint(100, Color.FromArgb(255,  0,   0)));

            olympusColorMap = new List<ColorMapPoint>();
            // Starts at white for zero amplitude; the later stops are spaced unevenly.
            olympusColorMap.Add(new ColorMapPoint(   0, Color.White));
            olympusColorMap.Add(new ColorMapPoint(  10, Color.FromArgb(0, 127, 255)));
            olympusColorMap.Add(new ColorMapPoint(  30, Color.FromArgb(0, 0, 255)));
            olympusColorMap.Add(new ColorMapPoint(  45, Color.FromArgb(0, 255, 0)));
            olympusColorMap.Add(new ColorMapPoint(  50, Color.FromArgb(255, 255, 0)));
            olympusColorMap.Add(new ColorMapPoint(100,  Color.FromArgb(255, 0, 0)));

            acsColorMap = new List<ColorMapPoint>();
            // Nine stops, one every 12.5 percent, running from black through blue, cyan and green
            // to yellow and red.
            acsColorMap.Add(new ColorMapPoint( 00.0f, Color.FromArgb(  0,   0,   0)));
            acsColorMap.Add(new ColorMapPoint( 12.5f, Color.FromArgb(  0,   0, 127)));
            acsColorMap.Add(new ColorMapPoint( 25.0f, Color.FromArgb(  0,   0, 255)));
            acsColorMap.Add(new ColorMapPoint( 37.5f, Color.FromArgb(  0, 127, 255)));
            acsColorMap.Add(new ColorMapPoint( 50.0f, Color.FromArgb(  0, 255, 255)));
            acsColorMap.Add(new ColorMapPoint( 62.5f, Color.FromArgb(  0, 255, 127)));
            acsColorMap.Add(new ColorMapPoint( 75.0f, Color.FromArgb(  0, 255,   0)));
            acsColorMap.Add(new ColorMapPoint( 87.5f, Color.FromArgb(255, 255,   0)));
            acsColorMap.Add(new ColorMapPoint(100.0f, Color.FromArgb(255,   0,   0)));

            greyColorMap = new List<ColorMapPoint>();
            // Each 10 percent step lowers every channel by about 25.5, from white at 0 to black at
            // 100.
            greyColorMap.Add(new ColorMapPoint(  0, Color.FromArgb(255, 255, 255)));
            greyColorMap.Add(new ColorMapPoint( 10, Color.FromArgb(229, 229, 229)));
            greyColorMap.Add(new ColorMapPoint( 20, Color.FromArgb(204, 204, 204)));
            greyColorMap.Add(new ColorMapPoint( 30, Color.FromArgb(178, 178, 178)));
            greyColorMap.Add(new ColorMapPoint( 40, Color.FromArgb(153, 153, 153)));
            greyColorMap.Add(new ColorMapPoint( 50, Color.FromArgb(127, 127, 127)));
            greyColorMap.Add(new ColorMapPoint( 60, Color.FromArgb(102, 102, 102)));
            greyColorMap.Add(new ColorMapPoint( 70, Color.FromArgb( 76,  76,  76)));
            greyColorMap.Add(new ColorMapPoint( 80, Color.FromArgb( 51,  51,  51)));
            greyColorMap.Add(new ColorMapPoint( 90, Color.FromArgb( 25,  25,  25)));
            greyColorMap.Add(new ColorMapPoint(100, Color.FromArgb(  0,   0,   0)));

            // Grey stays the default until a Set method is called.
            currentColorMap = greyColorMap;

            defectColorMap = new List<ColorMapPoint>();
            // Ramps from black at 0 to green at 100.
            defectColorMap.Add(new ColorMapPoint(  0, Color.FromArgb(0, 0, 0)));
            defectColorMap.Add(new ColorMapPoint(100, Color.FromArgb(0, 255, 0)));
        }

        public void SetInderColorMap()
        {
            currentColorMap = inderColorMap;
        }

        public void SetOlympusColorMap()
        {
            currentColorMap = olympusColorMap;
        }

        public void SetAcsColorMap()
        {
            currentColorMap = acsColorMap;
        }

        public void SetGreyColorMap()
        {
            currentColorMap = greyColorMap;
        }

        /// <summary>
        /// Each row of map is one stop: column 0 is the percentage and columns 1 to 3 are red,
        /// green and blue, so the second dimension needs at least four entries. Rows are added in
        /// the given order with no sorting. Example: {{0,0,0,0},{100,255,255,255}} gives a
        /// black-to-white ramp. The previously current list is left untouched; only the reference
        /// is replaced.
        /// </summary>
        public void SetUserColorMap(byte[,] map) {
            currentColorMap = new List<ColorMapPoint>();
            for (int i = 0; i < map.GetLength(0); i++) {
                currentColorMap.Add(new ColorMapPoint(map[i, 0], Color.FromArgb(map[i, 1], map[i, 2], map[i, 3])));
            }
        }
    }
}
