/*
 * Places a cylinder along the X axis. SetPsotion puts the top centre Height along X from the
 * bottom, with the direction set by Sign. CreatePoints builds Resolution offsets of radius Radius
 * in the YZ plane.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;

namespace RenderingBaseLibrary.Objects
{
    public class CylinderX : CylinderPrimitive
    {
        public CylinderX(bool direction, Vector3 position, float height, float radius, int resolution)
            : base(direction, position, height, radius, resolution)
        {
        }

        protected override void SetPsotion(Vector3 position)
        {
            PositionBottom = position;
            // Example: direction false, position (1,0,0) and height 2 give a top at (-1,0,0).
            PositionTop = PositionBottom + Sign * Vector3.UnitX * Height;
        }

        protected override void CreatePoints()
        {
            // Degrees between neighbouring ring points; 360 over Resolution closes the full
            // circle.
            float resAmount = 360f / Resolution;
            circlePoints = new Vector3[Resolution];

            for (int i = 0; i < Resolution; ++i)
            {
                circlePoints[i] = new Vector3(
                    0,
                    (float)Math.Cos(i * resAmount * Math.PI / 180) * Radius,
                    (float)Math.Sin(i * resAmount * Math.PI / 180) * Radius);
            }
        }
    }
}
