/*
 * Uploads a list of Triangle objects into a VAOBuffer3 and draws them lit and alpha-blended, with
 * separate front and back diffuse colours. SetTriangles stores the list, rebuilds the buffer
 * through InitVAO and makes the shape visible; RemoveTriangles and Dispose clear the buffers.
 * Setting Color fills _frontDiffuse and derives a contrasting _backDiffuse, and Opacity feeds back
 * into Color. Center and the camera define a view ray along which the gate points are placed.
 */
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenderingBaseLibrary.Objects
{
    public class TriangleSetShape
    {
        /// <summary>
        /// The array references are readonly, but the Color setter rewrites their contents before
        /// they are passed to GL.Material.
        /// </summary>
        protected readonly float[] _frontDiffuse = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
        protected readonly float[] _backDiffuse = new float[] { 0.0f, 0.0f, 0.0f, 1.0f };

        protected Color _color;
        protected float _opacity;
        protected IList<Triangle> _triangles;
        protected VAOBuffer3 _vao;
        protected bool _visible = true;

        protected CameraBase _camera;
        public Vector3 Center;

        public Color Color
        {
            set
            {
                _color = value;
                _frontDiffuse[0] = value.R / 255.0f;
                _frontDiffuse[1] = value.G / 255.0f;
                _frontDiffuse[2] = value.B / 255.0f;
                _frontDiffuse[3] = value.A / 255.0f;

                byte r = (byte)Math.Round((255 * _frontDiffuse[0]));
                byte g = (byte)Math.Round((255 * _frontDiffuse[1]));
                byte b = (byte)Math.Round((255 * _frontDiffuse[2]));

                byte backR;
                byte backG;
                byte backB;

                // Equal channels have no useful complement, so dark greys below 127 get a white
                // back and others get black; for example (100,100,100) gets a white back.
                if (r == g && r == b)
                {
                    byte temp = r < 127 ? (byte)255 : (byte)0;
                    backB = temp;
                    backG = temp;
                    backR = temp;
                }
                else
                {
                    // Despite the variable names, _backDiffuse ends up as (255−R, 255−G, 255−B),
                    // so (200,100,50) becomes (55,155,205).
                    backB = (byte)(255 - r);
                    backG = (byte)(255 - g);
                    backR = (byte)(255 - b);
                }
                _backDiffuse[0] = backB / 255.0f;
                _backDiffuse[1] = backG / 255.0f;
                _backDiffuse[2] = backR / 255.0f;
                _backDiffuse[3] = _frontDiffuse[3];
            }
        }

        public float Opacity
        {
            get { return _opacity; }
            set
            {
                _opacity = value;
                // Keeps the RGB of the last colour and replaces its alpha; the cast truncates, so
                // 0.5 gives 127.
                Color = Color.FromArgb((byte)(_opacity * 255), _color);
            }
        }

        public bool DrawPolygonLines { get; set; }

        protected Vector3 CameraRay
        {
            get
            {
                // Unit vector pointing from the camera to Center, using the camera passed to the
                // constructor.
                return (Center - _camera.Position).Normalized();
            }
        }

        public bool IsGate { get; set; }
        public float FromCenterToGateStart { get; set; }
        /// <summary>
        /// Point FromCenterToGateStart along the camera ray from Center; negative values lie toward
        /// the camera, so the default -100 is 100 units on the camera side.
        /// </summary>
        protected Vector3 CameraGateStartPoint { get { return Center + CameraRay * FromCenterToGateStart; } }
        public float FromCenterToGateEnd { get; set; }
        protected Vector3 CameraGateEndPoint { get { return Center + CameraRay * FromCenterToGateEnd; } }

        public TriangleSetShape(CameraBase camera)
        {
            _camera = camera;
            DrawPolygonLines = false;
            // Color must be set before Opacity, because the Opacity setter reuses the RGB held in
            // _color.
            Color = Color.Thistle;
            Opacity = 1;
            IsGate = false;

            FromCenterToGateStart = -100;
            FromCenterToGateEnd = 100;

            _visible = false;
        }

        public TriangleSetShape(CameraBase camera, IList<Triangle> facets) : this(camera)
        {
            SetTriangles(facets);
        }

        public void SetTriangles(IList<Triangle> facets)
        {
            // The list is kept by reference, so later edits to it are not uploaded until InitVAO
            // runs again.
            _triangles = facets;
            InitVAO();
            _visible = true;
        }

        public void RemoveTriangles()
        {
            _triangles = null;
            if (_vao != null)
                _vao.ClearBuffers();
            _visible = false;
        }

        public BoundingBox UpdateBoundingBox(BoundingBox bb)
        {
            // Starts from the incoming box and only widens it, so the result contains bb. Only the
            // first three vertices of each triangle are read.
            float[] minPoint = new float[3] { bb.Min.X, bb.Min.Y, bb.Min.Z };
            float[] maxPoint = new float[3] { bb.Max.X, bb.Max.Y, bb.Max.Z };

            foreach (Triangle triangle in _triangles)
            {
                for (int v = 0; v < 3; ++v)
                {
                    for (int a = 0; a < 3; ++a)
                    {
                        if (minPoint[a] > triangle.Vertices[v][a])
                            minPoint[a] = triangle.Vertices[v][a];
                        if (maxPoint[a] < triangle.Vertices[v][a])
                            maxPoint[a] = triangle.Vertices[v][a];
                    }
                }
            }

            return new BoundingBox(new Vector3(minPoint[0], minPoint[1], minPoint[2]), new Vector3(maxPoint[0], maxPoint[1], maxPoint[2]));
        }

        public virtual void Render()
        {
            if (!_visible)
                return;

            RenderTriangles();
        }

        public virtual void Dispose()
        {
            if (_vao != null)
                _vao.ClearBuffers();
        }

        protected void InitVAO()
        {
            uint count = (uint)_triangles.Count;
            // Old buffers are cleared before the new buffer replaces them.
            if (_vao != null)
                _vao.ClearBuffers();
            _vao = new VAOBuffer3(count * 3);
            // Vertices are not shared. Triangle i owns slots 3i to 3i+2, each index equals its
            // slot, and each vertex carries the face normal, which gives flat shading. Colors
            // holds the triangle number.
            for (int i = 0; i < count; ++i)
            {
                Triangle t = _triangles[i];
                for (int j = 0; j < 3; ++j)
                {
                    _vao.Vertices[3 * i + j] = t.Vertices[j];
                    _vao.Indices[3 * i + j] = (uint)(3 * i + j);
                    _vao.Colors[3 * i + j] = (uint)i;
                    _vao.Normals[3 * i + j] = t.Normal;
                    for (int a = 0; a < 3; ++a)
                    {
                        // Flattened xyz data; vertex 1 of triangle 2 is slot 7 and fills floats 21
                        // to 23.
                        _vao.VerticesData[(3 * i + j) * 3 + a] = (float)t.Vertices[j][a];
                        _vao.NormalsData[(3 * i + j) * 3 + a] = (float)t.Normal[a];
                    }
                }
            }
            _vao.Init(false);
        }

        protected void RenderTriangles()
        {
            // Nothing is drawn until both the vertex buffer and the index buffer exist.
            if (!_vao.VertexBuffer.IsCreated() || !_vao.IndexBuffer.IsCreated())
                return;

            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            // Culling is off so that back faces draw with _backDiffuse; it is switched on again at
            // the end whatever its earlier state.
            GL.Disable(EnableCap.CullFace);

            if (DrawPolygonLines)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            else
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            GL.ColorMaterial(MaterialFace.FrontAndBack, ColorMaterialParameter.Ambient);

            if (DrawPolygonLines)
            {
                GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Diffuse, _frontDiffuse);
            }
            else
            {
                GL.Material(MaterialFace.Front, MaterialParameter.Diffuse, _frontDiffuse);
                GL.Material(MaterialFace.Back, MaterialParameter.Diffuse, _backDiffuse);
            }

            // Normals are bound only when their buffer exists, but the normal array is disabled
            // afterwards either way.
            if (_vao.NormalBuffer.IsCreated())
            {
                GL.EnableClientState(ArrayCap.NormalArray);
                _vao.ApplyNormalPointer();
            }

            GL.EnableClientState(ArrayCap.VertexArray);
            _vao.ApplyVertexPointer();

            _vao.DrawElements(PrimitiveType.Triangles);

            GL.DisableClientState(ArrayCap.VertexArray);
            GL.DisableClientState(ArrayCap.NormalArray);

            GL.Disable(EnableCap.Blend);
            GL.Enable(EnableCap.CullFace);
        }
    }
}
