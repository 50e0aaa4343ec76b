/*
 * Builds a compute program from GLSL text. Create puts a #version 430 line and a layout line that
 * fixes the local work group size in front of the source, compiles one ComputeShader, attaches it
 * and links. A successful Link detaches and disposes every held shader, because the linked program
 * no longer needs them, and marks the program linked; attaching a shader clears that mark again.
 * Uniform setters act only on a linked program and skip, without error, any name GL cannot locate.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;

namespace ShaderCommonLibrary
{
    public class ComputeShaderProgram
    {
        private int Id { get; set; }
        /// <summary>
        /// Keyed by shader ID; Dictionary.Add throws when the same shader is attached twice, after
        /// GL has already attached it.
        /// </summary>
        private readonly Dictionary<int, ComputeShader> _shaders;
        private bool _isLinked;

        protected ComputeShaderProgram()
        {
            //Generate shader program.
            Id = GL.CreateProgram();
            _shaders = new Dictionary<int, ComputeShader>();
        }

        //generates a new shader program from string source
        public static ComputeShaderProgram Create(string compShaderSource, int sizeX = 1, int sizeY = 1, int sizeZ = 1)
        {
            //build from parts
            string sha = string.Concat("", "#version 430\n\n");
            // With sizes 16, 16 and the default z this writes "layout(local_size_x = 16,
            // local_size_y = 16, local_size_z = 1) in;", so the supplied source must not carry its
            // own #version directive, which GLSL requires to come first.
            sha += $"layout(local_size_x = {sizeX}, local_size_y = {sizeY}, local_size_z = {sizeZ}) in;\n\n";
            sha += compShaderSource;

            ComputeShader csh = ComputeShader.CreateFromString(sha);
            
            //create and link
            ComputeShaderProgram p = new ComputeShaderProgram();
            
            p.AttachShader(csh);
            p.Link();
            return p;
        }

        //delete the gl shader
        public void Dispose()
        {
            foreach (ComputeShader sha in _shaders.Values)
            {
                sha.Dispose();
            }
            _shaders.Clear();

            //delete program
            if (Id > 0) GL.DeleteProgram(Id);

            // Resetting Id makes a second Dispose skip DeleteProgram.
            Id = 0;
            _isLinked = false;
        }

        //add shader to include in linking
        public void AttachShader(ComputeShader shader)
        {
            GL.AttachShader(Id, shader.ID);
            //store it
            _shaders.Add(shader.ID, shader);

            _isLinked = false;
        }

        //remove shader
        public void DetachShader(ComputeShader shader)
        {
            GL.DetachShader(Id, shader.ID);
            _shaders.Remove(shader.ID);
        }

        // link shaders
        public void Link()
        {

            // With no shaders nothing is linked and _isLinked stays false, so Enable will not call
            // UseProgram either.
            if (_shaders.Count == 0)
            {
                return;
            }

            GL.LinkProgram(Id);
            GL.GetProgram(Id, GetProgramParameterName.LinkStatus, out int code);

            // The exception carries the driver's log and the program id in hex; the shaders stay
            // attached and _isLinked stays false.
            if (code == 0)
            {
                GL.GetProgramInfoLog(Id, out string info);
                throw new Exception($"Failed to link program: {Id:x}. {info}");
            }

            //make a copy, otherwise the underlying data will be modified in foreach loop
            List<ComputeShader> shaderList = new List<ComputeShader>();
            shaderList.AddRange(_shaders.Values);

            foreach (ComputeShader shader in shaderList)
            {
                // shader must be detached, to release shader memory
                DetachShader(shader);
                shader.Dispose();
            }
            shaderList.Clear();

            _isLinked = true;
        }

        //use shader
        public void Enable()
        {
            if (!_isLinked) Link();
            if (_isLinked)
                GL.UseProgram(Id);
        }

        //stop use shader
        public void Disable()
        {
            GL.UseProgram(0);
        }

        //return uniform variable location
        public int GetUniformLocation(string name)
        {
            return _isLinked ? GL.GetUniformLocation(Id, name) : -1;
        }
        
        //uniforms
        public void SetUniform(string key, int value)
        {
            // GL.Uniform writes to the program currently in use, so Enable must come before these
            // setters; a name that is absent or optimized out gives location -1 and the call is
            // skipped.
            if (!_isLinked) return;
         
            int loc = GetUniformLocation(key);
            if (loc < 0) return;
            GL.Uniform1(loc, value);
        }

        public void SetUniform(string key, float value)
        {
            if (!_isLinked) return;

            int loc = GetUniformLocation(key);
            if (loc < 0) return;
            GL.Uniform1(loc, value);
        }

        public void SetUniform(string key, int count, int[] values)
        {
            if (!_isLinked) return;

            int loc = GetUniformLocation(key);
            if (loc < 0) return;
            // count sets that many elements of an int array uniform, starting at loc.
            GL.Uniform1(loc, count, values);
        }
    }
}
