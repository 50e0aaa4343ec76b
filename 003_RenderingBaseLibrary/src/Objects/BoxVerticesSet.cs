/*
 * Holds the eight corners of an axis-aligned box and the index pairs that name its edges.
 */
using System;
using OpenTK;

namespace RenderingBaseLibrary.Objects
{
    public class BoxVerticesSet
    {
        /// <summary>
        /// Corner index bits select max values: bit 0 picks xmax, bit 1 ymax and bit 2 zmax, so
        /// index 5 is (xmax, ymin, zmax).
        /// </summary>
        public Vector3[] VerticesSet;


        /// <summary>
        /// Each X edge joins corners whose indices differ only in bit 0, Y edges in bit 1 and Z
        /// edges in bit 2; Edges holds all twelve.
        /// </summary>
        public int[,] XEdges = new int[,]
        {
            {0,1},{2,3},
            {4,5},{6,7}
        };
        public int[,] YEdges = new int[,]
        {
            { 0, 2 }, { 1, 3 },
            { 4, 6 }, { 5, 7 },
        };
        public int[,] ZEdges = new int[,]
        {
            { 0, 4 }, { 1, 5 },
            { 2, 6 }, { 3, 7 },
        };
        public int[,] Edges = new int[,]
        {
            {0,1},{2,3},
            {4,5},{6,7},

            { 0, 2 }, { 1, 3 },
            { 4, 6 }, { 5, 7 },

            { 0, 4 }, { 1, 5 },
            { 2, 6 }, { 3, 7 },
        };

        public BoxVerticesSet(BoundingBox bb)
        {
            VerticesSet = new Vector3[8];
            Update(bb);
        }
        public BoxVerticesSet(Single[] bounds)
        {
            VerticesSet = new Vector3[8];
            Update(bounds);
        }

        public void Update(BoundingBox bb) { Update(bb.Min.X, bb.Min.Y, bb.Min.Z, bb.Max.X, bb.Max.Y, bb.Max.Z); }
        /// <summary>
        /// The array must hold at least six values in the order xmin, ymin, zmin, xmax, ymax, zmax.
        /// </summary>
        public void Update(Single[] bounds) { Update(bounds[0], bounds[1], bounds[2], bounds[3], bounds[4], bounds[5]); }
        protected void Update(float xmin, float ymin, float zmin, float xmax, float ymax, float zmax)
        {
            // The same array is refilled rather than replaced, so a reference taken from
            // VerticesSet sees the updated corners.
            VerticesSet[0] = new Vector3(xmin, ymin, zmin);
            VerticesSet[1] = new Vector3(xmax, ymin, zmin);
            VerticesSet[2] = new Vector3(xmin, ymax, zmin);
            VerticesSet[3] = new Vector3(xmax, ymax, zmin);

            VerticesSet[4] = new Vector3(xmin, ymin, zmax);
            VerticesSet[5] = new Vector3(xmax, ymin, zmax);
            VerticesSet[6] = new Vector3(xmin, ymax, zmax);
            VerticesSet[7] = new Vector3(xmax, ymax, zmax);
        }
    }
}
