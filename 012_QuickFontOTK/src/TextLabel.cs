/*
 * Draws QFont text at a given 3D position under OpenGL's fixed-function matrix stacks, and adds
 * static helpers that switch render state for 2D overlay text or in-scene 3D text. Each positioned
 * Print translates the modelview matrix by the position, lets the base QFont draw, then pops back.
 * Begin2D pushes a pixel-space orthographic projection and a fresh modelview and must be paired
 * with End2D, which pops both. Begin3D and End3D only toggle culling and lighting.
 */
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using OpenTK;
using System.IO;
using QuickFontOTK.QuickFont;
using QuickFontOTK.QuickFont.Configuration;

namespace QuickFontOTK
{
    public class TextLabel : QFont
    {
        public TextLabel(Font font) : base(font)
        {
        }

        public TextLabel(Font font, QFontBuilderConfiguration config) : base(font, config)
        {
        }

        public TextLabel(string fileName, float size) : base(fileName, size)
        {
        }

        public TextLabel(string fileName, float size, FontStyle style) : base(fileName, size, style)
        {
        }

        public TextLabel(string fileName, float size, QFontBuilderConfiguration config) : base(fileName, size, config)
        {
        }

        public TextLabel(string fileName, float size, FontStyle style, QFontBuilderConfiguration config) : base(fileName, size, style, config)
        {
        }

        /// <summary>
        /// The font path is built from the executable's directory, not the working directory, and
        /// the face is loaded in bold.
        /// </summary>
        public TextLabel(float size) : base(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Fonts", "OpenSans-Light.ttf"), size, FontStyle.Bold)
        {

        }

        public void Print(string text, float maxWidth, QFontAlignment alignment, Vector3 position)
        {
            GL.PushMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            // The translation moves the text origin to position; the inner push and pop keep
            // whatever the base Print does to the matrix from leaking out.
            GL.Translate(position.X, position.Y, position.Z);
            GL.PushMatrix();
            base.Print(text, maxWidth, alignment);
            GL.PopMatrix();
            GL.LoadIdentity();
            GL.PopMatrix();
        }

        public void Print(string text, Vector3 position)
        {
            GL.PushMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.Translate(position.X, position.Y, position.Z);
            GL.PushMatrix();
            this.Print(text);
            GL.PopMatrix();
            GL.LoadIdentity();
            GL.PopMatrix();

        }

        public void Print(string text, QFontAlignment alignment, Vector3 position)
        {
            GL.PushMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.Translate(position.X, position.Y, position.Z);
            GL.PushMatrix();
            base.Print(text, alignment);
            GL.PopMatrix();
            GL.LoadIdentity();
            GL.PopMatrix();
        }

        public static void Begin2D(Rectangle viewportSize)
        {
            GL.Disable(EnableCap.DepthTest);
            GL.Disable(EnableCap.CullFace);
            GL.Disable(EnableCap.Lighting);

            GL.MatrixMode(MatrixMode.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            // Maps x from X to Width and y from Y to Height. The scale and translate then give y'
            // = Height - y, so with Height 600, y 0 lands at 600 (top) and y 600 at 0, making y
            // grow downward like screen coordinates.
            GL.Ortho(viewportSize.X, viewportSize.Width, viewportSize.Y, viewportSize.Height, 0, 1);
            GL.Scale(1f, -1f, 1f);
            GL.Translate(0f, -viewportSize.Height, 0f);
            GL.MatrixMode(MatrixMode.Modelview);
            // Text drawing starts from identity here; End2D pops this modelview entry.
            GL.PushMatrix();
            GL.LoadIdentity();


        }
        /// <summary>
        /// Pops in the reverse order of Begin2D's pushes and leaves Modelview selected. It always
        /// enables lighting, depth testing and culling, whatever their state was before Begin2D.
        /// </summary>
        public static void End2D()
        {
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.PopMatrix();
            GL.MatrixMode(MatrixMode.Modelview);
            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.DepthTest);
            GL.Enable(EnableCap.CullFace);
        }

        /// <summary>
        /// Depth testing stays on, so scene geometry can hide the text, while back-facing glyph
        /// quads are still drawn.
        /// </summary>
        public static void Begin3D()
        {
            GL.Disable(EnableCap.CullFace);
            GL.Disable(EnableCap.Lighting);
        }
        public static void End3D()
        {
            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.CullFace);
        }
    }
}
