using System;
using OpenTK.Graphics.OpenGL;

namespace ShaderCommonLibrary
{
    /// <summary>
    /// Wraps one compute shader object; every call here needs the worker thread's current graphics
    /// context.
    /// </summary>
    public class ComputeShader
    {
        // ID is typically the opengl generated shader id.
        public int ID { get; protected set; }

        // initializes with compute shader
        protected ComputeShader()
        {
            this.ID = GL.CreateShader(ShaderType.ComputeShader);
        }

        // initializes and compiles with a string containing source
        public static ComputeShader CreateFromString(string source)
        {
            ComputeShader shader = new ComputeShader();

            GL.ShaderSource(shader.ID, source);
            if (shader.Compile() == false)
            {
                GL.GetShader(shader.ID, ShaderParameter.InfoLogLength, out int log_length);
                string log = log_length > 0 ? GL.GetShaderInfoLog(shader.ID) : null;
                GL.DeleteShader(shader.ID);
                // The log is fetched before returning, so the message names the shader ID when the
                // driver gives no log text.
                throw new Exception("Failed to compile compute shader." + (log_length > 0 ? " Log: " + log : $"shader ID: {shader.ID}"));
            }

            return shader;
        }

        // deletes the shader
        public void Dispose()
        {
            if (this.ID > 0) GL.DeleteShader(this.ID);
        }

        //compiles the shader
        protected bool Compile()
        {
            GL.CompileShader(ID);
            GL.GetShader(ID, ShaderParameter.CompileStatus, out int code);

            // A failed compile leaves the shader object for the caller to read its log and delete;
            // the ID must not be attached.
            if (code == 0)
            {
                return false;
            }

            return true;
        }
    }
}
