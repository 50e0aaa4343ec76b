/*
 * Builds the base circle and apex of a cone whose axis runs along X. CreatePoints fills
 * directixPoints with Resolution points of radius Radius in the YZ plane, then sets apex Height
 * along X from Position, scaled by Sign.
 */
using OpenTK;
using RenderingBaseLibrary.Objects;
using System;

namespace RenderingBaseLibrary.Objects
{
    public class ConeX : ConePrimitive
    {
        public ConeX(bool direction, Vector3 position, float height, float radius, int resolution)
            : base(direction, position, height, radius, resolution)
        {
        }

        protected override void CreatePoints()
        {
            // Angle step in degrees. With Resolution 4 it is 90, giving points (0,R,0), (0,0,R),
            // (0,-R,0) and (0,0,-R) around the origin; no Position is added to them.
            float resAmount = 360f / Resolution;
            directixPoints = new Vector3[Resolution];

            for (int i = 0; i < Resolution; ++i)
            {
                directixPoints[i] = new Vector3(
                    0,
                    (float)Math.Cos(i * resAmount * Math.PI / 180) * Radius,
                    (float)Math.Sin(i * resAmount * Math.PI / 180) * Radius);
            }

            apex = Position + Sign * Vector3.UnitX * Height;
        }
    }
}
