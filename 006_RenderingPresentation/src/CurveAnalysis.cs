using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenderingPresentation
{
    /// <summary>
    /// Class for analyzing a curve
    /// </summary>
    public static class CurveAnalysis
    {
        /// <summary>
        /// Draw a curve using drawn points.
        /// </summary>
        /// <param name="positions">Drawn points</param>
        /// <param name="deltaX">X factor to transform from picture coordinates to real distances coordinates.</param>
        /// <param name="deltaY">Y factor to transform from picture coordinates to real distances coordinates.</param>
        /// <param name="spline">Computed curve.</param>
        /// <param name="polynoms">Computed polynoms that forms the curve.</param>
        /// <returns>The length of the computed curve.</returns>
        public static float CreateCurve(List<Point> positions, float deltaX, float deltaY, out List<Point> spline, out List<CurveFormat> polynoms)
        {
            // Init polynoms.
            polynoms = new List<CurveFormat>();
            // Exactly two points give a straight segment with no tangents; fewer than two points
            // fails when the tangents are indexed, and three or more take the spline branch.
            if (positions.Count == 2)
            {
                // Linear polynom x(t) = (x1 - x0)t + x0, likewise for y, with the cubic and square
                // terms at zero; (10,5) to (40,25) gives C = 30, D = 10 before the factors.
                polynoms.Add(new CurveFormat(0, 0, positions[1].X - positions[0].X, positions[0].X, 0, 0, positions[1].Y - positions[0].Y, positions[0].Y, deltaX, deltaY));
                spline = DrawLineBresenham(positions[0], positions[1]);
                return ComputeDistance(positions[0], positions[1], deltaX, deltaY);
            }
            else
            {
                // Make the spline.
                spline = new List<Point>();

                // Make the tans.
                List<Point> tans = GetTans(positions);

                // Init the length.
                float length = 0F;
              
                // For each couple of points and tans, make curve lines.
                for (int index = 0; index < positions.Count - 1; ++index)
                {
                    // Draw the spline.
                    List<Point> points;
                    CurveFormat polynom;
                    // One Hermite segment per pair of neighbouring points, so n drawn points give
                    // n - 1 polynoms, and the length is the sum of the segment lengths.
                    length += DrawSpline(positions[index], tans[index], positions[index + 1], tans[index + 1], deltaX, deltaY, out points, out polynom);
                    // The joining point is in both segments, so the spline list repeats each inner
                    // control point.
                    spline.AddRange(points);
                    polynoms.Add(polynom);
                }

                // Return length of the computed curve.
                return length;
            }
        }

        /// <summary>
        /// Create a set of point according to Bresenham method.
        /// </summary>
        /// <param name="p0">First point</param>
        /// <param name="p1">Last point</param>
        /// <returns>List of points indicating the line.</returns>
        private static List<Point> DrawLineBresenham(Point p0, Point p1)
        {
            List<Point> points = new List<Point>();

            // Integer Bresenham: dx and dy are absolute steps, sx and sy give the direction of
            // travel on each axis.
            int dx = Math.Abs(p1.X - p0.X), sx = p0.X < p1.X ? 1 : -1;
            int dy = Math.Abs(p1.Y - p0.Y), sy = p0.Y < p1.Y ? 1 : -1;
            // err tracks how far the drawn pixels lag behind the true line; it starts at dx - dy
            // so both axes are weighed from the first step.
            int err = dx - dy, e2, x2 = p0.X, y2 = p0.Y;                          /* error value e_xy */
            while (true)
            {                  
                points.Add(new Point(x2, y2));
                // Both end points are included; equal points give a list of one point.
                if (x2 == p1.X && y2 == p1.Y)
                {
                    break;
                }
                e2 = 2 * err;
                // Step in x when doubled error passes -dy, step in y when it is below dx; both can
                // fire, which gives a diagonal step.
                if (e2 > -dy)
                {
                    err = err - dy;
                    x2 += sx;
                } 
                if (e2 < dx)
                {
                    err = err + dx;
                    y2 += sy;
                }
            }

            return points;
        }

        /// <summary>
        /// Draw the spline using 2 points, their normalized vectors, and the factors.
        /// </summary>
        /// <param name="p0">First point E(0)</param>
        /// <param name="m0">Vector E'(0)</param>
        /// <param name="p1">Last point E(1)</param>
        /// <param name="m1">Vector E'(1)</param>
        /// <param name="deltaX">Factor of X dimension</param>
        /// <param name="deltaY">Factor of Y dimension</param>
        /// <param name="pixelSpline">Computed pixel curve</param>
        /// <param name="poly">Polynoms indicating the curve.</param>
        /// <returns></returns>
        private static float DrawSpline(Point p0, Point m0, Point p1, Point m1, float deltaX, float deltaY, out List<Point> pixelSpline, out CurveFormat poly)
        {
            // Init polynoms
            poly = GetPolynomialCoef(p0, m0, p1, m1, deltaX, deltaY);
                        
            // Compute number of points
            int distance = (int)Math.Sqrt((p0.X - p1.X) * (p0.X - p1.X) + (p0.Y - p1.Y) * (p0.Y - p1.Y));
            // About one sample every 10 pixels of straight distance; under 20 pixels nPoints is 0
            // or 1, the loop adds nothing and the segment is a straight line from p0 to p1.
            int nPoints = distance / 10;

            // Compute points.
            List<Point> points = new List<Point>();
            points.Add(p0);
            for (int index = 1; index < nPoints; ++index)
            {
                // t runs from 1/n up to (n-1)/n; the end points are added exactly, not evaluated,
                // so they are not hit by rounding.
                points.Add(GetPolynomialPoint(p0, m0, p1, m1, (double)index / (double)nPoints));
            }
            points.Add(p1);

            // Draw the line.
            float length = 0F;
            pixelSpline = new List<Point>();
            for (int index = 0; index < points.Count - 1; ++index)
            {
                Point pa = points[index];
                Point pb = points[index + 1];
                // The length is the sum of chords between samples, scaled by the factors, so it is
                // a little shorter than the true arc.
                length += ComputeDistance(pa, pb, deltaX, deltaY);                
                // Each chord repeats its start point at the end of the previous chord, so the
                // pixel list holds duplicates at the joints.
                pixelSpline.AddRange(DrawLineBresenham(pa, pb));
            }

            // Return length.
            return length;
        }

        /// <summary>
        /// Transform the points and the normalized vectors into a polynomial coefficients.
        /// </summary>
        /// <param name="p0">First point E(0)</param>
        /// <param name="m0">Vector E'(0)</param>
        /// <param name="p1">Last point E(1)</param>
        /// <param name="m1">Vector E'(1)</param>
        /// <param name="deltaX">Factor of X dimension</param>
        /// <param name="deltaY">Factor of Y dimension</param>
        /// <returns></returns>
        private static CurveFormat GetPolynomialCoef(Point p0, Point m0, Point p1, Point m1, float deltaX, float deltaY)
        {
            // Cubic a t^3 + b t^2 + c t + d from the Hermite form: a = 2p0 + m0 - 2p1 + m1, b =
            // -3p0 - 2m0 + 3p1 - m1, c = m0, d = p0. With p0 = 0, p1 = 10, m0 = m1 = 10: a = 0, b
            // = 0, c = 10, d = 0.
            return new CurveFormat(2 * p0.X + m0.X - 2 * p1.X + m1.X, -3 * p0.X - 2 * m0.X + 3 * p1.X - m1.X, m0.X, p0.X, 2 * p0.Y + m0.Y - 2 * p1.Y + m1.Y, -3 * p0.Y - 2 * m0.Y + 3 * p1.Y - m1.Y, m0.Y, p0.Y, deltaX, deltaY);
        }

        /// <summary>
        /// Get a polynomial point pair from 2 points and their normalized vectors overs a normalized distance.
        /// </summary>
        /// <param name="p0">First point E(0)</param>
        /// <param name="m0">Vector E'(0)</param>
        /// <param name="p1">Last point E(1)</param>
        /// <param name="m1">Vector E'(1)</param>
        /// <param name="t">Distance between the 2 points. t is in [0, 1].</param>
        /// <returns>Point pair indicating the computed value of a polynomial point.</returns>
        private static Point GetPolynomialPoint(Point p0, Point m0, Point p1, Point m1, double t)
        {
            // Get the factors
            double h00 = 2 * t * t * t - 3 * t * t + 1;   //   2t^3 - 3t^2 + 1
            // The four Hermite basis functions add up to the point at t; at t = 0 only h00 is 1,
            // at t = 1 only h01 is 1.
            double h10 = t * t * t - 2 * t * t + t;    //   t^3 -2t^2 + t
            double h01 = -2 * t * t * t + 3 * t * t;       //  -2t^3 + 3t^2
            double h11 = t * t * t - t * t;            //   t^3 - t^2

            // Multiply per tans and points.
            return new Point((int)(h00 * p0.X + h10 * m0.X + h01 * p1.X + h11 * m1.X), (int)(h00 * p0.Y + h10 * m0.Y + h01 * p1.Y + h11 * m1.Y));
        }

        /// <summary>
        /// Get normalized vector.
        /// </summary>
        /// <param name="positions">Points of the curve.</param>
        /// <returns>List of vectors.</returns>
        private static List<Point> GetTans(List<Point> positions)
        {
            List<Point> tans = new List<Point>();
            // End tangents are one-sided differences; dividing by 1 keeps the same form as the
            // inner ones.
            tans.Add(new Point((positions[1].X - positions[0].X) / 1, (positions[1].Y - positions[0].Y) / 1));
            for (int index = 1; index < positions.Count - 1; ++index)
            {
                // Inner tangents are central differences over two steps (Catmull-Rom). Integer
                // division truncates toward zero: a change of 5 gives 2.
                tans.Add(new Point((positions[index + 1].X - positions[index - 1].X) / 2, (positions[index + 1].Y - positions[index - 1].Y) / 2));
            }
            // There is one tangent per point, so tans has the same count as positions and the
            // caller can index both with the same index.
            tans.Add(new Point((positions[positions.Count - 1].X - positions[positions.Count - 2].X) / 1, (positions[positions.Count - 1].Y - positions[positions.Count - 2].Y) / 1));

            return tans;
        }

        /// <summary>
        /// Get the length between 2 points.
        /// </summary>
        /// <param name="p0">First point.</param>
        /// <param name="p1">Second point.</param>
        /// <param name="deltaX">Factor of X dimension</param>
        /// <param name="deltaY">Factor of Y dimension</param>
        /// <returns>Length between the 2 points, taking in account the factors.</returns>
        private static float ComputeDistance(Point p0, Point p1, float deltaX, float deltaY)
        {
            // Compute distance in element space, then use the factors to transform the result. 
            float x = deltaX * (p0.X - p1.X);
            // Each axis is scaled before the square root, so x and y can have different pixel
            // sizes.
            float y = deltaY * (p0.Y - p1.Y);

            return (float)Math.Sqrt(x * x + y * y);
        }
    } // End of CurveAnalysis
}
