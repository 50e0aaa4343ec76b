/*
 * Holds two pairs of clip planes, a middle pair and a bottom pair, all lying across the Y axis of
 * one bounding box. Each plane starts at the box's minimum Y; the setters move single planes or a
 * whole pair, and other code reads the results through the four PlaneDescription properties.
 */
using RenderingBaseLibrary;

namespace RenderingDataBaseLibrary.Objects
{
    public class ClipPlaneYDouble
    {
        protected PlaneShapeXYZ ClipPlaneMiddleStart;
        protected PlaneShapeXYZ ClipPlaneMiddleEnd;
        protected PlaneShapeXYZ ClipPlaneBottomStart;
        protected PlaneShapeXYZ ClipPlaneBottomEnd;

        public PlaneDescription MiddleStartPlane
        {
            get { return ClipPlaneMiddleStart.Plane; }
        }
        public PlaneDescription MiddleEndPlane
        {
            get { return ClipPlaneMiddleEnd.Plane; }
        }
        public PlaneDescription BottomStartPlane
        {
            get { return ClipPlaneBottomStart.Plane; }
        }
        public PlaneDescription BottomEndPlane
        {
            get { return ClipPlaneBottomEnd.Plane; }
        }

        /// <summary>
        /// The planes begin hidden and red, the PlaneShapeXYZ defaults.
        /// </summary>
        public ClipPlaneYDouble(BoundingBox bb)
        {
            ClipPlaneMiddleStart = new PlaneShapeXYZ(bb);
            ClipPlaneMiddleEnd = new PlaneShapeXYZ(bb);
            ClipPlaneBottomStart = new PlaneShapeXYZ(bb);
            ClipPlaneBottomEnd = new PlaneShapeXYZ(bb);

            // All four share Y orientation, so positions given later are Y coordinates in world
            // space.
            ClipPlaneMiddleStart.SetPlaneOrientationToYAxes();
            ClipPlaneMiddleEnd.SetPlaneOrientationToYAxes();
            ClipPlaneBottomStart.SetPlaneOrientationToYAxes();
            ClipPlaneBottomEnd.SetPlaneOrientationToYAxes();
        }

        public void Dispose()
        {
            ClipPlaneMiddleStart.Dispose();
            ClipPlaneMiddleEnd.Dispose();
            ClipPlaneBottomStart.Dispose();
            ClipPlaneBottomEnd.Dispose();
        }
        public void SetPlaneMiddleStartPosition(float pos)
		{
			ClipPlaneMiddleStart.SetPlanePosition(pos);
		}
		public void SetPlaneMiddleEndPosition(float pos)
		{
			ClipPlaneMiddleEnd.SetPlanePosition(pos);
		}
		public void SetPlaneBottomStartPosition(float pos)
		{
			ClipPlaneBottomStart.SetPlanePosition(pos);
		}
		public void SetPlaneBottomEndPosition(float pos)
		{
			ClipPlaneBottomEnd.SetPlanePosition(pos);
		}
        /// <summary>
        /// Sets start then end exactly as passed; nothing keeps s below e, so a reversed gate stays
        /// reversed.
        /// </summary>
        public void SetGateMiddlePositions(float s, float e)
        {
            SetPlaneMiddleStartPosition(s);
            SetPlaneMiddleEndPosition(e);
        }
        /// <summary>
        /// Works like SetGateMiddlePositions, for the bottom pair.
        /// </summary>
        public void SetGateBottomPositions(float s, float e)
        {
            SetPlaneBottomStartPosition(s);
            SetPlaneBottomEndPosition(e);
        }
    }
}
