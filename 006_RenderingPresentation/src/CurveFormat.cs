using System;

namespace RenderingPresentation
{
    /// <summary>
    /// Class indicating the format of the polynom used to design a curve.
    /// </summary>
    public class CurveFormat
    {
        /// <summary>
        /// A coefficient for the X dimension.
        /// </summary>
        public float A;
        
        /// <summary>
        /// B coefficient for the X dimension.
        /// </summary>
        public float B;

        /// <summary>
        /// C coefficient for the X dimension.
        /// </summary>
        public float C;

        /// <summary>
        /// D coefficient for the X dimension.
        /// </summary>
        public float D;

        /// <summary>
        /// A coefficient for the Y dimension.
        /// </summary>
        public float E;

        /// <summary>
        /// B coefficient for the Y dimension.
        /// </summary>
        public float F;

        /// <summary>
        /// C coefficient for the Y dimension.
        /// </summary>
        public float G;

        /// <summary>
        /// D coefficient for the Y dimension.
        /// </summary>
        public float H;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a">A coefficient for the X dimension.</param>
        /// <param name="b">B coefficient for the X dimension.</param>
        /// <param name="c">C coefficient for the X dimension.</param>
        /// <param name="d">D coefficient for the X dimension.</param>
        /// <param name="e">A coefficient for the Y dimension.</param>
        /// <param name="f">B coefficient for the Y dimension.</param>
        /// <param name="g">C coefficient for the Y dimension.</param>
        /// <param name="h">D coefficient for the Y dimension.</param>
        /// <param name="deltaX">Transformation factor for the X dimension.</param>
        /// <param name="deltaY">Transformation factor for the Y dimension.</param>
        public CurveFormat(float a, float b, float c, float d, float e, float f, float g, float h, float deltaX, float deltaY)
        {
            // Create coefficients.
            A = a * deltaX;
            // The factors are applied to every coefficient: a scaled cubic is the cubic of the
            // scaled points, so the stored values are in real distance units.
            B = b * deltaX;
            C = c * deltaX;
            D = d * deltaX;
            // E to H hold the Y cubic in the same order A to D hold the X one.
            E = e * deltaY;
            F = f * deltaY;
            G = g * deltaY;
            H = h * deltaY;
        }

        /// <summary>
        /// Get string for the X dimension.
        /// </summary>
        /// <returns>String.</returns>
        public string XString()
        {
            // Rounding to 3 decimals is for display only; the fields keep full float precision.
            return String.Format("A = {0}, B = {1}, C = {2}, D = {3}", Math.Round(A, 3), Math.Round(B, 3), Math.Round(C, 3), Math.Round(D, 3));
        }

        /// <summary>
        /// Get string for the Y dimension.
        /// </summary>
        /// <returns>String.</returns>
        public string YString()
        {
            return String.Format("A = {0}, B = {1}, C = {2}, D = {3}", Math.Round(E, 3), Math.Round(F, 3), Math.Round(G, 3), Math.Round(H, 3));
        }

        /// <summary>
        /// Get string indicating the polynom.
        /// </summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            // All eight coefficients on one line, X first and then Y.
            return String.Format("A = {0}, B = {1}, C = {2}, D = {3}, E = {4}, F = {5}, G = {6}, H = {7}", Math.Round(A, 3), Math.Round(B, 3), Math.Round(C, 3), Math.Round(D, 3), Math.Round(E, 3), Math.Round(F, 3), Math.Round(G, 3), Math.Round(H, 3));
        }
    } // End of CurveFormat.
}
