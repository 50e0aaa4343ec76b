/*
 * Holds a triangle's vertex list and unit normal. The normal is either supplied, or computed as
 * the normalised cross product of (v0−v1) and (v0−v2), which equals the right-hand normal of the
 * order v0, v1, v2.
 */
using OpenTK;
using System.Collections.Generic;

namespace RenderingBaseLibrary.Objects
{
    public class Triangle
    {
        private Vector3 _normal;
        private IList<Vector3> _vertices;

        public Triangle(IList<Vector3> vertices, Vector3 normal)
        {
            _vertices = vertices;
            _normal = normal;
        }

        public Triangle(IList<Vector3> vertices)
        {
            _vertices = vertices;
            // Collinear vertices give a zero cross product, which has no unit direction.
            Vector3 firstLine = Vertices[0] - Vertices[1];
            Vector3 secondLine = Vertices[0] - Vertices[2];
            _normal = Vector3.Cross(firstLine, secondLine).Normalized();
        }

        public Vector3 Normal { get { return _normal; } }
        public IList<Vector3> Vertices { get { return _vertices; } }
    }
}
