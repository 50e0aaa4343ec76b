/*
 * Renders into an OpenGL framebuffer object with no visible window and copies the result into a
 * Bitmap. A constructor creates a hidden native window and a context with 32-bit color, 24-bit
 * depth, no stencil and 8 samples, makes it current and loads the GL entry points. The
 * framebuffer, with a color texture and a depth renderbuffer of the current size, is built on the
 * first Render or by SetBitmapSize when the size changes; Render binds it, runs the caller's
 * drawing and reads the pixels back. Dispose releases the GL objects before the context.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;

namespace RenderingBaseLibrary
{
    public class OffscreenRenderer
    {
        //window info
        private readonly IWindowInfo _wi;
        private readonly IGraphicsContext _context;

        //texture
        private Texture2D _texture2D = null;

        //frame buffer
        private int _fboId = -1;

        //render buffer
        private int _renderBufferId = -1;
        /// <summary>
        /// The 512 defaults are replaced with 400 by both constructors.
        /// </summary>
        protected int _width = 512;
        protected int _height = 512;

        public OffscreenRenderer()
        {
            _wi = new NativeWindow().WindowInfo;
            _context = new GraphicsContext(new GraphicsMode(32, 24, 0, 8), _wi);
            // Every later GL call, including the FBO and texture setup and LoadAll itself, needs
            // this context to be current on the calling thread.
            _context.MakeCurrent(_wi);
            _context.LoadAll();
            // Starting at 400 means a first 400 x 400 request through SetBitmapSize builds
            // nothing, and the framebuffer is then built by Render.
            _width = 400;
            _height = 400;
        }

        public OffscreenRenderer(IntPtr handle)
        {
            _wi = new NativeWindow().WindowInfo;
            _context = new GraphicsContext(new GraphicsMode(32, 24, 0, 8), _wi);
            _context.MakeCurrent(_wi);
            _context.LoadAll();
            _width = 400;
            _height = 400;
        }

        /// <summary>
        /// Makes this renderer's context current, for GL work done outside Render.
        /// </summary>
        public void MakeCurrent()
        {
            _context.MakeCurrent(_wi);
        }

        public Bitmap Render(Action method, bool flipBitmapY = true)
        {
            // Each scene window owns a context, so the one of this renderer is made current first.
            _context.MakeCurrent(_wi);
            var map = new Bitmap(_width, _height);
            // Format32bppArgb stores each pixel as the bytes B, G, R, A in memory, which is why
            // ReadPixels below asks for Bgra.
            var data = map.LockBits(new Rectangle(new Point(), map.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Built lazily here when no SetBitmapSize call has done it yet.
            if (_fboId == -1)
                InitFBO();

            GL.Ext.BindFramebuffer(FramebufferTarget.FramebufferExt, _fboId);
            // The caller's drawing lands in the framebuffer's texture and depth renderbuffer, not
            // on screen.
            method();
            _context.SwapBuffers();

            // Reads from the framebuffer still bound above into the locked bitmap memory; GL
            // returns rows from the bottom up.
            GL.ReadPixels(0, 0, _width, _height, OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            map.UnlockBits(data);
            if (flipBitmapY)
            {
                // Rotating 180 degrees and then mirroring in x amounts to a vertical flip, which
                // turns GL's bottom-up rows into the top-down order of a Bitmap.
                map.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            return map;
        }
        public float[] GetDepthValues()
        {
            // Reads the depth of whatever framebuffer is bound, one float per pixel; after Render
            // that is still this renderer's framebuffer, so it returns the last frame's depths,
            // rows from the bottom up.
            var fValues = new float[_width * _height];
            GL.ReadPixels(0, 0, _width, _height, OpenTK.Graphics.OpenGL.PixelFormat.DepthComponent, PixelType.Float, fValues);
            return fValues;
        }
        public void Clear()
        {
            DisposeFBO();
            GC.Collect();
        }
        public void Dispose()
        {
            Clear();
            // The framebuffer is deleted through Clear before the context goes, since GL objects
            // can only be deleted while their context exists.
            _context.Dispose();
            _wi.Dispose();
        }
        public void SetBitmapSize(int width, int height)
        {
            // Sizes below 1 are raised to 1 and an unchanged size does nothing; the texture and
            // renderbuffer are allocated at a fixed size, so a new size needs a full rebuild, with
            // the context made current first.
            if (height < 1) height = 1;
            if (width < 1) width = 1;

            if (_width != width || _height != height)
            {
                _width = width;
                _height = height;
                _context.MakeCurrent(_wi);
                DisposeFBO();
                InitFBO();
            }
        }
        #region FBO
        protected void InitFBO()
        {
            if (_fboId != -1)
                DisposeFBO();

            GL.Ext.GenFramebuffers(1, out _fboId);
            GL.Ext.BindFramebuffer(FramebufferTarget.FramebufferExt, _fboId);

            //draw buffer - this is needed if the FBO needs a color buffer
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);

            // DisposeFBO sets the texture to null and the renderbuffer id to -1, so after a
            // rebuild both are created again at the current size.
            if (_texture2D == null)
            {
                _texture2D = new Texture2D(_width, _height);
                _texture2D.LoadFromData();
            }

            GL.Ext.FramebufferTexture2D(
                FramebufferTarget.FramebufferExt,
                FramebufferAttachment.ColorAttachment0Ext,
                _texture2D.Dimension,
                _texture2D.ID, 0);

            if (_renderBufferId == -1)
            {
                GL.Ext.GenRenderbuffers(1, out _renderBufferId);
                GL.Ext.BindRenderbuffer(RenderbufferTarget.RenderbufferExt, _renderBufferId);
                GL.Ext.RenderbufferStorage(
                    RenderbufferTarget.RenderbufferExt,
                    RenderbufferStorage.DepthComponent24, _width, _height);

                //unbind renderbuffer
                GL.Ext.BindRenderbuffer(RenderbufferTarget.RenderbufferExt, 0);
            }

            //attach renderbuffer
            GL.Ext.FramebufferRenderbuffer(
                FramebufferTarget.FramebufferExt,
                FramebufferAttachment.DepthAttachment,
                RenderbufferTarget.RenderbufferExt,
                _renderBufferId);
        }
        protected void DisposeFBO()
        {
            if (_texture2D != null)
            {
                _texture2D.Dispose();
                _texture2D = null;
            }

            if (_renderBufferId != -1)
            {
                GL.Ext.BindRenderbuffer(RenderbufferTarget.RenderbufferExt, 0);
                GL.Ext.DeleteRenderbuffers(1, ref _renderBufferId);
                _renderBufferId = -1;
            }

            // Unbinding and setting the draw buffer back to Back return drawing to the default
            // framebuffer.
            GL.Ext.BindFramebuffer(FramebufferTarget.FramebufferExt, 0);
            GL.DrawBuffer(DrawBufferMode.Back);
            GL.Ext.DeleteFramebuffers(1, ref _fboId);
            _fboId = -1;
        }
        #endregion
    }
}
