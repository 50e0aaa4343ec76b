/*
 * Draws rectangular planes in OpenGL through OpenTK, as a colored outline plus a translucent
 * filled quad. A shared base class holds color, alpha and visibility and does the drawing from
 * four corner points. PlaneShapeXYZ derives its corners from an axis, a position on that axis and
 * a bounding box, while PlaneShapeArbitrary derives them from an origin, a normal, an in-plane up
 * vector, a size and an offset along the normal. Both build corners in loop order, so consecutive
 * points share an edge.
 */
using System.Drawing;
using OpenTK;
using RenderingBaseLibrary;

namespace RenderingDataBaseLibrary.Objects
{
	public class PlaneBaseShape
	{

		// For visual rendering
		public bool Visible = false;
		public Color Color;
		/// <summary>
		/// Alpha for the filled quad only, 0 transparent to 255 opaque; the outline ignores it.
		/// </summary>
		public byte ColorAlpha;

		/// <summary>
		/// Emits the segments 0-1, 1-2, 2-3 and 3-0 as vertex pairs, which closes the rectangle.
		/// </summary>
		protected void _RenderOutline(Vector3[] corners)
		{
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);
            OpenTK.Graphics.OpenGL.GL.LineWidth(2);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Lines);
            OpenTK.Graphics.OpenGL.GL.Color3(Color);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[0]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[1]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[1]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[2]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[2]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[3]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[3]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[0]);
            OpenTK.Graphics.OpenGL.GL.End();
            // Width 1 and lighting on are set afterwards regardless of the state before the call.
            OpenTK.Graphics.OpenGL.GL.LineWidth(1);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);
		}
		protected void _RenderPlane(Vector3[] corners)
		{
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            // Standard alpha blending: with ColorAlpha 30 the quad covers about 12% (30/255) of
            // what lies behind it.
            OpenTK.Graphics.OpenGL.GL.BlendFunc(OpenTK.Graphics.OpenGL.BlendingFactorSrc.SrcAlpha, OpenTK.Graphics.OpenGL.BlendingFactorDest.OneMinusSrcAlpha);
            // Culling is off so the quad shows from both sides; culling, like lighting, is turned
            // back on after drawing.
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.CullFace);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.Triangles);
            OpenTK.Graphics.OpenGL.GL.Color4(Color.FromArgb((int)ColorAlpha,Color));          

            // Two triangles, 0-1-2 and 2-3-0, share the 0-2 diagonal and fill the quad.
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[0]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[1]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[2]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[2]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[3]);
            OpenTK.Graphics.OpenGL.GL.Vertex3(corners[0]);
            OpenTK.Graphics.OpenGL.GL.End();
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.CullFace);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Lighting);
		}
	}

	public class PlaneShapeXYZ : PlaneBaseShape
	{
        protected PlaneDescription position;
        protected BoundingBox _boundingBox;

        public PlaneDescription Plane
        {
            get { return position; }
        }

        protected enum OrientationEnum
        {
            X = 0,
            Y = 1,
            Z = 2
        }

        protected OrientationEnum _orientation = OrientationEnum.Z;

	    public PlaneShapeXYZ(BoundingBox bb)
	    {
	       _boundingBox = bb;
            Visible = false;
            Color = Color.Red;
            ColorAlpha = 30;
	    }

	    public void Dispose()
	    {
	    }
	    /// <summary>
	    /// Resets the position to the box minimum on X, so calling it after SetPlanePosition
	    /// discards that position.
	    /// </summary>
	    public void SetPlaneOrientationToXAxes()
	    {
            _orientation = OrientationEnum.X;
            position = new PlaneDescription(_boundingBox.Min.X);
			
		}

		public void SetPlaneOrientationToYAxes()
		{
            _orientation = OrientationEnum.Y;
            position = new PlaneDescription(_boundingBox.Min.Y);
		}
		public void SetPlaneOrientationToZAxes()
		{
            _orientation = OrientationEnum.Z;
            position = new PlaneDescription(_boundingBox.Min.Z);
		}
        public void SetPlanePosition(float pos)
        {
            position.PositionInWorld = pos;
        }
		public void Render()
		{
			if (!Visible)
				return;
			// Corners walk the box face in loop order on the two free axes; e.g. a box from
			// (0,0,0) to (10,20,30) with an X plane at 4 gives (4,0,0), (4,0,30), (4,20,30),
			// (4,20,0).
			Vector3[] corners = new Vector3[4];
            if (_orientation == OrientationEnum.X)
			{
                corners[0] = new Vector3(position.PositionInWorld, _boundingBox.Min.Y, _boundingBox.Min.Z);
                corners[1] = new Vector3(position.PositionInWorld, _boundingBox.Min.Y, _boundingBox.Max.Z);
                corners[2] = new Vector3(position.PositionInWorld, _boundingBox.Max.Y, _boundingBox.Max.Z);
                corners[3] = new Vector3(position.PositionInWorld, _boundingBox.Max.Y, _boundingBox.Min.Z);
			}
            if (_orientation == OrientationEnum.Y)
			{
                corners[0] = new Vector3(_boundingBox.Min.X, position.PositionInWorld, _boundingBox.Min.Z);
                corners[1] = new Vector3(_boundingBox.Min.X, position.PositionInWorld, _boundingBox.Max.Z);
                corners[2] = new Vector3(_boundingBox.Max.X, position.PositionInWorld, _boundingBox.Max.Z);
                corners[3] = new Vector3(_boundingBox.Max.X, position.PositionInWorld, _boundingBox.Min.Z);
			}
            if (_orientation == OrientationEnum.Z)
			{
                corners[0] = new Vector3(_boundingBox.Min.X, _boundingBox.Min.Y, position.PositionInWorld);
                corners[1] = new Vector3(_boundingBox.Min.X, _boundingBox.Max.Y, position.PositionInWorld);
                corners[2] = new Vector3(_boundingBox.Max.X, _boundingBox.Max.Y, position.PositionInWorld);
                corners[3] = new Vector3(_boundingBox.Max.X, _boundingBox.Min.Y, position.PositionInWorld);
			}
			_RenderOutline(corners);
			_RenderPlane(corners);
		}
	}

	public class PlaneShapeArbitrary : PlaneBaseShape
	{
		// The arbitrary plane that is defined by a normal vector and a vector in the plane.
		protected Vector3 _origin;
		protected Vector3 _normal;
		protected Vector3 _vectorX;
		protected Vector3 _vectorY;
		protected float _halfSize;
		protected float _position;
		private Vector3[] _corners;

		// Set normal vector and up vector
		public Vector3 Normal
		{
			set
			{
				// Normalized so Position offsets are in world units. Set Direction before Up,
				// because the in-plane axes come from the current normal and are not rebuilt here.
				_normal = value.Normalized();
				ComputeCornerPoints();
			}
		}
		public Vector3 Vector
		{
			set
			{
				// Keeps the part of the given vector that lies in the plane: with normal (0,0,1)
				// and up (0,1,0), _vectorX becomes (0,1,0) and _vectorY (1,0,0). Corners are not
				// recomputed here, so the change shows only after the next Normal, Size or
				// Position set; an up vector parallel to the normal leaves a zero vector to
				// normalize.
				_vectorX = Vector3.Cross(_normal, Vector3.Cross(value, _normal)).Normalized(); ;
				_vectorY = Vector3.Cross(_vectorX, _normal).Normalized();
			}
		}
		public float Size
		{
			set
			{ 
				// Size is the full edge length; 50 puts the corners 25 units from the center along
				// each in-plane axis.
				_halfSize = value / 2.0f;
				ComputeCornerPoints();
			}
		}
		// Position from the origin
		public float Position
		{
			set
			{
				_position = value;
				ComputeCornerPoints();
			}
		}
		public PlaneShapeArbitrary(Vector3 origin)
		{
			_origin = origin;
			Visible = true;
			Color = Color.Black;
			ColorAlpha = 25;
			_normal = new Vector3(0, 0, 1);
			_vectorX = new Vector3(1, 0, 0);
			_vectorY = new Vector3(0, 1, 0);
			_halfSize = 100;
			_position = 0;
			_corners = new Vector3[4];
			ComputeCornerPoints();

		}
		/// <summary>
		/// The center is the origin plus Position times the normal; e.g. origin at zero, normal
		/// (0,0,1), Position 5 and the default half size 100 give (100,100,5), (-100,100,5),
		/// (-100,-100,5), (100,-100,5).
		/// </summary>
		protected void ComputeCornerPoints()
		{
			_corners[0] = _origin + _position * _normal + _halfSize * _vectorX + _halfSize * _vectorY;
			_corners[1] = _origin + _position * _normal - _halfSize * _vectorX + _halfSize * _vectorY;
			_corners[2] = _origin + _position * _normal - _halfSize * _vectorX - _halfSize * _vectorY;
			_corners[3] = _origin + _position * _normal + _halfSize * _vectorX - _halfSize * _vectorY;
		}
		public void RenderOutline()
		{
			if (!Visible)
				return;
			_RenderOutline(_corners);
		}
		public void RenderPlane()
		{
			if (!Visible)
				return;
			_RenderPlane(_corners);
		}
	}
}
