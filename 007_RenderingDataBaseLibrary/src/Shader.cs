/*
 * Wraps one OpenGL shader object. LoadFromFile reads the source, replaces each "#include name"
 * line by putting that file's text at the front of the source, uploads the result and compiles it.
 * A failed compile throws with the driver's info log as the message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using OpenTK.Graphics.OpenGL;

namespace RenderingDataBaseLibrary
{
	public class Shader
	{
		private readonly int _id;
		public int ID { get { return _id; } }

		public Shader(ShaderType type)
		{
			_id = GL.CreateShader(type);
		}

		public void Dispose()
		{
			if (_id > 0) { GL.DeleteShader(_id); }
		}

		public void LoadFromFile(string fileName)
		{
			string source = Read(fileName);
			string code = ParseShaderCode(source);
			GL.ShaderSource(_id, code);
			Compile();
		}

		/// <summary>
		/// Only lines that begin with #include and carry a second word are treated as includes; a
		/// bare #include is left in place. The included files are read as they are, so an #include
		/// inside them is not expanded.
		/// </summary>
		protected string ParseShaderCode(string source)
		{
            //if text file has some #include it has to be changed to read: #include file
			List<string> lines = Regex.Split(source, "\r\n|\r|\n").ToList();
			List<string> includedFiles = new List<string>();
			for (int i = 0; i < lines.Count; i++)
			{
				string iline = lines[i];
				if (iline.Trim().StartsWith("#include"))
				{
					string[] split = iline.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (split.Length > 1)
					{
						// Quotes are removed, so #include "common.glsl" yields common.glsl.
						includedFiles.Add(split[1].Replace("\"", "").Replace("'", ""));
						lines.RemoveAt(i);
						// Steps back after the removal so the line that moved into slot i is still
						// checked.
						i--;
					}
				}
			}
			string sourceAppendix = string.Empty;
			if (includedFiles.Count > 0)
			{
				foreach (string ifile in includedFiles)
				{
					// Include paths are resolved against the application base directory, with '/'
					// turned into the platform separator.
					string filePath = AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + ifile.Replace('/', Path.DirectorySeparatorChar);
					string content = Read(filePath);
					sourceAppendix += content + Environment.NewLine;
				}
			}
			string newSource = sourceAppendix + string.Join(Environment.NewLine, lines);
			return newSource;
		}

		protected void Compile()
		{
			GL.CompileShader(_id);
			int result;
			string info;
			GL.GetShaderInfoLog(_id, out info);
			// The log is read before the status so the exception can carry the compiler's
			// messages.
			GL.GetShader(_id, ShaderParameter.CompileStatus, out result);
			if (result != (int)All.True)
			{
				throw new Exception(info);
			}
		}

		public static string Read(string fileName)
		{
			string source;
			using (StreamReader sr = new StreamReader(fileName))
			{
				source = sr.ReadToEnd();
			}
			return source;
		}
	}
}
