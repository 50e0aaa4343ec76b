/*
 * Builds the base circle and apex of a cone whose axis runs along Y. CreatePoints fills
 * directixPoints with Resolution points of radius Radius in the XZ plane, then sets apex Height
 * along Y from Position, scaled by Sign.
 */
using OpenTK;
using RenderingBaseLibrary.Objects;
using System;

namespace RenderingBaseLibrary.Objects
{
    public class ConeY : ConePrimitive
    {

        public ConeY(bool direction, Vector3 position, float height, float radius, int resolution)
            : base(direction, position, height, radius, resolution)
        {
        }

        protected override void CreatePoints()
        {
            // Angle step in degrees. With Resolution 6 it is 60, so point 1 is (R·0.5, 0,
            // R·0.866); the points sit around the origin, not around Position.
            float resAmount = 360f / Resolution;
            directixPoints = new Vector3[Resolution];

            for (int i = 0; i < Resolution; ++i)
            {
                directixPoints[i] = new Vector3(
                    (float)Math.Cos(i * resAmount * Math.PI / 180) * Radius,
                    0,
                    (float)Math.Sin(i * resAmount * Math.PI / 180) * Radius);
            }

            apex = Position + Sign * Vector3.UnitY * Height;
        }
    }
}
