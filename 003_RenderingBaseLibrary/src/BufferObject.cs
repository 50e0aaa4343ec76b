/*
 * Wraps one OpenGL buffer object name together with its binding target and usage hint. The name is
 * created lazily by Create or SetBufferData, bound only while data is uploaded, and freed by
 * Delete. -1 marks the not-yet-created state. Every call needs a current OpenGL context on the
 * calling thread.
 */
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    public class BufferObject
    {
        /// <summary>
        /// Holds the GL buffer name, or -1 when none exists; only the constructor, Create and
        /// Delete write it.
        /// </summary>
        private int _id;
        public BufferTarget Target { get; set; }
        public BufferUsageHint Usage { get; set; }

        public BufferObject(BufferTarget target = BufferTarget.ArrayBuffer, BufferUsageHint usage = BufferUsageHint.StaticDraw)
        {
            _id = -1;
            Target = target;
            Usage = usage;
        }

        public bool IsCreated() => _id != -1;

        public void Create()
        {
            // Repeated calls do nothing, so SetBufferData can call Create on every upload without
            // allocating a second name.
            if (IsCreated())
                return;

            GL.GenBuffers(1, out _id);
        }

        public void Delete()
        {
            if (!IsCreated())
                return;
            UnBind(); // may not be necessary

            // glDeleteBuffers leaves bound state of deleted buffers undefined (http://www.opengl.org/wiki/OpenGL_Context#Current_state and http://www.gamedev.net/topic/637750-getting-started-with-opengl-and-vaos/)
            GL.DeleteBuffers(1, ref _id);
            // Resetting to -1 lets a later Create or SetBufferData allocate a fresh name, and
            // makes Bind do nothing until then.
            _id = -1;
        }

        public void Bind()
        {
            if (!IsCreated())
                return;
            GL.BindBuffer(Target, _id);
        }

        public void UnBind()
        {
            GL.BindBuffer(Target, 0);
        }

        /// <summary>
        /// dataSize is in bytes, not elements: six indices give 6 * sizeof(uint) = 24. The stored
        /// size is read back after the upload, and a mismatch throws ApplicationException with the
        /// buffer still bound.
        /// </summary>
        public void SetBufferData(int dataSize, uint[] data)
        {
            Create();
            // http://www.opengl.org/wiki/VBO
            Bind();
            GL.BufferData(Target, (System.IntPtr) dataSize, data, Usage);
            GL.GetBufferParameter(Target, BufferParameterName.BufferSize, out int test);
            if (dataSize != test)
                throw new System.ApplicationException("Buffer data not uploaded correctly");
            UnBind();
        }

        public void SetBufferData(int dataSize, float[] data)
        {
            Create();
            // http://www.opengl.org/wiki/VBO
            Bind();
            GL.BufferData(Target, (System.IntPtr) dataSize, data, Usage);
            GL.GetBufferParameter(Target, BufferParameterName.BufferSize, out int test);
            if (dataSize != test)
                throw new System.ApplicationException("Buffer data not uploaded correctly");
            UnBind();
        }
    }
}
