/*
 * Keeps CPU-side mesh arrays and six BufferObjects, uploads the arrays once in Init, and draws
 * them through the fixed-function pointer calls. Callers size the arrays with ResetCapacity, fill
 * them, call Init, then call the Apply method for each attribute they use and finally
 * DrawElements. After the arrays change, Init(true) is needed, since a plain Init returns early
 * once data has been uploaded.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;

namespace RenderingBaseLibrary
{
    public class VAOBuffer3
    {
        /// <summary>
        /// Constructing these creates no GL names; each buffer gets one on its first upload in
        /// Init.
        /// </summary>
        private readonly BufferObject _indexBuffer;
        private readonly BufferObject _vertexBuffer;
        private readonly BufferObject _colorBuffer;
        private readonly BufferObject _secondColorBuffer;
        private readonly BufferObject _normalBuffer;
        private readonly BufferObject _textureBuffer;

        private bool _isInitiated;

        public uint[] Indices { get; protected set; }
        public Vector3[] Vertices { get; protected set; }
        public Vector3[] Normals { get; protected set; }
        public uint[] Colors { get; protected set; }
        public uint[] SecondColors { get; protected set; }
        public Vector3[] TexCoords { get; protected set; }

        /// <summary>
        /// Init uploads these flat arrays, three floats per element, rather than the Vector3 arrays
        /// above, so callers must fill these for the data to reach the GPU.
        /// </summary>
        public float[] VerticesData { get; protected set; }
        public float[] NormalsData { get; protected set; }
        public float[] TexCoordsData { get; protected set; }
        public BufferObject IndexBuffer => _indexBuffer;
        public BufferObject VertexBuffer => _vertexBuffer;
        public BufferObject ColorBuffer => _colorBuffer;
        public BufferObject NormalBuffer => _normalBuffer;

        public VAOBuffer3(uint capacity)
        {
            ResetCapacity(capacity);

            _vertexBuffer = new BufferObject(BufferTarget.ArrayBuffer, BufferUsageHint.StaticDraw);
            _colorBuffer = new BufferObject(BufferTarget.ArrayBuffer, BufferUsageHint.StaticDraw);
            _secondColorBuffer = new BufferObject(BufferTarget.ArrayBuffer, BufferUsageHint.StaticDraw);
            _normalBuffer = new BufferObject(BufferTarget.ArrayBuffer, BufferUsageHint.StaticDraw);
            _textureBuffer = new BufferObject(BufferTarget.ArrayBuffer, BufferUsageHint.StaticDraw);
            _indexBuffer = new BufferObject(BufferTarget.ElementArrayBuffer, BufferUsageHint.StaticDraw);
        }

        public void ResetCapacity(uint capacity)
        {
            // Replaces every array and discards its contents; a capacity above int.MaxValue turns
            // negative in the cast, and the allocation then throws.
            Indices = new uint[(int) capacity];
            Vertices = new Vector3[(int) capacity];
            Colors = new uint[(int) capacity];
            SecondColors = new uint[(int) capacity];
            Normals = new Vector3[(int) capacity];
            TexCoords = new Vector3[(int) capacity];

            // Three floats per element: capacity 100 gives 300 floats, which Init uploads as 1200
            // bytes.
            VerticesData = new float[(int) capacity * 3];
            NormalsData = new float[(int) capacity * 3];
            TexCoordsData = new float[(int) capacity * 3];
        }

        public void ResetIndicesCapacity(uint capacity)
        {
            // Only Indices changes. DrawElements takes its count from Indices.Length, so the index
            // buffer has to be re-uploaded with Init(true) to match.
            Indices = new uint[(int) capacity];
        }

        public void ClearBuffers()
        {
            _indexBuffer.Delete();
            _vertexBuffer.Delete();
            _colorBuffer.Delete();
            _secondColorBuffer.Delete();
            _normalBuffer.Delete();
            _textureBuffer.Delete();

            // Clearing the flag lets the next Init upload again.
            _isInitiated = false;
        }
        public void Dispose()
        {
            ClearBuffers();
        }

        public void Init(bool force = false)
        {
            if (force)
            {
                ClearBuffers();
            }

            if (_isInitiated)
                return;

            // Empty arrays are skipped and their buffers stay uncreated, so the matching Apply
            // method or DrawElements returns without doing anything.
            if (Indices.Length != 0)
                _indexBuffer.SetBufferData(Indices.Length * sizeof(uint), Indices);

            if (VerticesData.Length != 0)
                _vertexBuffer.SetBufferData(VerticesData.Length * sizeof(float), VerticesData);

            if (NormalsData.Length != 0)
                _normalBuffer.SetBufferData(NormalsData.Length * sizeof(float), NormalsData);

            if (Colors.Length != 0)
                _colorBuffer.SetBufferData(Colors.Length * sizeof(uint), Colors);

            if (SecondColors.Length != 0)
                _secondColorBuffer.SetBufferData(SecondColors.Length * sizeof(uint), SecondColors);

            if (TexCoordsData.Length != 0)
                _textureBuffer.SetBufferData(TexCoordsData.Length * sizeof(float), TexCoordsData);

            _isInitiated = true;
        }

        public void ApplyColorPointer()
        {
            if (!_colorBuffer.IsCreated())
                return;

            _colorBuffer.Bind();
            // Each uint color is read as four unsigned bytes, with a 4-byte stride.
            GL.ColorPointer(4, ColorPointerType.UnsignedByte, 4, IntPtr.Zero);
        }

        public void ApplyVertexPointer()
        {
            if (!_vertexBuffer.IsCreated())
                return;
            _vertexBuffer.Bind();

            // 3 for Vertex3 (X, Y and Z), Float for data type, 3 floats for stride and 0 for offset
            GL.VertexPointer(3, VertexPointerType.Float, 3 * sizeof(float), IntPtr.Zero);
        }

        public void ApplyNormalPointer()
        {
            if (!_normalBuffer.IsCreated())
                return;
            _normalBuffer.Bind();

            // No component count is passed, because the fixed-function normal pointer always takes
            // three values.
            GL.NormalPointer(NormalPointerType.Float, 3 * sizeof(float), IntPtr.Zero);
        }

        public void ApplyTexCoordPointer()
        {
            if (!_textureBuffer.IsCreated())
                return;
            _textureBuffer.Bind();

            // 3 for Vertex3 (X, Y and Z), Float for data type, 3 floats for stride and 0 for offset
            GL.TexCoordPointer(3, TexCoordPointerType.Float, 3 * sizeof(float), IntPtr.Zero);
        }

        public void DrawElements(PrimitiveType renderMode = PrimitiveType.Triangles)
        {
            if (!_indexBuffer.IsCreated())
                return;

            // Draws based on the index buffer.
            _indexBuffer.Bind();
            // Draws Indices.Length indices as 32-bit values from the start of the bound element
            // buffer, using the attribute pointers last set by the Apply methods.
            GL.DrawElements(renderMode, Indices.Length, DrawElementsType.UnsignedInt, IntPtr.Zero);
        }
    }
}
