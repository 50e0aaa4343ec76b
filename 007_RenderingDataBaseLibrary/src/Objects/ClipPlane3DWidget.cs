/*
 * Keeps six axis-aligned clip planes, a start and an end plane per axis, all spanning the same
 * bounding box, and draws them as outlined translucent quads. Callers move each plane along its
 * axis with the position setters and read the positions back through the plane properties or
 * VolumeOfInterestBox. Drawing needs two switches: the widget-wide flag turned on by EnabledOn,
 * and the per-axis visibility turned on by the PlaneX/Y/ZEnabledOn methods, since every plane
 * starts hidden. Colors stay at the plane shape's default red until SetColor picks a per-axis
 * scheme.
 */
using System.Drawing;
using RenderingBaseLibrary;
namespace RenderingDataBaseLibrary.Objects
{
	public class ClipPlane3DWidget
	{
        protected PlaneShapeXYZ ClipPlaneXstart;
        protected PlaneShapeXYZ ClipPlaneXend;
        protected PlaneShapeXYZ ClipPlaneYstart;
        protected PlaneShapeXYZ ClipPlaneYend;
        protected PlaneShapeXYZ ClipPlaneZstart;
        protected PlaneShapeXYZ ClipPlaneZend;

		/// <summary>
		/// Master switch read only by Render; visibility is tracked separately in each plane, so
		/// turning this off hides all planes without losing which axes were turned on.
		/// </summary>
		protected bool enabled = false;

		public PlaneDescription XStartPlane
		{
			get { return ClipPlaneXstart.Plane; }
		}
		public PlaneDescription XEndPlane
		{
			get { return ClipPlaneXend.Plane; }
		}
		public PlaneDescription YStartPlane
		{
			get { return ClipPlaneYstart.Plane; }
		}
		public PlaneDescription YEndPlane
		{
			get { return ClipPlaneYend.Plane; }
		}
		public PlaneDescription ZStartPlane
		{
			get { return ClipPlaneZstart.Plane; }
		}
		public PlaneDescription ZEndPlane
		{
			get { return ClipPlaneZend.Plane; }
		}
	    public float[] VolumeOfInterestBox
	    {
            // Order is all starts then all ends, X Y Z in each half, e.g. [xs, ys, zs, xe, ye,
            // ze]; values come back as set, so a start greater than its end is not swapped.
            get { return new[] { XStartPlane.PositionInWorld, YStartPlane.PositionInWorld, ZStartPlane.PositionInWorld, XEndPlane.PositionInWorld, YEndPlane.PositionInWorld, ZEndPlane.PositionInWorld }; }
	    }
        public ClipPlane3DWidget(BoundingBox bb)
        {
            ClipPlaneXstart = new PlaneShapeXYZ(bb);
            ClipPlaneXend = new PlaneShapeXYZ(bb);
            ClipPlaneYstart = new PlaneShapeXYZ(bb);
            ClipPlaneYend = new PlaneShapeXYZ(bb);
            ClipPlaneZstart = new PlaneShapeXYZ(bb);
            ClipPlaneZend = new PlaneShapeXYZ(bb);
            // Setting the orientation also puts each plane at the box minimum on its axis, so
            // until a position setter runs, the start and end of an axis coincide there.
            ClipPlaneXstart.SetPlaneOrientationToXAxes();
            ClipPlaneXend.SetPlaneOrientationToXAxes();
            ClipPlaneYstart.SetPlaneOrientationToYAxes();
            ClipPlaneYend.SetPlaneOrientationToYAxes();
            ClipPlaneZstart.SetPlaneOrientationToZAxes();
            ClipPlaneZend.SetPlaneOrientationToZAxes();
        }

