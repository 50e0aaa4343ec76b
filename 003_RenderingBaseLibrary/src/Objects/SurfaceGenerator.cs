/*
 * Turns quads and partial cylinders along X into Triangle lists, which callers pass in by ref and
 * the methods append to. Each quad is split along its P0–P2 diagonal, either whole
 * (CreateTrianglesSolid) or after being cut into a grid of roughly equal cells
 * (CreateTrianglesMesh). FindStepForMesh can derive the grid's cell size from the quads. The half
 * and quarter cylinder builders sample an arc, add cap fan triangles directly and send the side
 * strip through the quad split.
 */
using OpenTK;
using System;
using System.Collections.Generic;

namespace RenderingBaseLibrary.Objects
{
    public static class SurfaceGenerator
    {
        public static Triangle CreateTriangle(Vector3 p0, Vector3 p1, Vector3 p2, bool flipNormal)
        {
            Triangle t;
            // Swapping p1 and p2 reverses the winding, and because Triangle derives its normal
            // from vertex order, the normal then points the other way.
            if (flipNormal)
                t = new Triangle(new List<Vector3> { p0, p2, p1 });
            else
                t = new Triangle(new List<Vector3> { p0, p1, p2 });
            return t;
        }

        public static void CreateTrianglesSolid(List<Quad> quads, ref List<Triangle> triangles)
        {
            for (int i = 0; i < quads.Count; i++)
            {
                CreateTrianglesSolid(quads[i], ref triangles);
            }
        }

        private static void CreateTrianglesSolid(Quad quad, ref List<Triangle> triangles)
        {
            // The split runs along the P0–P2 diagonal, so the corners must be given in order
            // around the quad.
            triangles.Add(CreateTriangle(quad.P0, quad.P1, quad.P2, quad.Flip));
            triangles.Add(CreateTriangle(quad.P0, quad.P2, quad.P3, quad.Flip));
        }

        private static void CreateTrianglesSolid(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, ref List<Triangle> triangles, bool flipNormal)
        {
            triangles.Add(CreateTriangle(p0, p1, p2, flipNormal));
            triangles.Add(CreateTriangle(p0, p2, p3, flipNormal));
        }


        public static float FindStepForMesh(List<Quad> quads)
        {
            // An empty list returns float.MaxValue.
            float minStep = float.MaxValue;
            // Each measured edge is at least three times the result, so CreateTrianglesMesh cuts
            // it into three or more cells. Example: edges of length 6 and 3 give steps 2 and 1, so
            // the result is 1.
            int H_resolution = 3;

            foreach (var quad in quads)
            {
                Vector3 vec_p0_p1 = quad.P1 - quad.P0;
                Vector3 vec_p0_p3 = quad.P3 - quad.P0;

                float length_p0_p1 = vec_p0_p1.Length;
                float length_p0_p3 = vec_p0_p3.Length;

                float step_p0_p1 = length_p0_p1 / H_resolution;
                float step_p0_p3 = length_p0_p3 / H_resolution;
                float step = Math.Min(step_p0_p1, step_p0_p3);

                if (minStep > step)
                    minStep = step;
            }

            return minStep;
        }

        public static void CreateTrianglesMesh(List<Quad> quads, float step, ref List<Triangle> triangles)
        {
            foreach (var quad in quads)
            {
                CreateTrianglesMesh(quad, step, ref triangles);
            }
        }

        private static void CreateTrianglesMesh(Quad quad, float step, ref List<Triangle> triangles)
        {
            Vector3 vec_p0_p1 = quad.P1 - quad.P0;
            Vector3 vec_p0_p3 = quad.P3 - quad.P0;

            float length_p0_p1 = vec_p0_p1.Length;
            float length_p0_p3 = vec_p0_p3.Length;

            // Counts round to the nearest whole number. With length 5 and step 2, the value 2.5
            // rounds to even, so xCount is 2 and stepX becomes 2.5, which fills the edge exactly.
            int xCount = (int)Math.Round(length_p0_p1 / step);
            int yCount = (int)Math.Round(length_p0_p3 / step);

            float stepX = length_p0_p1 / xCount;
            float stepY = length_p0_p3 / yCount;

            // Normalised only after the lengths are taken, so stepX and stepY scale unit
            // directions. If a count rounds to 0, the loops add no cells for this quad.
            vec_p0_p1.Normalize();
            vec_p0_p3.Normalize();

            for (int i = 0; i < xCount; ++i)
            {
                for (int j = 0; j < yCount; ++j)
                {
                    // Cells advance from P0 along the P0–P1 and P0–P3 directions only, so P2 is
                    // never read and the grid forms a parallelogram.
                    Vector3 p0 = quad.P0 + (i * stepX * vec_p0_p1) + (j * stepY * vec_p0_p3);
                    Vector3 p1 = p0 + (stepX * vec_p0_p1);
                    Vector3 p2 = p1 + (stepY * vec_p0_p3);
                    Vector3 p3 = p0 + (stepY * vec_p0_p3);

                    CreateTrianglesSolid(p0, p1, p2, p3, ref triangles, quad.Flip);
                }
            }
        }

