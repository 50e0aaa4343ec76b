/*
 * Wraps one arbitrary plane as a movable slice: its setters forward direction, up vector, size,
 * alpha, visibility and offset to that plane, and drawing needs both the widget's Visible flag and
 * the plane's own, which starts true.
 */
using RenderingBaseLibrary;
using OpenTK;

namespace RenderingDataBaseLibrary.Objects
{
	public class SliceWidget
	{
		protected PlaneShapeArbitrary plane;
		public bool Visible = false;

		public byte PlaneAlpha
		{
			set { plane.ColorAlpha = value; }
		}
		
		public bool PlaneVisible
		{
			set { plane.Visible = value; }
		}
		public SliceWidget(Vector3 origin)
		{
			plane = new PlaneShapeArbitrary(origin);
		}

		public Vector3 Direction
		{
				set{plane.Normal = value;}
		}
		public Vector3 Up
		{
			set { plane.Vector = value; }
		}
		public float Size
		{
			set { plane.Size = value; }
		}
		public void SetSlicePosition(float pos)
		{
			plane.Position = pos;
		}
		public void RenderOutline()
		{
            if (!Visible)
				return;
			plane.RenderOutline();
		}
		public void RenderPlane()
		{
            if (!Visible)
				return;
			plane.RenderPlane();
		}
	}
}
