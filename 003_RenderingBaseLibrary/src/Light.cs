/*
 * Sets up light 0 as a white point light with no ambient part, no distance falloff and no spot
 * cone.
 */
using System.Drawing.Imaging;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;

namespace RenderingBaseLibrary
{
    #region Lights
    public static class Light
    {
        public static void InitLight()
        {
            GL.Enable(EnableCap.Light0);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            // The position is transformed by the modelview matrix in force when it is set; loading
            // the identity puts the light at the eye, and the push and pop keep the caller's
            // matrix.
            GL.LoadIdentity();

            GL.Light(LightName.Light0, LightParameter.Ambient, new float[] { 0, 0, 0, 1 });
            GL.Light(LightName.Light0, LightParameter.Diffuse, new float[] { 1, 1, 1, 1 });
            GL.Light(LightName.Light0, LightParameter.Specular, new float[] { 1, 1, 1, 1 });
            GL.Light(LightName.Light0, LightParameter.Position, new float[] { 0, 0, 0, 1 });

            // A cutoff of 180 turns off the spot cone, so the light spreads in all directions.
            GL.Light(LightName.Light0, LightParameter.SpotCutoff, 180);
            GL.Light(LightName.Light0, LightParameter.ConstantAttenuation, 1);

            GL.Light(LightName.Light0, LightParameter.LinearAttenuation, 0);
            GL.Light(LightName.Light0, LightParameter.QuadraticAttenuation, 0);

            GL.PopMatrix();
        }
    }
    #endregion
}
