/*
 * Draws a list of Edge segments as GL lines in BorderColor and BorderWidth, with lighting switched
 * off while drawing. SetEdges swaps in a new list and RemoveEdges empties the current one.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using RenderingBaseLibrary.Objects;
using System.Collections.Generic;
using System.Drawing;

namespace RenderingBaseLibrary.Objects
{
    public class EdgeContourShape
    {
        protected List<Edge> _edges;
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }

        public EdgeContourShape()
        {
            _edges = new List<Edge>();

            BorderColor = Color.Purple;
            BorderWidth = 2.0f;
        }

        public EdgeContourShape(List<Edge> edges) : this()
        {
            SetEdges(edges);
        }

        public void SetEdges(List<Edge> edges)
        {
            if (edges != null)
            {
                // Keeps the caller's list itself rather than a copy, so later changes to it show
                // in Render, and RemoveEdges clears the caller's list too. A null argument leaves
                // the current list in place.
                _edges = edges;
            }
        }

        public void RemoveEdges()
        {
            _edges.Clear();
        }

        public void Render()
        {
            GL.Disable(EnableCap.Lighting);

            GL.LineWidth(BorderWidth);

            GL.Begin(PrimitiveType.Lines);

            GL.Color3(BorderColor);
            foreach (Edge edge in _edges)
            {
                GL.Vertex3(edge.Start);
                GL.Vertex3(edge.End);
            }

            GL.End();

            // Width goes back to 1 so later line drawing is not affected; lighting is switched
            // back on unconditionally.
            GL.LineWidth(1.0f);

            GL.Enable(EnableCap.Lighting);
        }
    }
}
