/*
 * Base for cones lying along one axis, drawn as filled, unlit triangles. A subclass's CreatePoints
 * fills the rim offsets and the apex from the stored parameters; Render fans triangles from the
 * base center and from the apex to each pair of neighbouring rim points.
 */
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary.Objects
{
    public abstract class ConePrimitive
    {
        protected bool Direction;
        protected Vector3 Position;
        protected float Height, Radius;
        protected int Resolution;
        /// <summary>
        /// Rim points are offsets added to Position at draw time, while apex is used unchanged and
        /// so has to be in world coordinates.
        /// </summary>
        protected Vector3[] directixPoints;
        protected Vector3 apex;
        public Color Color { get; set; }
        public int Sign
        {
            get
            {
                return Direction ? 1 : -1;
            }
        }

        public ConePrimitive(bool direction, Vector3 position, float height, float radius, int resolution)
        {
            Color = Color.Red;
            this.Direction = direction;
            this.Position = position;
            this.Height = height;
            this.Radius = radius;
            this.Resolution = resolution;
            // Runs last because CreatePoints reads the fields just set.
            CreatePoints();
        }
        public void Render()
        {
            GL.Disable(EnableCap.Lighting);

            GL.Begin(PrimitiveType.Triangles);
            GL.Color3(Color);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            Vector3 p1;
            Vector3 p2;
            // Each base and side triangle is sent twice with opposite winding, so one of each pair
            // faces the viewer when back faces are culled.
            for (int i = 0; i < Resolution; i++)
            {
                p1 = Position + directixPoints[i];
                // The modulo wraps the last segment back to the first rim point; with Resolution 0
                // no triangles are drawn.
                p2 = Position + directixPoints[(i + 1) % Resolution];
                //Bottom
                GL.Vertex3(Position);
                GL.Vertex3(p2);
                GL.Vertex3(p1);
                //Side
                GL.Vertex3(apex);
                GL.Vertex3(p1);
                GL.Vertex3(p2);
                //Bottom
                GL.Vertex3(Position);
                GL.Vertex3(p1);
                GL.Vertex3(p2);
                //Side
                GL.Vertex3(apex);
                GL.Vertex3(p2);
                GL.Vertex3(p1);
            }
            GL.End();
            GL.Enable(EnableCap.Lighting);
        }
        protected abstract void CreatePoints();
    }
}
