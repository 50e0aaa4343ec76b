/*
 * Stores a line segment as a start and an end point; the parameterless constructor puts both at
 * the origin, and only subclasses can reassign them.
 */
using OpenTK;

namespace RenderingBaseLibrary.Objects
{
    public class Edge
    {
        public Vector3 Start { get; protected set; }
        public Vector3 End { get; protected set; }


        public Edge()
        {
            Start = new Vector3();
            End = new Vector3();
        }

        public Edge(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
        }
    }
}
