using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    public static class GPUproperties
    {
        public static int MaxTextureAllSize()
        {
            var controllerExtension = new OffscreenRenderer();
            // first retrive the current gpu properties and the maximum texture size supported
            var texture_size_limit = 0;
            // This reads the buffer-texture texel limit, not a per-dimension size.
            GL.GetInteger(GetPName.MaxTextureBufferSize, out texture_size_limit);
            controllerExtension.Dispose();

            return texture_size_limit;
        }

        public static int MaxTextureDimSize()
        {
            var controllerExtension = new OffscreenRenderer();
            // first retrive the current gpu properties and the maximum texture size supported
            var width_limit = 0;
            // Both queries read Max3DTextureSize, so the minimum equals that single value.
            GL.GetInteger(GetPName.Max3DTextureSize, out width_limit);

            var height_limit = 0;
            GL.GetInteger(GetPName.Max3DTextureSize, out height_limit);
            controllerExtension.Dispose();

            return System.Math.Min(width_limit, height_limit);
        }
    }
}
