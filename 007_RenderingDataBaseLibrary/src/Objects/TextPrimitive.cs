/*
 * Holds a text string and a world-space position, and prints it at the screen point where the
 * camera projects that position. It reprojects on every Render, so the text follows any camera
 * movement.
 */
using System.Drawing;

using OpenTK;
using OpenTK.Graphics;

using RenderingBaseLibrary;
using QuickFontOTK;

namespace RenderingDataBaseLibrary.Objects
{
	public class TextPrimitive
	{
		protected PerspectiveCamera _camera;
		protected TextLabel _label;
		public string Text { get; set; }
		public Vector3 Position { get; set; }

		/// <summary>
		/// Text defaults to black.
		/// </summary>
		public TextPrimitive(PerspectiveCamera camera, float size) 
		{
			this.Text = "Text";
			this.Position = Vector3.Zero;
			_camera = camera;
			_label = new TextLabel(size);
			_label.Options.Color = new Color4(0f, 0f, 0f, 1f);
		}

		public TextPrimitive(PerspectiveCamera camera, float size, Color color) 
		{
			this.Text = "Text";
			this.Position = Vector3.Zero;
			_camera = camera;
			_label = new TextLabel(size);
			// Converts 0..255 channels to 0..1, so 255 becomes 1.0; alpha is always opaque.
			_label.Options.Color = new Color4(color.R / 255f, color.G / 255f, color.B / 255f, 1f);
		}

		/// <summary>
		/// With full set to false, the caller must wrap the call in TextLabel.Begin2D/End2D itself.
		/// </summary>
		public void Render(bool full = true)
		{
			if (full)
			     TextLabel.Begin2D(new Rectangle(0, 0, _camera.ViewportWidth, _camera.ViewportHeight));
			PointF displayPos = _camera.WorldToDisplay(Position);
			// The Y value is flipped against the viewport height before it is passed to the label.
			Vector2 textposition = new Vector2(displayPos.X, _camera.ViewportHeight - displayPos.Y);
			_label.Print(Text, textposition);
			if (full)
			     TextLabel.End2D();
		}

	}
}
