/*
 * Builds arrows along one axis from a cylinder shaft and a cone head. Each subclass constructor
 * creates both parts and places the cone base at the far end of the shaft, while the base class
 * forwards color changes and rendering to the two parts.
 */
using System.Drawing;

using OpenTK;

namespace RenderingBaseLibrary.Objects
{
    public abstract class ArrowPrimitive
    {
        /// <summary>
        /// Left null by the base constructor; only the subclass constructors assign the two parts,
        /// which Color and Render require.
        /// </summary>
        protected ConePrimitive _cone;
        protected CylinderPrimitive _cylinder;

        public Color Color
        {
            get
            {
                // The cone's color stands for both parts, since the setter keeps them equal.
                return _cone.Color;
            }
            set
            {
                _cone.Color = value;
                _cylinder.Color = value;
            }
        }
        public ArrowPrimitive()
        {
        }
        public void Render()
        {
            _cone.Render();
            _cylinder.Render();
        }
    }

    public class ArrowX : ArrowPrimitive
    {
        public ArrowX(bool direction, Vector3 position, float cylinderHeight, float cylinderRadius, float coneHeight, float coneRadius, int resolution)
        {
            _cylinder = new CylinderX(direction, position, cylinderHeight, cylinderRadius, resolution);
            // The cone starts where the shaft ends: with direction true, position (0, 0, 0) and
            // cylinderHeight 2 the cone sits at (2, 0, 0), and with direction false at (-2, 0, 0).
            _cone = new ConeX(direction, position + ((direction ? 1 : -1) * cylinderHeight * Vector3.UnitX), coneHeight, coneRadius, resolution);
        }
    }
    public class ArrowY : ArrowPrimitive
    {
        public ArrowY(bool direction, Vector3 position, float cylinderHeight, float cylinderRadius, float coneHeight, float coneRadius, int resolution)
        {
            _cylinder = new CylinderY(direction, position, cylinderHeight, cylinderRadius, resolution);
            _cone = new ConeY(direction, position + ((direction ? 1 : -1) * cylinderHeight * Vector3.UnitY), coneHeight, coneRadius, resolution);
        }
    }
    public class ArrowZ : ArrowPrimitive
    {
        public ArrowZ(bool direction, Vector3 position, float cylinderHeight, float cylinderRadius, float coneHeight, float coneRadius, int resolution)
        {
            _cylinder = new CylinderZ(direction, position, cylinderHeight, cylinderRadius, resolution);
            _cone = new ConeZ(direction, position + ((direction ? 1 : -1) * cylinderHeight * Vector3.UnitZ), coneHeight, coneRadius, resolution);
        }
    }
}
