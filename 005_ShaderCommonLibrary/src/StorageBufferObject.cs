/*
 * Wraps one GL shader storage buffer whose byte size is fixed at construction. Factories allocate
 * it either without data or from an array. Every upload or read binds it to the generic shader
 * storage target for the duration of the call and then unbinds it, leaving no buffer bound there.
 * Shaders reach the buffer through EnableBinding, which ties it to an indexed binding point. All
 * calls need the GL context to be current on the calling thread.
 */
using System;
using OpenTK.Graphics.OpenGL;
using System.Runtime.InteropServices;

namespace ShaderCommonLibrary
{
    public class StorageBufferObject
    {
        private readonly int _size_bytes;
        private int _id;

        protected StorageBufferObject(int size_bytes)
        {
            this._size_bytes = size_bytes;
            GL.GenBuffers(1, out this._id);
        }

        protected static StorageBufferObject CreateZero(int size, BufferUsageHint usage)
        {
            StorageBufferObject ssbo = new StorageBufferObject(size);

            // enable
            ssbo.Enable();

            // allocate mem. pass zero pointer
            GL.BufferData(BufferTarget.ShaderStorageBuffer, ssbo._size_bytes, IntPtr.Zero, usage);

            // disable
            ssbo.Disable();

            return ssbo;
        }

        protected static StorageBufferObject Create<T>(int size, T[] data, BufferUsageHint usage) where T : struct
        {
            StorageBufferObject ssbo = new StorageBufferObject(size);

            // enable
            ssbo.Enable();

            // allocate mem and upload data
            GL.BufferData(BufferTarget.ShaderStorageBuffer, (IntPtr)ssbo._size_bytes, data, usage);

            // disable
            ssbo.Disable();

            return ssbo;
        }

        public static StorageBufferObject CreateConstantFloat(float[] data)
        {
            // The byte size is the element count times four, e.g. 256 floats give 1024 bytes,
            // which Update then fills completely.
            StorageBufferObject buffer = StorageBufferObject.CreateZero(data.Length * sizeof(float), BufferUsageHint.StaticDraw);
            buffer.Update(data);
            return buffer;
        }

        public static StorageBufferObject CreateConstantInt(int[] data)
        {
            StorageBufferObject buffer = StorageBufferObject.CreateZero(data.Length * sizeof(float), BufferUsageHint.StaticDraw);
            buffer.Update(data);
            return buffer;
        }

        public static StorageBufferObject CreateFloat(int size)
        {
            // size counts elements, not bytes: CreateFloat(256) allocates 1024 bytes, with a hint
            // for data both written and read by GL.
            return CreateZero(size * sizeof(float), BufferUsageHint.DynamicCopy);
        }

        public static StorageBufferObject CreateInt(int size)
        {
            return CreateZero(size * sizeof(float), BufferUsageHint.DynamicCopy);
        }

        public void Dispose()
        {
            if (this._id > 0)
            {
                GL.DeleteBuffers(1, ref this._id);
            }
        }

        public void Enable()
        {
            GL.BindBuffer(BufferTarget.ShaderStorageBuffer, this._id);
        }

        public void Disable()
        {
            GL.BindBuffer(BufferTarget.ShaderStorageBuffer, 0);
        }

        /// <summary>
        /// A negative index is ignored, so -1 leaves every binding point untouched.
        /// </summary>
        public void EnableBinding(int index)
        {
            if (index < 0)
            {
                return;
            }
            GL.BindBufferBase(BufferRangeTarget.ShaderStorageBuffer, index, this._id);
        }

        public static void DisableBinding(int index)
        {
            if (index < 0)
            {
                return;
            }
            GL.BindBufferBase(BufferRangeTarget.ShaderStorageBuffer, index, 0);
        }

        public void Update<T>(T[] data) where T : struct
        {
            // Writes _size_bytes bytes from the start of data, so the array must hold at least
            // that many bytes.
            this.Update(data, this._size_bytes);
        }

        /// <summary>
        /// size is in bytes, and the write always starts at byte 0 of the buffer.
        /// </summary>
        public void Update<T>(T[] data, int size) where T : struct
        {
            this.Enable();
            GL.BufferSubData(BufferTarget.ShaderStorageBuffer, IntPtr.Zero, size, data);
            this.Disable();
        }

        public float[] ReadFloats()
        {
            // The element count is bytes divided by four, e.g. 1024 bytes read back as 256 floats.
            return this.ReadFloats(0, this._size_bytes / sizeof(float));
        }

        public void ReadFloats(float[] data)
        {
            this.ReadFloats(data, 0, this._size_bytes / sizeof(float));
        }

        public float[] ReadFloats(int offset, int size)
        {
            float[] data = new float[size];
            ReadFloats(data, offset, size);
            return data;
        }

        public void ReadFloats(float[] data, int offset, int size)
        {
            // Clamping keeps Marshal.Copy within data, e.g. a size of 100 into a 50-element array
            // copies 50.
            if (size > data.Length)
            {
                size = data.Length;
            }

            this.Enable();
            // MapBufferRange takes offset in bytes; the mapping must be released by UnmapBuffer
            // before GL uses the buffer again.
            IntPtr dataptr = GL.MapBufferRange(BufferTarget.ShaderStorageBuffer, (IntPtr)offset, (IntPtr)(size * sizeof(float)), BufferAccessMask.MapReadBit);
            Marshal.Copy(dataptr, data, 0, size);
            GL.UnmapBuffer(BufferTarget.ShaderStorageBuffer);
            this.Disable();
        }

        public int[] ReadInts()
        {
            return this.ReadInts(0, this._size_bytes / sizeof(float));
        }

        public int[] ReadInts(int offset, int size)
        {
            this.Enable();
            IntPtr dataptr = GL.MapBufferRange(BufferTarget.ShaderStorageBuffer, new IntPtr(offset), new IntPtr(size * sizeof(int)), BufferAccessMask.MapReadBit);

            // Unlike ReadFloats, size is not clamped here, because the array is allocated at
            // exactly the mapped element count.
            int[] data = new int[size];
            Marshal.Copy(dataptr, data, 0, data.Length);

            GL.UnmapBuffer(BufferTarget.ShaderStorageBuffer);
            this.Disable();

            return data;
        }
    }
}
