/*
 * Draws the twelve edges of a bounding box as unlit lines in a set color and width.
 */
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary.Objects
{
    public class BoundingBoxShape
    {
        protected BoxVerticesSet _boundingBoxVertices;
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }

        public BoundingBoxShape(BoundingBox bb)
        {
            _boundingBoxVertices = new BoxVerticesSet(bb);

            BorderColor = Color.Black;
            BorderWidth = 2;
        }

        public void Render()
        {
            Vector3[] vertices = _boundingBoxVertices.VerticesSet;
            int[,] edges = _boundingBoxVertices.Edges;
            GL.Disable(EnableCap.Lighting);
            GL.LineWidth(BorderWidth);
            GL.Begin(PrimitiveType.Lines);
            GL.Color3(BorderColor);
            // Each row of edges holds two vertex indices, so one loop pass emits one line segment.
            for (int i = 0; i < edges.GetLength(0); i++)
            {
                GL.Vertex3(vertices[edges[i, 0]]);
                GL.Vertex3(vertices[edges[i, 1]]);
            }
            GL.End();

            // Line width and lighting are reset to 1 and on afterwards, whatever they were before
            // Render ran.
            GL.LineWidth(1.0f);
            GL.Enable(EnableCap.Lighting);
        }
    }
}
