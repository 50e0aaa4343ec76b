/*
 * Holds the shared state and immediate-mode drawing of an axis-aligned cylinder. Subclasses choose
 * the axis by computing the top centre in SetPsotion and the ring of offsets in CreatePoints. The
 * constructor stores the settings and then calls SetPsotion and CreatePoints in that order. Render
 * builds every triangle from PositionBottom, PositionTop and circlePoints.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary.Objects
{
    public abstract class CylinderPrimitive
    {
        /// <summary>
        /// Ring offsets relative to an end centre rather than absolute points, so moving the
        /// cylinder through Position needs no rebuild of the ring.
        /// </summary>
        protected Vector3[] circlePoints;

        protected bool Direction;
        protected Vector3 PositionBottom;
        protected Vector3 PositionTop;
        protected float Height;
        protected float Radius;
        protected int Resolution;

        public System.Drawing.Color Color { get; set; }

        public int Sign
        {
            // Maps Direction to +1 or -1; subclasses multiply the height by this to place the top
            // centre.
            get { return Direction ? 1 : -1; }
        }

        public Vector3 Position
        {
            get { return PositionBottom; }
            set { SetPsotion(value); }
        }

        protected abstract void SetPsotion(Vector3 position);

        public CylinderPrimitive(bool direction, Vector3 position, float height, float radius, int resolution)
        {
            Color = System.Drawing.Color.Red;
            Direction = direction;
            Height = height;
            Radius = radius;
            Resolution = resolution;

            // Direction and Height must already be stored here, because the subclass reads Sign
            // and Height to place the top.
            SetPsotion(position);

            CreatePoints();
        }

        protected abstract void CreatePoints();

        public void Render()
        {
            GL.Disable(EnableCap.Lighting);
            GL.Begin(PrimitiveType.Triangles);
            GL.Color3(Color);

            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            for (int i = 0; i < Resolution; ++i)
            {
                // The modulo wraps the last segment so that point Resolution-1 joins back to point
                // 0.
                Vector3 p0 = PositionBottom + circlePoints[i];
                Vector3 p1 = PositionBottom + circlePoints[(i + 1) % Resolution];
                Vector3 p2 = PositionTop + circlePoints[i];
                Vector3 p3 = PositionTop + circlePoints[(i + 1) % Resolution];

                // Bottom
                GL.Vertex3(PositionBottom);
                GL.Vertex3(p1);
                GL.Vertex3(p0);

                // Top
                GL.Vertex3(PositionTop);
                GL.Vertex3(p2);
                GL.Vertex3(p3);

                // Front side
                GL.Vertex3(p0);
                GL.Vertex3(p1);
                GL.Vertex3(p3);

                GL.Vertex3(p3);
                GL.Vertex3(p2);
                GL.Vertex3(p0);

                // Back side
                GL.Vertex3(p0);
                // Same two side triangles as above with the winding reversed, so the side shows
                // from both faces.
                GL.Vertex3(p3);
                GL.Vertex3(p1);

                GL.Vertex3(p3);
                GL.Vertex3(p0);
                GL.Vertex3(p2);
            }

            GL.End();
            GL.Enable(EnableCap.Lighting);
        }
    }
}
