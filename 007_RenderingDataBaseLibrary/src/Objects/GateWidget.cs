/*
 * Builds a gate from two parallel arbitrary planes that share one origin, normal, up vector and
 * size and differ only in their offset along the normal. Every property setter writes both planes
 * alike, and SetGatePosition sets the two offsets.
 */
using OpenTK;
using RenderingBaseLibrary;

namespace RenderingDataBaseLibrary.Objects
{
	public class GateWidget
	{
		protected PlaneShapeArbitrary planeStart;
		protected PlaneShapeArbitrary planeEnd;
		/// <summary>
		/// Both this flag and each plane's own Visible must be true for a plane to draw; the planes
		/// start visible, the gate starts hidden.
		/// </summary>
		public bool Visible = false;

		public byte PlaneAlpha
		{
			set
			{
                planeStart.ColorAlpha = value;
				planeEnd.ColorAlpha = value;
			}
		}

		public bool PlanesVisible
		{
			set
			{
				planeStart.Visible = value;
				planeEnd.Visible = value;
			}
		}

		public GateWidget(Vector3 origin)
		{
            planeStart = new PlaneShapeArbitrary(origin);
			planeEnd = new PlaneShapeArbitrary(origin);

		}

        public Vector3 Direction
		{
			set
			{
				planeStart.Normal = value;
				planeEnd.Normal = value;
			}
		}

		public Vector3 Up
		{
			set
			{
				planeStart.Vector = value;
				planeEnd.Vector = value;
			}
		}

		public float Size
		{
			set
			{
				planeStart.Size = value;
				planeEnd.Size = value;
			}
		}

		public void SetGatePosition(float start, float end)
		{
			planeStart.Position = start;
			planeEnd.Position = end;
		}

		public void RenderOutline()
		{
			if (!Visible)
				return;
			planeStart.RenderOutline();
			planeEnd.RenderOutline();
		}

		public void RenderPlane()
		{
			if (!Visible)
				return;
			planeStart.RenderPlane();
			planeEnd.RenderPlane();
		}
	}
}
