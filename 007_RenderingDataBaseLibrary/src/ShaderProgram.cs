/*
 * Wraps an OpenGL program. Shaders are attached, and Link links them, throws on failure, and then
 * detaches them all. Enable links on demand, and the SetUniform overloads do nothing silently
 * while the program is unlinked or the name has no location. Uniforms are written to the program
 * in use, so Enable must come before SetUniform.
 */
using System;
using System.Collections.Generic;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace RenderingDataBaseLibrary
{
	public class ShaderProgram
	{
		private readonly int _id;
		private bool _isLinked = false;
		/// <summary>
		/// Keyed by shader ID; attaching the same shader twice throws from Dictionary.Add.
		/// </summary>
		private readonly Dictionary<int, Shader> _shaders = new Dictionary<int, Shader>();

		public ShaderProgram()
		{
			_id = GL.CreateProgram();
		}

		public void Dispose()
		{
			// After a successful Link the dictionary is empty, so Dispose no longer deletes the
			// shaders that were linked.
			foreach (KeyValuePair<int, Shader> shader in _shaders)
			{
				shader.Value.Dispose();
			}
			if (_id > 0) { GL.DeleteProgram(_id); }
			_isLinked = false;
		}

		public void AttachShader(Shader shader)
		{
			GL.AttachShader(_id, shader.ID);
			_shaders.Add(shader.ID, shader);
			_isLinked = false;
		}

		public void DetachShader(Shader shader)
		{
			GL.DetachShader(_id, shader.ID);
			_shaders.Remove(shader.ID);
		}

		public void Link()
		{
			// With no shaders attached nothing happens and the program stays unlinked, so Enable
			// then skips UseProgram.
			if (_shaders.Count > 0)
			{
				GL.LinkProgram(_id);
				string info;
				GL.GetProgramInfoLog(_id, out info);
				int result;
				GL.GetProgram(_id, GetProgramParameterName.LinkStatus, out result);
				if (result != (int)All.True)
				{
					throw new Exception(info);
				}
				// Copies the shaders first, because DetachShader removes entries and enumerating
				// the dictionary while it changes would throw.
				List<Shader> shaders = new List<Shader>();
				shaders.AddRange(_shaders.Values);
				foreach (Shader shader in shaders)
				{
					this.DetachShader(shader);
				}
				shaders.Clear();
				_isLinked = true;
			}
		}

		public void Enable()
		{
			if (!_isLinked) { this.Link(); }
			if (_isLinked) { GL.UseProgram(_id); }
		}

		public void Disable()
		{
			GL.UseProgram(0);
		}

		public int GetUniformLocation(string name)
		{
			if (!_isLinked) { return -1; }
			return GL.GetUniformLocation(_id, name);
		}

		public void SetUniform(string key, float value)
		{
			if (!_isLinked) { return; }
			int location = this.GetUniformLocation(key);
			// GL returns -1 for a name that is unknown or optimised out, which is skipped instead
			// of being written.
			if (location < 0) { return; }
			GL.Uniform1(location, value);
		}

		public void SetUniform(string key, int value)
		{
			if (!_isLinked) { return; }
			int location = this.GetUniformLocation(key);
			if (location < 0) { return; }
			GL.Uniform1(location, value);
		}

		public void SetUniform(string key, Vector3 value)
		{
			if (!_isLinked) { return; }
			int location = this.GetUniformLocation(key);
			if (location < 0) { return; }
			GL.Uniform3(location, value);
		}

		public void SetUniform(string key, Vector4 value)
		{
			if (!_isLinked) { return; }
			int location = this.GetUniformLocation(key);
			if (location < 0) { return; }
			GL.Uniform4(location, value);
		}

	}
}
