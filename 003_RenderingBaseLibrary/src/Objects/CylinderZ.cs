/*
 * Places a cylinder along the Z axis. SetPsotion puts the top centre Height along Z from the
 * bottom, with the direction set by Sign. CreatePoints builds Resolution offsets of radius Radius
 * in the XY plane.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;

namespace RenderingBaseLibrary.Objects
{
    public class CylinderZ : CylinderPrimitive
    {
        public CylinderZ(bool direction, Vector3 position, float height, float radius, int resolution)
            : base(direction, position, height, radius, resolution)
        {
        }

        protected override void SetPsotion(Vector3 position)
        {
            PositionBottom = position;
            // Example: direction true, position (0,0,1) and height 3 give a top at (0,0,4).
            PositionTop = PositionBottom + Sign * Vector3.UnitZ * Height;
        }

        protected override void CreatePoints()
        {
            float resAmount = 360f / Resolution;
            circlePoints = new Vector3[Resolution];

            for (int i = 0; i < Resolution; ++i)
            {
                circlePoints[i] = new Vector3(
                    (float)Math.Cos(i * resAmount * Math.PI / 180) * Radius,
                    (float)Math.Sin(i * resAmount * Math.PI / 180) * Radius,
                    0);
            }
        }
    }
}
