/*
 * Extracts an isosurface from a CubesImage with marching cubes and draws it with fixed-function
 * OpenGL. ComputeTriangles walks every cell between the six bound planes. Process classifies each
 * cell's eight corners against the threshold and emits triangles with a face normal.
 * UpdateTriangles flattens these into three GL buffers holding sequential indices, positions and
 * normals. Render rebuilds the buffers while _isDirty is set and then draws them; both Render and
 * Dispose need a current GL context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using RenderingBaseLibrary;

namespace RenderingDataBaseLibrary
{
    public class MarchingCubes
    {
        protected int _facetsCount;
        /// <summary>
        /// Number of indices passed to DrawElements, three per triangle.
        /// </summary>
        protected int _verticesCount;

        protected DataGeometry _dataGeometry;
        protected CubesImage _image;
        protected float _threshold;
        /// <summary>
        /// Set by the constructor and by the Threshold setter; RenderMarchingCubes checks it before
        /// drawing.
        /// </summary>
        protected bool _isDirty;

        public Color CubesColor;

        /// <summary>
        /// A fraction of the full 16-bit range, which ComputeTriangles scales by 0xFFFF.
        /// </summary>
        public float Threshold { set { _threshold = value; _isDirty = true; } }

        /// <summary>
        /// Six axis planes that limit which cells are processed; ComputeTriangles reads each
        /// plane's PositionInsideObject.
        /// </summary>
        public PlaneDescription BoundXStart { get; set; }
        public PlaneDescription BoundXEnd { get; set; }
        public PlaneDescription BoundYStart { get; set; }
        public PlaneDescription BoundYEnd { get; set; }
        public PlaneDescription BoundZStart { get; set; }
        public PlaneDescription BoundZEnd { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// -1 marks a buffer that does not exist; CleanGLBuffers and RenderMarchingCubes both rely
        /// on this.
        /// </summary>
        protected int _vertIdVbo = -1;
        protected int _vertexVbo = -1;
        protected int _normalVbo = -1;

        public MarchingCubes(DataGeometry dataGeometry, CubesImage cubesData)
        {
            _threshold = 0;
            _isDirty = true;
            Visible = true;
            _dataGeometry = dataGeometry;
            _image = cubesData;
            // The bounds start at the full extent of the grid.
            ResetBounds();
        }

        private void ResetBounds()
        {
            BoundXStart = new PlaneDescription(_dataGeometry.OriginX);
            BoundXEnd = new PlaneDescription(_dataGeometry.OriginX);
            BoundYStart = new PlaneDescription(_dataGeometry.OriginY);
            BoundYEnd = new PlaneDescription(_dataGeometry.OriginY);
            BoundZStart = new PlaneDescription(_dataGeometry.OriginZ);
            BoundZEnd = new PlaneDescription(_dataGeometry.OriginZ);
            // Each start/end pair is set to the two faces of the grid's box on its axis: origin,
            // and origin plus size.
            BoundXStart.PositionInWorld = _dataGeometry.OriginX;
            BoundXEnd.PositionInWorld = _dataGeometry.OriginX + _dataGeometry.SizeX;
            BoundYStart.PositionInWorld = _dataGeometry.OriginY;
            BoundYEnd.PositionInWorld = _dataGeometry.OriginY + _dataGeometry.SizeY;
            BoundZStart.PositionInWorld = _dataGeometry.OriginZ;
            BoundZEnd.PositionInWorld = _dataGeometry.OriginZ + _dataGeometry.SizeZ;
        }

        public void Render()
        {
            // A hidden object skips both the rebuild and the draw.
            if (!Visible) return;
            RenderMarchingCubes();
        }

        public void Dispose()
        {
            CleanGLBuffers();
        }

        private void CleanGLBuffers()
        {
            // Each buffer is deleted only if it exists, and the ids go back to -1, so a repeated
            // call does nothing more.
            if (_vertIdVbo >= 0) GL.DeleteBuffers(1, ref _vertIdVbo);
            if (_vertexVbo >= 0) GL.DeleteBuffers(1, ref _vertexVbo);
            if (_normalVbo >= 0) GL.DeleteBuffers(1, ref _normalVbo);
            _vertIdVbo = -1;
            _vertexVbo = -1;
            _normalVbo = -1;
        }
        private void RenderMarchingCubes()
        {
            if (_isDirty) UpdateTriangles();
            // Nothing is drawn until all three buffers exist.
            if (_vertIdVbo == -1 || _vertexVbo == -1 || _normalVbo == -1) return;

            GL.Enable(EnableCap.Lighting);
            // Two-sided lighting and disabled culling mean both faces of each triangle are lit and
            // drawn.
            GL.LightModel(LightModelParameter.LightModelTwoSide, 1.0f);
            GL.Disable(EnableCap.CullFace);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            // With color material on, the GL.Color3 call below sets the ambient and diffuse
            // material from CubesColor.
            GL.Enable(EnableCap.ColorMaterial);
            GL.ColorMaterial(MaterialFace.FrontAndBack, ColorMaterialParameter.AmbientAndDiffuse);
            GL.Enable(EnableCap.DepthTest);
            GL.Color3(CubesColor);
            GL.EnableClientState(ArrayCap.NormalArray);
            GL.BindBuffer(BufferTarget.ArrayBuffer, _normalVbo);
            // A stride of 12 bytes is three floats, one normal or position per vertex, matching
            // the layout built in UpdateTriangles.
            GL.NormalPointer(NormalPointerType.Float, 12, IntPtr.Zero);
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.BindBuffer(BufferTarget.ArrayBuffer, _vertexVbo);
            GL.VertexPointer(3, VertexPointerType.Float, 12, IntPtr.Zero);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, _vertIdVbo);
            // Indices are 32-bit unsigned. The index buffer is bound to ElementArrayBuffer here,
            // although CreateBuffer filled it through ArrayBuffer.
            GL.DrawElements(PrimitiveType.Triangles, _verticesCount, DrawElementsType.UnsignedInt, IntPtr.Zero);
            // Unbinding keeps later client-side array draws from reading these buffers.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            GL.DisableClientState(ArrayCap.VertexArray);
            GL.DisableClientState(ArrayCap.NormalArray);
        }

        private void UpdateTriangles()
        {
            // Old buffers are freed before new ones are made, so their ids are not lost.
            CleanGLBuffers();

            List<Vector3[]> trs = ComputeTriangles();

            int facetCount = trs.Count;
            _verticesCount = facetCount*3;

            uint[] faces = new uint[_verticesCount];
            float[] vertData = new float[_verticesCount*3];
            float[] normData = new float[_verticesCount*3];

            for (int i = 0; i < facetCount; i++)
            {
                Vector3[] t = trs[i];
                for (int j = 0; j < 3; j++)
                {
                    int k = 3*i + j;
                    // Each vertex gets its own index; no vertex is shared between triangles.
                    faces[k] = (uint)k;
                    for (int c = 0; c < 3; c++)
                    {
                        vertData[k*3 + c] = (float) t[j][c];
                        // Element 3 is the face normal, repeated for all three vertices, which
                        // gives flat shading.
                        normData[k*3 + c] = (float) t[3][c];
                    }
                }
            }

            // An element size of 4 bytes fits both uint and float.
            _vertIdVbo = CreateBuffer(faces, 4);
            _vertexVbo = CreateBuffer(vertData, 4);
            _normalVbo = CreateBuffer(normData, 4);
        }

        /// <summary>
        /// Uploads data into a new buffer through the ArrayBuffer target, then compares the size GL
        /// reports with the bytes sent and throws if they differ. The binding stays in place after
        /// return.
        /// </summary>
        private int CreateBuffer<T>(T[] data, int elementSize) where T : struct
        {
            int id;
            GL.GenBuffers(1, out id);
            GL.BindBuffer(BufferTarget.ArrayBuffer, id);
            GL.BufferData(BufferTarget.ArrayBuffer, new IntPtr(data.Length*elementSize), data, BufferUsageHint.StaticDraw);
            int size;
            GL.GetBufferParameter(BufferTarget.ArrayBuffer, BufferParameterName.BufferSize, out size);
            if (data.Length*elementSize != size) throw new Exception("data not uploaded correctly");
            return id;
        }

        private List<Vector3[]> ComputeTriangles()
        {
            // A threshold of exactly 0 or 1 gives no triangles. Example: 0.5 gives an isolevel of
            // 32767.5.
            if (_threshold == 0 || _threshold == 1) return new List<Vector3[]>();
            float isolevel = _threshold * 0xffff;

            List<Vector3[]> result = new List<Vector3[]>();

            // Converts each bound plane to a grid index by dividing by the spacing and rounding;
            // with spacing 0.5, a position of 3.2 becomes 6.
            int boundXStart = (int)Math.Round(BoundXStart.PositionInsideObject/_dataGeometry.SpacingX);
            int boundXEnd = (int)Math.Round(BoundXEnd.PositionInsideObject/_dataGeometry.SpacingX);
            int boundYStart = (int)Math.Round(BoundYStart.PositionInsideObject/_dataGeometry.SpacingY);
            int boundYEnd = (int)Math.Round(BoundYEnd.PositionInsideObject/_dataGeometry.SpacingY);
            int boundZStart = (int)Math.Round(BoundZStart.PositionInsideObject/_dataGeometry.SpacingZ);
            int boundZEnd = (int)Math.Round(BoundZEnd.PositionInsideObject/_dataGeometry.SpacingZ);

            // End indices are exclusive because each cell also reads index + 1. The loops run z,
            // then y, then x, which sets the order of triangles in the buffers.
            for (int i = boundZStart; i < boundZEnd; i++)
            {
                for (int j = boundYStart; j < boundYEnd; j++)
                {
                    for (int k = boundXStart; k < boundXEnd; k++)
                    {
                        result.AddRange(Process(isolevel, k, j, i));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the triangles for the cell whose lower corner is (x, y, z), reading samples from
        /// x to x+1, y to y+1 and z to z+1.
        /// </summary>
        private List<Vector3[]> Process(float isolevel, int x, int y, int z)
        {
            List<Vector3[]> resultTriangles = new List<Vector3[]>();

            // grid data v1-v8
            ushort tfl = _image.GetValue(x  , y+1, z  );
            ushort tfr = _image.GetValue(x+1, y+1, z  );
            ushort tbr = _image.GetValue(x+1, y  , z  );
            ushort tbl = _image.GetValue(x  , y  , z  );
            ushort bfl = _image.GetValue(x  , y+1, z+1);
            ushort bfr = _image.GetValue(x+1, y+1, z+1);
            ushort bbr = _image.GetValue(x+1, y  , z+1);
            ushort bbl = _image.GetValue(x  , y  , z+1);
            byte cubeIndex = 0;

            // determine cube type
            if (tfl > isolevel) cubeIndex |= 1;   //v1
            // Each corner above the isolevel sets one bit, giving 256 cell cases; a corner exactly
            // at the isolevel counts as below.
            if (tfr > isolevel) cubeIndex |= 2;   //v2
            if (tbr > isolevel) cubeIndex |= 4;   //v3
            if (tbl > isolevel) cubeIndex |= 8;   //v4
            if (bfl > isolevel) cubeIndex |= 16;  //v5
            if (bfr > isolevel) cubeIndex |= 32;  //v6
            if (bbr > isolevel) cubeIndex |= 64;  //v7
            if (bbl > isolevel) cubeIndex |= 128; //v8
            
            // Read as a 12-bit mask of cut edges; zero means the whole cell lies on one side of
            // the surface.
            int cutEdges = MarchingCubesTables.Edges[cubeIndex];
            if (cutEdges == 0) return resultTriangles;

            // calculate grid coordinates v1-v8
            float p1x = _dataGeometry.xPosition(x);
            // p1 holds the lower grid positions and p2 the upper ones.
            float p1y = _dataGeometry.yPosition(y);
            float p1z = _dataGeometry.zPosition(z);
            float p2x = _dataGeometry.xPosition(x+1);
            float p2y = _dataGeometry.yPosition(y+1);
            float p2z = _dataGeometry.zPosition(z+1);

            Vector3 v1 = new Vector3(p1x, p2y, p1z); // -x +y -z 
            Vector3 v2 = new Vector3(p2x, p2y, p1z); // +x +y -z
            Vector3 v3 = new Vector3(p2x, p1y, p1z); // +x -y -z
            Vector3 v4 = new Vector3(p1x, p1y, p1z); // -x -y -z
            Vector3 v5 = new Vector3(p1x, p2y, p2z); // -x +y +z
            Vector3 v6 = new Vector3(p2x, p2y, p2z); // +x +y +z
            Vector3 v7 = new Vector3(p2x, p1y, p2z); // +x -y +z
            Vector3 v8 = new Vector3(p1x, p1y, p2z); // -x -y +z

            // Find the point of intersection of the surface with each edge
            Vector3[] tcps = new Vector3[12];

            //// calc CUBE_EDGEs
            if ((cutEdges & 1) > 0) tcps[0] = VertexInterp(isolevel, v1, v2, tfl, tfr);
            // Edges 0–3 ring the z face, 4–7 ring the z+1 face, and 8–11 join the two faces. Each
            // edge gets a point only when its bit is set; the others stay at zero.
            if ((cutEdges & 2) > 0) tcps[1] = VertexInterp(isolevel, v2, v3, tfr, tbr);
            if ((cutEdges & 4) > 0) tcps[2] = VertexInterp(isolevel, v3, v4, tbr, tbl);
            if ((cutEdges & 8) > 0) tcps[3] = VertexInterp(isolevel, v4, v1, tbl, tfl);
            if ((cutEdges & 16) > 0) tcps[4] = VertexInterp(isolevel, v5, v6, bfl, bfr);
            if ((cutEdges & 32) > 0) tcps[5] = VertexInterp(isolevel, v6, v7, bfr, bbr);
            if ((cutEdges & 64) > 0) tcps[6] = VertexInterp(isolevel, v7, v8, bbr, bbl);
            if ((cutEdges & 128) > 0) tcps[7] = VertexInterp(isolevel, v8, v5, bbl, bfl);
            if ((cutEdges & 256) > 0) tcps[8] = VertexInterp(isolevel, v1, v5, tfl, bfl);
            if ((cutEdges & 512) > 0) tcps[9] = VertexInterp(isolevel, v2, v6, tfr, bfr);
            if ((cutEdges & 1024) > 0) tcps[10] = VertexInterp(isolevel, v3, v7, tbr, bbr);
            if ((cutEdges & 2048) > 0) tcps[11] = VertexInterp(isolevel, v4, v8, tbl, bbl);

            // ripe triangles
            for (int i = 0; MarchingCubesTables.Faces[cubeIndex, i] != -1; i += 3)
            {
                // Each row of Faces lists edge indices three at a time and is ended by -1, which
                // stops the loop.
                Vector3 vfacet0 = tcps[MarchingCubesTables.Faces[cubeIndex, i]];
                Vector3 vfacet1 = tcps[MarchingCubesTables.Faces[cubeIndex, i + 1]];
                Vector3 vfacet2 = tcps[MarchingCubesTables.Faces[cubeIndex, i + 2]];

                Vector3 vec1 = vfacet1 - vfacet0;
                Vector3 vec2 = vfacet2 - vfacet0;
                Vector3 normal = Vector3.Cross(vec1, vec2);
                // A degenerate triangle with zero area has no usable normal and is dropped.
                if (normal.Length != 0)
                {
                    normal.Normalize();
                    resultTriangles.Add(new Vector3[] {vfacet0, vfacet1, vfacet2, normal});
                }
            }
            return resultTriangles;
        }

        /// <summary>
        /// Interpolates linearly along an edge. Example: an isolevel of 32767.5 between samples 0
        /// and 65535 gives a fraction of 0.5, the midpoint. A fraction outside 0 to 1, or a
        /// non-finite one when both samples are equal, returns the zero vector.
        /// </summary>
        private Vector3 VertexInterp(float isolevel, Vector3 p1, Vector3 p2, ushort v1, ushort v2)
        {
            float x = (isolevel - v1)/(v2 - v1);
            if (0 <= x && x <= 1) return p1 + x*(p2 - p1);
            return new Vector3();
        }
    }
}
