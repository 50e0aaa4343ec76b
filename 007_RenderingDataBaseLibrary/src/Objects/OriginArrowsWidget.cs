/*
 * Builds three axis arrows at one corner of a bounding box. The corner is chosen by the start
 * position, and the colours by the colour scheme. The arrow size follows the box's smallest side.
 * Render draws the arrows only while the widget is enabled, and the widget starts enabled.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

using RenderingBaseLibrary;
using System.Drawing;
using RenderingBaseLibrary.Objects;

namespace RenderingDataBaseLibrary.Objects
{
	public class OriginArrowsWidget
	{
		protected Vector3 _position;
		protected ArrowX _arrowX;
		protected ArrowY _arrowY;
		protected ArrowZ _arrowZ;
		protected bool enabled;

		public OriginArrowsWidget(Vector3 boundsMin, Vector3 boundsMax, DirectionColorType colorType, StartPositionType startPosition)
		{
			// The smallest side is used so the arrows fit on every face. A side of 30 gives a
			// length of 10, a thickness of 1 and a headWidth of 0.2.
			Vector3 dims = boundsMax - boundsMin;
			float dimmin = dims.X;
			if (dimmin > dims.Y) dimmin = dims.Y;
			if (dimmin > dims.Z) dimmin = dims.Z;

			float arrowLength = dimmin / 3;
			float thickness = arrowLength / 10;
			float headWidth = thickness / 5;
			// The origin always uses boundsMin.Y. X and Z switch to the max side for right and
			// upper starts. The first arrow argument is false exactly for an axis whose origin
			// lies on its max side.
			switch (startPosition)
			{
				case StartPositionType.LOWERLEFT:
					_position = new Vector3(boundsMin.X, boundsMin.Y, boundsMin.Z);
					_arrowX = new ArrowX(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowY = new ArrowY(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowZ = new ArrowZ(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					break;
				case StartPositionType.UPPERLEFT:
					_position = new Vector3(boundsMin.X, boundsMin.Y, boundsMax.Z);
					_arrowX = new ArrowX(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowY = new ArrowY(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowZ = new ArrowZ(false, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					break;
				case StartPositionType.LOWERRIGHT:
					_position = new Vector3(boundsMax.X, boundsMin.Y, boundsMin.Z);
					_arrowX = new ArrowX(false, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowY = new ArrowY(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					_arrowZ = new ArrowZ(true, _position, arrowLength, headWidth, 2 * thickness, thickness, 12);
					break;
				case StartPositionType.UPPERRIGHT:
					_position = new Vector3(boundsMax.X, boundsMin.Y, boundsMax.Z);
					_arrowX = new ArrowX(false, _position, arrowLength, headWidth, 2 *thickness, thickness, 12);
					_arrowY = new ArrowY(true, _position, arrowLength, headWidth, 2 *thickness, thickness, 12);
					_arrowZ = new ArrowZ(false, _position, arrowLength, headWidth, 2 *thickness, thickness, 12);
					break;
			}

			// BGR_COLOR is RGB_COLOR with the X and Z colours swapped. A colour type not listed
			// here leaves the arrows' own default colours.
			switch (colorType)
			{
				case DirectionColorType.BGR_COLOR:
					_arrowX.Color = Color.FromArgb(0, 0, 255);
					_arrowY.Color = Color.FromArgb(0, 255, 0);
					_arrowZ.Color = Color.FromArgb(255, 0, 0);
					break;
				case DirectionColorType.RGB_COLOR:
					_arrowX.Color = Color.FromArgb(255, 0, 0);
					_arrowY.Color = Color.FromArgb(0, 255, 0);
					_arrowZ.Color = Color.FromArgb(0, 0, 255);
					break;
				case DirectionColorType.GrayColor:
					_arrowX.Color = Color.Gray;
					_arrowY.Color = Color.Gray;
					_arrowZ.Color = Color.Gray;
					break;
			}

			this.EnabledOn();
		}

		public void Render()
		{
			if (!enabled) return;
			_arrowX.Render();
			_arrowY.Render();
			_arrowZ.Render();
		}

		public void EnabledOn()
		{
			enabled = true;
		}

		public void EnabledOff()
		{
			enabled = false;
		}

	}
}
