/*
 * Base for orthographic views of the volume along a fixed axis, adding a bounding-box outline and
 * a zoom that fits the data to the viewport. A subclass must put an OrthographicProjectionCamera
 * in _camera, because _orthoCamera casts it. The subclass also supplies the ray sample step and
 * the per-axis scale. SetInput runs the base setup, then sets the sample step, outline, camera
 * reset and zoom in that order. SetViewSize recomputes the zoom after each resize.
 */
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using RenderingBaseLibrary;
using RenderingBaseLibrary.Objects;
using RenderingDataBaseLibrary;

namespace RenderingSimpleVolumeLibrary
{
    public abstract class ProjectionSceneWindow : DataSceneWindow
    {
        protected BoundingBoxShape _outline;

        public ProjectionSceneWindow()
            : base()
        {
        }

        public override void Dispose()
        {
            // After the base has disposed the volume and surface, only the outline reference is
            // released.
            base.Dispose();
            if (_outline != null)
            {
                _outline = null;
            }
        }

        protected override void Render()
        {
            base.Render();
            if (_outline != null) _outline.Render();
        }

        public override void SetInput(DataGeometry dataGeometry, ColorImage input, DataGeometry cubesDataGeometry, CubesImage cubesData)
        {
            base.SetInput(dataGeometry, input, cubesDataGeometry, cubesData);

            // Must follow base.SetInput, since the step is written into the newly built volume.
            UpdateSampleStep();

            // The outline copies the new volume's bounding box, so it is rebuilt on every
            // SetInput.
            _outline = new BoundingBoxShape(_volume.BoundingBox);

            // The reset comes before SetZoom so the display-to-world mapping is measured from the
            // default view.
            _orthoCamera.Reset();
            SetZoom();
        }

        protected OrthographicProjectionCamera _orthoCamera
        {
            get { return (OrthographicProjectionCamera)_camera; }
        }

        public override void SetViewSize(int x, int y)
        {
            base.SetViewSize(x, y);
            SetZoom();
        }

        private void SetZoom()
        {
            // Maps the display corners (0,0) and (width,height) into world space. The subclass
            // turns that span into a scale against the volume's box.
            Vector4 bL = _orthoCamera.DisplayToWorld(0, 0);
            Vector4 tR = _orthoCamera.DisplayToWorld(_camera.ViewportWidth, _camera.ViewportHeight);
            _orthoCamera.ProjectionScale = ComputeTransformScale(bL, tR);
        }

        public void SetClippingPlanes(PlaneDescription startPlaneX, PlaneDescription endPlaneX,
                                      PlaneDescription startPlaneY, PlaneDescription endPlaneY,
                                      PlaneDescription startPlaneZ, PlaneDescription endPlaneZ)
        {
            // Sets all six planes on the volume and, when a surface exists, the same six on the
            // surface, so both clip alike.
            _volume.BoundXStart = startPlaneX;
            _volume.BoundXEnd = endPlaneX;
            _volume.BoundYStart = startPlaneY;
            _volume.BoundYEnd = endPlaneY;
            _volume.BoundZStart = startPlaneZ;
            _volume.BoundZEnd = endPlaneZ;

            if (_cubes != null)
            {
                _cubes.BoundXStart = startPlaneX;
                _cubes.BoundXEnd = endPlaneX;
                _cubes.BoundYStart = startPlaneY;
                _cubes.BoundYEnd = endPlaneY;
                _cubes.BoundZStart = startPlaneZ;
                _cubes.BoundZEnd = endPlaneZ;
            }
        }

        protected abstract void UpdateSampleStep();
        protected abstract Vector3 ComputeTransformScale(Vector4 bL, Vector4 tR);
    }
}
