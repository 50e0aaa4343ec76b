/*
 * Wraps one OpenGL texture name of one, two or three dimensions. The LoadFromData overloads create
 * the name when needed, allocate fixed-size RGBA8 storage with a single level and set linear
 * filtering and clamped wrapping; the byte[] overload also uploads pixels, which UpdateFromData
 * can later overwrite. Texture1D, Texture2D and Texture3D fix the target and pass zero for unused
 * sizes.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    public class Texture
    {
        /// <summary>
        /// -1 marks that no GL texture name exists yet or that it was deleted.
        /// </summary>
        private int _id;
        /// <summary>
        /// Only the sizes that match Dimension are used: Width for 1D, Width and Height for 2D, all
        /// three for 3D.
        /// </summary>
        protected int Width, Height, Depth;
        public int ID { get { return _id; } }
        public TextureTarget Dimension { get; set; }

        public Texture(TextureTarget dimension, int width = 0, int height = 0, int depth = 0)
        {
            _id = -1;
            Width = width;
            Height = height;
            Depth = depth;
            Dimension = dimension;
        }

        /// <summary>
        /// Allocates storage without filling it, as OffscreenRenderer does for its color
        /// attachment.
        /// </summary>
        public void LoadFromData()
        {
            if (_id == -1)
                GL.GenTextures(1, out _id);

            if (_id == -1)
                return;

            // An unpack alignment of 1 lets rows of any byte length be read tightly packed; the
            // default of 4 is restored at the end.
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            Bind();

            // A Dimension other than the three handled here gets no storage, though the parameters
            // below are still set.
            if (Dimension == TextureTarget.Texture3D)
                GL.TexStorage3D(TextureTarget3d.Texture3D, 1, SizedInternalFormat.Rgba8, Width, Height, Depth);
            else if (Dimension == TextureTarget.Texture2D)
                GL.TexStorage2D(TextureTarget2d.Texture2D, 1, SizedInternalFormat.Rgba8, Width, Height);
            else if (Dimension == TextureTarget.Texture1D)
                GL.TexStorage1D(TextureTarget1d.Texture1D, 1, SizedInternalFormat.Rgba8, Width);

            // Linear minification without mipmaps matters here: the storage has a single level,
            // and a mipmap filter would leave the texture incomplete.
            GL.TexParameter(Dimension, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

            GL.TexParameter(Dimension, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);

            // Wrap T is set only for 2D and 3D targets and wrap R only for 3D, since lower
            // dimensions have no such coordinate.
            GL.TexParameter(Dimension, TextureParameterName.TextureWrapS, (int)TextureWrapMode.Clamp);

            if (Dimension == TextureTarget.Texture3D)
            {
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapT, (int)TextureWrapMode.Clamp);
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapR, (int)TextureWrapMode.Clamp);
            }
            else if (Dimension == TextureTarget.Texture2D)
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapT, (int)TextureWrapMode.Clamp);

            UnBind();
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
        }

        /// <summary>
        /// data is read for its length, so null throws for the three handled targets and an empty
        /// array allocates storage without uploading. A non-empty array needs four bytes per texel:
        /// a 2 x 2 2D texture takes 16.
        /// </summary>
        public void LoadFromData(byte[] data)
        {
            if (_id == -1)
                GL.GenTextures(1, out _id);

            if (_id == -1)
                return;

            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            Bind();

            if (Dimension == TextureTarget.Texture3D)
            {
                GL.TexStorage3D(TextureTarget3d.Texture3D, 1, SizedInternalFormat.Rgba8, Width, Height, Depth);
                if (data.Length > 0)
                    GL.TexSubImage3D(TextureTarget.Texture3D, 0, 0, 0, 0, Width, Height, Depth, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }
            else if (Dimension == TextureTarget.Texture2D)
            {
                GL.TexStorage2D(TextureTarget2d.Texture2D, 1, SizedInternalFormat.Rgba8, Width, Height);
                if (data.Length > 0)
                    GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, Width, Height, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }
            else if (Dimension == TextureTarget.Texture1D)
            {
                GL.TexStorage1D(TextureTarget1d.Texture1D, 1, SizedInternalFormat.Rgba8, Width);
                if (data.Length > 0)
                    GL.TexSubImage1D(TextureTarget.Texture1D, 0, 0, Width, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }

            GL.TexParameter(Dimension, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

            GL.TexParameter(Dimension, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);

            GL.TexParameter(Dimension, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);

            if (Dimension == TextureTarget.Texture3D)
            {
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapR, (int)TextureWrapMode.ClampToEdge);
            }
            else if (Dimension == TextureTarget.Texture2D)
                GL.TexParameter(Dimension, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);

            UnBind();
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
        }

        /// <summary>
        /// Overwrites the whole texture in place with the size and format of LoadFromData(byte[]),
        /// whose storage must exist first. The unpack alignment is left as is: an RGBA8 row is a
        /// multiple of 4 bytes, so the default alignment of 4 already fits.
        /// </summary>
        public void UpdateFromData(byte[] data)
        {
            Bind();
            if (Dimension == TextureTarget.Texture3D)
            {
                if (data.Length > 0)
                    GL.TexSubImage3D(TextureTarget.Texture3D, 0, 0, 0, 0, Width, Height, Depth, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }
            else if (Dimension == TextureTarget.Texture2D)
            {
                if (data.Length > 0)
                    GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, Width, Height, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }
            else if (Dimension == TextureTarget.Texture1D)
            {
                if (data.Length > 0)
                    GL.TexSubImage1D(TextureTarget.Texture1D, 0, 0, Width, PixelFormat.Rgba, PixelType.UnsignedByte, data);
            }
            UnBind();
        }

        public void Bind()
        {
            // With no texture name yet, nothing is bound.
            if (_id == -1)
                return;
            GL.BindTexture(Dimension, _id);
        }

        public void UnBind()
        {
            GL.BindTexture(Dimension, 0);
        }

        public void Dispose()
        {
            if (_id != -1)
            {
                // Resetting the id to -1 makes a second Dispose skip the delete.
                GL.DeleteTextures(1, ref _id);
                _id = -1;
            }
            UnBind();
        }
    }

    public class Texture1D : Texture { public Texture1D(int width) : base(TextureTarget.Texture1D, width, 0, 0) { } }
    public class Texture2D : Texture { public Texture2D(int width, int height) : base(TextureTarget.Texture2D, width, height, 0) { } }
    public class Texture3D : Texture { public Texture3D(int width, int height, int depth) : base(TextureTarget.Texture3D, width, height, depth) { } }
}
