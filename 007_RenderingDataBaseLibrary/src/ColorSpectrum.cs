/*
 * Bakes a table of percentage-to-color stops into a strip of Dim RGBA pixels by blending linearly
 * between neighbouring stops. It then maps a value in [0,1] to a color, and a packed ARGB int back
 * to its nearest position. Keys and Values are walked in parallel by position, so the table's keys
 * must come out in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenderingDataBaseLibrary
{
    public class ColorSpectrum
    {
        public int Dim { get; set; }

        public byte[] Pixels { get; set; }

        public ColorSpectrum(int width, Dictionary<float, Color> table)
        {
            Dim = width;
            List<float> valuesList = table.Keys.ToList();
            List<Color> colorsList = table.Values.ToList();

            int tableIndex = 0;
            byte[] pixels = new byte[Dim * 4];
            // tableIndex moves on once i reaches the next stop's pixel. Example with width 100 and
            // stops 0 black, 50 blue, 100 red: at i 25, fdiff is 0.5 and blue is 127. At i 50 the
            // pixel is pure blue, and the index moves on to the 50–100 segment.
            for (int i = 0; i < Dim; i++)
            {
                int startIndex = (int) ((valuesList[tableIndex]/100f)*Dim);
                int endIndex;
                if (tableIndex + 1 < valuesList.Count)
                {
                    endIndex = (int) ((valuesList[tableIndex + 1]/100f)*Dim);
                    float fdiff = (i - startIndex)/(float) (endIndex - startIndex);
                    pixels[4*i] = (byte) (colorsList[tableIndex].R*(1f - fdiff) +
                                          colorsList[tableIndex + 1].R*fdiff);
                    pixels[4*i + 1] = (byte) (colorsList[tableIndex].G*(1f - fdiff) +
                                              colorsList[tableIndex + 1].G*fdiff);
                    pixels[4*i + 2] = (byte) (colorsList[tableIndex].B*(1f - fdiff) +
                                              colorsList[tableIndex + 1].B*fdiff);
                }
                else
                {
                    // Past the last stop, the last stop's color is held.
                    endIndex = Dim;
                    pixels[4*i] = colorsList[tableIndex].R;
                    pixels[4*i + 1] = colorsList[tableIndex].G;
                    pixels[4*i + 2] = colorsList[tableIndex].B;
                }
                // Every pixel is opaque.
                pixels[4*i + 3] = 255;
                if (i >= endIndex) tableIndex++;
            }

            Pixels = pixels;
        }

        public Color GetColor(float value)
        {
            value = OpenTK.MathHelper.Clamp(value, 0f, 1f);
            // The index is truncated: with Dim 256, a value of 0.5 gives pixel 127 and 1 gives the
            // last pixel.
            int index = (int) (value*(Dim - 1));

            return Color.FromArgb(Pixels[4*index + 3], Pixels[4*index + 0], Pixels[4*index + 1], Pixels[4*index + 2]);
        }

        public float GetValue(int colorInt)
        {
            int bestIndex = 0;
            int bestDif = int.MaxValue;

            for (int i = 0; i < Dim; i++)
            {
                // Packs the pixel the way Color.ToArgb does, alpha highest. The difference is
                // therefore taken between whole packed ints, weighting red above green above blue.
                int index = Pixels[4*i + 3] << 24 | Pixels[4*i + 0] << 16 | Pixels[4*i + 1] << 8 | Pixels[4*i + 2];
                int dif = Math.Abs(index - colorInt);
                if (dif == 0)
                {
                    bestIndex = i;
                    break;
                }
                if (dif < bestDif)
                {
                    bestDif = dif;
                    bestIndex = i;
                }
            }
            // The first exact match ends the search. Otherwise the closest packed value wins, and
            // on a tie the earlier pixel wins.
            return (float) bestIndex/Dim;
        }
    }
}
