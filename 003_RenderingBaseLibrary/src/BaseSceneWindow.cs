/*
 * Base for scene windows that draw through an OpenGL context and return each frame as a Bitmap. A
 * constructor builds the OffscreenRenderer, whose context must be current for the lighting setup
 * that follows. RenderToBitmap sizes the offscreen target to the camera viewport and runs Render
 * inside it. Render applies the camera and paints a white background that derived classes can draw
 * over.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    public class BaseSceneWindow
    {
        protected OffscreenRenderer _renderer;
        /// <summary>
        /// Not assigned in this class, yet SetViewSize, RenderToBitmap and Render all dereference
        /// it, so it has to be set before any of them runs.
        /// </summary>
        protected CameraBase _camera;

        public BaseSceneWindow()
        {
            // Created before the GL calls below because its constructor makes its context current;
            // two-sided lighting lights back faces as well as front faces.
            _renderer = new OffscreenRenderer();
            GL.LightModel(LightModelParameter.LightModelTwoSide, 1f);

            Light.InitLight();
        }
        public BaseSceneWindow(IntPtr handle)
        {
            _renderer = new OffscreenRenderer(handle);
            GL.LightModel(LightModelParameter.LightModelTwoSide, 1f);

            Light.InitLight();
        }

        public virtual void Dispose()
        {
            if (_renderer != null)
            {
                _renderer.Dispose();
                _renderer = null;
            }
        }
        public virtual void SetViewSize(int x, int y)
        {
            // Each side is clamped to at least 100 pixels, so SetViewSize(50, 30) yields a 100 x
            // 100 viewport.
            if (x < 100) x = 100;
            if (y < 100) y = 100;
            _camera.ViewportWidth = x;
            _camera.ViewportHeight = y;
        }

        public Bitmap RenderToBitmap()
        {
            // Sizing the bitmap to the viewport first means the offscreen buffers are rebuilt only
            // when the viewport changed since the last frame; passing true flips the read-back
            // rows into top-down order.
            _renderer.SetBitmapSize(_camera.ViewportWidth, _camera.ViewportHeight);
            return _renderer.Render(() => { Render(); }, true);
        }

        #region Internal methods
        protected virtual void Render()
        {
            _camera.ActivateViewport();
            _camera.ApplyMatrices();

            DrawBackground();
        }

        protected void DrawBackground()
        {
            int wd = _camera.ViewportWidth;
            int hgt = _camera.ViewportHeight;

            // With depth testing off the quad writes no depth, so geometry drawn after it is never
            // hidden by the background.
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.CullFace);
            GL.Disable(EnableCap.Lighting);

            // background
            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0, wd, 0, hgt, 0, 1);
            // Scale and translate move the origin to the top-left corner: a vertex (x, y) becomes
            // (x, hgt - y), so y = 0 lands on the top edge.
            GL.Scale(1, -1, 1);
            GL.Translate(0, -hgt, 0);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Begin(PrimitiveType.Quads);
            GL.Color3(Color.White);
            GL.Vertex2(0, 0);
            GL.Vertex2(wd, 0);

            GL.Color3(Color.White);
            GL.Vertex2(wd, hgt);
            GL.Vertex2(0, hgt);
            GL.End();
            GL.MatrixMode(MatrixMode.Projection);
            // Both matrices are popped so the camera matrices set by ApplyMatrices are in force
            // again for whatever a derived Render draws next.
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PopMatrix();

            // These three are switched on whatever their state was before, so after the background
            // they are always enabled.
            GL.Enable(EnableCap.CullFace);
            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.DepthTest);
        }
        #endregion
    }
}
