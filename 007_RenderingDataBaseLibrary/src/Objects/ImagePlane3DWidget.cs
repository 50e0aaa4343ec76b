/*
 * Shows three axis-aligned image planes, one per axis, inside a bounding box, plus a crosshair of
 * three thick lines meeting where the planes cross. The box corners are copied at construction and
 * bound every line; each MoveTo method moves one plane along its axis, and Render reads the three
 * current positions to place the crosshair. Render draws nothing unless EnabledOn was called, and
 * each plane also needs its own PlaneXEnabledOn-style call, though the crosshair is drawn whenever
 * the widget is enabled.
 */
using OpenTK;
using System.Collections.Generic;
using RenderingBaseLibrary;
using System.Drawing;

namespace RenderingDataBaseLibrary.Objects
{
    public class ImagePlane3DWidget
    {
        /// <summary>
        /// Copies of the box's Min and Max taken in the constructor; they give the crosshair lines
        /// their end points.
        /// </summary>
        protected Vector3 _min;
        protected Vector3 _max;
        /// <summary>
        /// Crosshair line color; it starts black and SetColor does not change it, since SetColor
        /// colors only the planes.
        /// </summary>
        protected Color _color = Color.Black;


        protected PlaneShapeXYZ ImagePlaneX;
        protected PlaneShapeXYZ ImagePlaneY;
        protected PlaneShapeXYZ ImagePlaneZ;

        protected bool enabled = false;

        public PlaneDescription XPlane
        {
            get { return ImagePlaneX.Plane; }
        }
        public PlaneDescription YPlane
        {
            get { return ImagePlaneY.Plane; }
        }
        public PlaneDescription ZPlane
        {
            get { return ImagePlaneZ.Plane; }
        }

        public ImagePlane3DWidget(BoundingBox bb)
        {
            _min = bb.Min;
            _max = bb.Max;
            ImagePlaneX = new PlaneShapeXYZ(bb);
            ImagePlaneY = new PlaneShapeXYZ(bb);
            ImagePlaneZ = new PlaneShapeXYZ(bb);
            // Orientation places each plane at the box minimum of its axis, so a fresh crosshair
            // meets at the box's minimum corner.
            ImagePlaneX.SetPlaneOrientationToXAxes();
            ImagePlaneY.SetPlaneOrientationToYAxes();
            ImagePlaneZ.SetPlaneOrientationToZAxes();

        }

        public void SetColor(DirectionColorType colorType)
        {
            if (colorType == DirectionColorType.BGR_COLOR)
            {
                ImagePlaneX.Color = Color.FromArgb(0, 0, 255);
                ImagePlaneY.Color = Color.FromArgb(0, 255, 0);
                ImagePlaneZ.Color = Color.FromArgb(255, 0, 0);
            }
            // Same mapping as the clip widget: RGB_COLOR makes X red and Z blue, BGR_COLOR the
            // reverse, Y green in both.
            if (colorType == DirectionColorType.RGB_COLOR)
            {
                ImagePlaneX.Color = Color.FromArgb(255, 0, 0);
                ImagePlaneY.Color = Color.FromArgb(0, 255, 0);
                ImagePlaneZ.Color = Color.FromArgb(0, 0, 255);
            }
            if (colorType == DirectionColorType.GrayColor)
            {
                ImagePlaneX.Color = Color.Gray;
                ImagePlaneY.Color = Color.Gray;
                ImagePlaneZ.Color = Color.Gray;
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

        public void PlaneXEnabledOn()
        {
            ImagePlaneX.Visible = true;
        }
        public void PlaneXEnabledOff()
        {
            ImagePlaneX.Visible = false;
        }
        public void PlaneYEnabledOn()
        {
            ImagePlaneY.Visible = true;
        }
        public void PlaneYEnabledOff()
        {
            ImagePlaneY.Visible = false;
        }
        public void PlaneZEnabledOn()
        {
            ImagePlaneZ.Visible = true;
        }
        public void PlaneZEnabledOff()
        {
            ImagePlaneZ.Visible = false;
        }

        public void MoveToX(float pos)
        {
            ImagePlaneX.SetPlanePosition(pos);
        }
        public void MoveToY(float pos)
        {
            ImagePlaneY.SetPlanePosition(pos);
        }

        public void MoveToZ(float pos)
        {
            ImagePlaneZ.SetPlanePosition(pos);
        }

        public void Render()
        {
            if (!enabled)
                return;
            // Each line runs the full box extent along one axis through the other two plane
            // positions; e.g. a box from (0,0,0) to (10,20,30) with planes at x=2, y=5, z=7 gives
            // the X line from (0,5,7) to (10,5,7).
            List<Vector3> yzAxes = new List<Vector3>() { new Vector3(_min.X, YPlane.PositionInWorld, ZPlane.PositionInWorld),
                                                         new Vector3(_max.X, YPlane.PositionInWorld, ZPlane.PositionInWorld) };

            List<Vector3> xzAxes = new List<Vector3>() { new Vector3(XPlane.PositionInWorld, _min.Y, ZPlane.PositionInWorld),
                                                         new Vector3(XPlane.PositionInWorld, _max.Y, ZPlane.PositionInWorld) };


            List<Vector3> xyAxes = new List<Vector3>() { new Vector3(XPlane.PositionInWorld, YPlane.PositionInWorld, _min.Z),
                                                         new Vector3(XPlane.PositionInWorld, YPlane.PositionInWorld, _max.Z) };


            // Lighting is off so the lines keep their flat color; afterwards width 1 and lighting
            // on are set whatever they were before.
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);
            OpenTK.Graphics.OpenGL.GL.LineWidth(3);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Lines);
            OpenTK.Graphics.OpenGL.GL.Color3(_color);
            OpenTK.Graphics.OpenGL.GL.Vertex3(yzAxes[0]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(yzAxes[1]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(xzAxes[0]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(xzAxes[1]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(xyAxes[0]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(xyAxes[1]);
            OpenTK.Graphics.OpenGL.GL.End();
            OpenTK.Graphics.OpenGL.GL.LineWidth(1);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);

            ImagePlaneX.Render();
            ImagePlaneY.Render();
            ImagePlaneZ.Render();
        }
    }
}