        public static void CreateHalfCylinderX(bool direction, Vector3 position, float height, float radius, int resolution, int startQ, ref List<Triangle> triangles)
        {
            Vector3 positionBottom = position;
            Vector3 positionTop = positionBottom + (direction ? 1 : -1) * Vector3.UnitX * height;

            // startQ turns the arc start by quarter turns; 0 starts on +Y and 1 starts on +Z.
            int angleOffset = 90 * startQ;
            float resAmount = 360f / resolution;
            // Arc points including both ends. Resolution 10 gives a 36-degree step and 6 points
            // covering 180 degrees.
            int halfResolution = (int)Math.Round(180 / resAmount) + 1;
            Vector3[] localCirclePoints = new Vector3[halfResolution];

            for (int i = 0; i < halfResolution; ++i)
            {
                localCirclePoints[i] = new Vector3(
                    0,
                    (float)Math.Cos((angleOffset + i * resAmount) * Math.PI / 180) * radius,
                    (float)Math.Sin((angleOffset + i * resAmount) * Math.PI / 180) * radius);
            }

            List<Quad> quads = new List<Quad>();
            for (int i = 0; i < halfResolution - 1; ++i)
            {
                Vector3 p0 = positionBottom + localCirclePoints[i];
                Vector3 p1 = positionBottom + localCirclePoints[i + 1];
                Vector3 p2 = positionTop + localCirclePoints[i];
                Vector3 p3 = positionTop + localCirclePoints[i + 1];

                // Bottom
                triangles.Add(CreateTriangle(positionBottom, p1, p0, false));

                // Top
                triangles.Add(CreateTriangle(positionTop, p2, p3, false));

                // Cover
                quads.Add(new Quad(p0, p1, p3, p2, false));
            }

            // Side quads use the corner order p0, p1, p3, p2, so the split yields triangles
            // (p0,p1,p3) and (p0,p3,p2).
            CreateTrianglesSolid(quads, ref triangles);
        }


        public static void CreateQuaterCylinderX(bool direction, Vector3 position, float height, float radius, int resolution, int startQ, ref List<Triangle> triangles)
        {
            Vector3 positionBottom = position;
            Vector3 positionTop = positionBottom + (direction ? 1 : -1) * Vector3.UnitX * height;


            float resAmount = 360f / resolution;
            // Rounding can change the arc. Resolution 10 gives 90/36 = 2.5, which rounds to even
            // 2, so the result is 3 points and a 72-degree arc.
            int quaterResolution = (int)Math.Round(90 / resAmount) + 1;
            Vector3[] localCirclePoints = new Vector3[quaterResolution];
            int angleOffset = 90 * startQ;
            for (int i = 0; i < quaterResolution; ++i)
            {
                localCirclePoints[i] = new Vector3(
                    0,
                    (float)Math.Cos((angleOffset + i * resAmount) * Math.PI / 180) * radius,
                    (float)Math.Sin((angleOffset + i * resAmount) * Math.PI / 180) * radius);
            }

            // Caps and side are built the same way as in CreateHalfCylinderX.
            List<Quad> quads = new List<Quad>();
            for (int i = 0; i < quaterResolution - 1; ++i)
            {
                Vector3 p0 = positionBottom + localCirclePoints[i];
                Vector3 p1 = positionBottom + localCirclePoints[i + 1];
                Vector3 p2 = positionTop + localCirclePoints[i];
                Vector3 p3 = positionTop + localCirclePoints[i + 1];

                // Bottom
                triangles.Add(CreateTriangle(positionBottom, p1, p0, false));

                // Top
                triangles.Add(CreateTriangle(positionTop, p2, p3, false));

                // Cover
                quads.Add(new Quad(p0, p1, p3, p2, false));
            }

            CreateTrianglesSolid(quads, ref triangles);
        }

        /// <summary>
        /// Four corners in perimeter order, plus the winding flag that is passed to CreateTriangle.
        /// </summary>
        public class Quad
        {
            public Vector3 P0;
            public Vector3 P1;
            public Vector3 P2;
            public Vector3 P3;
            public bool Flip;

            public Quad(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, bool flipNormal)
            {
                P0 = p0;
                P1 = p1;
                P2 = p2;
                P3 = p3;
                Flip = flipNormal;
            }
        }
    }
}