        public void Dispose()
        {
            ClipPlaneXstart.Dispose();
            ClipPlaneXend.Dispose();
            ClipPlaneYstart.Dispose();
            ClipPlaneYend.Dispose();
            ClipPlaneZstart.Dispose();
            ClipPlaneZend.Dispose();
        }
        public void SetColor(DirectionColorType colorType)
        {
            // RGB_COLOR gives X red, Y green, Z blue; BGR_COLOR swaps X and Z and keeps Y green.
            // Each enum value matches one branch only, so the checks act as a switch.
            if (colorType == DirectionColorType.BGR_COLOR)
            {
                ClipPlaneXstart.Color = Color.FromArgb(0, 0, 255);
                ClipPlaneXend.Color = Color.FromArgb(0, 0, 255);
                ClipPlaneYstart.Color = Color.FromArgb(0, 255, 0);
                ClipPlaneYend.Color = Color.FromArgb(0, 255, 0);
                ClipPlaneZstart.Color = Color.FromArgb(255, 0, 0);
                ClipPlaneZend.Color = Color.FromArgb(255, 0, 0);
            }
            if (colorType == DirectionColorType.RGB_COLOR)
            {
                ClipPlaneXstart.Color = Color.FromArgb(255, 0, 0);
                ClipPlaneXend.Color = Color.FromArgb(255, 0, 0);
                ClipPlaneYstart.Color = Color.FromArgb(0, 255, 0);
                ClipPlaneYend.Color = Color.FromArgb(0, 255, 0);
                ClipPlaneZstart.Color = Color.FromArgb(0, 0, 255);
                ClipPlaneZend.Color = Color.FromArgb(0, 0, 255);
            }

            if (colorType == DirectionColorType.GrayColor)
            {
                ClipPlaneXstart.Color = Color.Gray;
                ClipPlaneXend.Color = Color.Gray;
                ClipPlaneYstart.Color = Color.Gray;
                ClipPlaneYend.Color = Color.Gray;
                ClipPlaneZstart.Color = Color.Gray;
                ClipPlaneZend.Color = Color.Gray;
            }
        }
	    public void EnabledOn()
		{
			enabled = true;
		}
		public void EnabledOff()
		{
			enabled = false;
		}
		/// <summary>
		/// The start and end planes of one axis are shown or hidden as a pair.
		/// </summary>
		public void PlaneXEnabledOn()
		{
            ClipPlaneXstart.Visible = true;
            ClipPlaneXend.Visible = true;
		}
		public void PlaneXEnabledOff()
		{
            ClipPlaneXstart.Visible = false;
            ClipPlaneXend.Visible = false;
		}
		public void PlaneYEnabledOn()
		{
            ClipPlaneYstart.Visible = true;
            ClipPlaneYend.Visible = true;
		}
		public void PlaneYEnabledOff()
		{
            ClipPlaneYstart.Visible = false;
            ClipPlaneYend.Visible = false;
		}
		public void PlaneZEnabledOn()
		{
            ClipPlaneZstart.Visible = true;
            ClipPlaneZend.Visible = true;
		}
		public void PlaneZEnabledOff()
		{
            ClipPlaneZstart.Visible = false;
            ClipPlaneZend.Visible = false;
		}

		/// <summary>
		/// The value is a world coordinate on X, in the same units as the bounding box passed to
		/// the constructor, since Render pairs it with the box's Y and Z limits.
		/// </summary>
		public void SetPlaneXstartPosition(float pos)
		{
			ClipPlaneXstart.SetPlanePosition(pos);
		}
		public void SetPlaneXendPosition(float pos)
		{
			ClipPlaneXend.SetPlanePosition(pos);
		}
		public void SetPlaneYstartPosition(float pos)
		{
			ClipPlaneYstart.SetPlanePosition(pos);
		}
		public void SetPlaneYendPosition(float pos)
		{
			ClipPlaneYend.SetPlanePosition(pos);
		}
		public void SetPlaneZstartPosition(float pos)
		{
			ClipPlaneZstart.SetPlanePosition(pos);
		}
		public void SetPlaneZendPosition(float pos)
		{
			ClipPlaneZend.SetPlanePosition(pos);
		}
		public void Render()
		{
			// Each plane's Render also returns early when that plane is hidden, so only visible
			// axes draw.
			if (!enabled)
				return;
            ClipPlaneXstart.Render();
            ClipPlaneXend.Render();
            ClipPlaneYstart.Render();
            ClipPlaneYend.Render();
            ClipPlaneZstart.Render();
            ClipPlaneZend.Render();
		}
	}
}
