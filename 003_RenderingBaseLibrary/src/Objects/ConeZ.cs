/*
 * Builds the base circle and apex of a cone whose axis runs along Z. CreatePoints fills
 * directixPoints with Resolution points of radius Radius in the XY plane, then sets apex Height
 * along Z from Position, scaled by Sign.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;

namespace RenderingBaseLibrary.Objects
{
    public class ConeZ : ConePrimitive
    {
        public ConeZ(bool direction, Vector3 position, float height, float radius, int resolution)
            : base(direction, position, height, radius, resolution)
        {
        }

        protected override void CreatePoints()
        {
            // Angle step in degrees. With Resolution 8 it is 45, so point 2 is (0, R, 0); the
            // points sit around the origin, not around Position.
            float resAmount = 360f / Resolution;
            directixPoints = new Vector3[Resolution];

            for (int i = 0; i < Resolution; ++i)
            {
                directixPoints[i] = new Vector3(
                    (float)Math.Cos(i * resAmount * Math.PI / 180) * Radius,
                    (float)Math.Sin(i * resAmount * Math.PI / 180) * Radius,
                    0);
            }

            apex = Position + Sign * Vector3.UnitZ * Height;
        }
    }
}
