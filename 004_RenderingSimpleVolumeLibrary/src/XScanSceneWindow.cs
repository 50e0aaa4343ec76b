/*
 * Orthographic view along X. It samples the volume at a third of the X voxel spacing, clips along
 * X only, and scales the Y and Z axes to the viewport.
 */
using System;
using OpenTK;
using RenderingBaseLibrary;
using RenderingDataBaseLibrary;

namespace RenderingSimpleVolumeLibrary
{
    public class XScanSceneWindow : ProjectionSceneWindow
    {
        public XScanSceneWindow(bool toFlip)
            : base()
        {
            _camera = new OrthographicXCamera(toFlip);
        }

        protected override void UpdateSampleStep()
        {
            // With an X spacing of 0.3 the step is 0.1, which is three samples per voxel.
            _volume.SampleStep = _volume.DataGeometry.SpacingX / 3.0f;
        }

        public void SetClippingPlanes(PlaneDescription startPlane, PlaneDescription endPlane)
        {
            _volume.BoundXStart = startPlane;
            _volume.BoundXEnd = endPlane;

            if (_cubes != null)
            {
                _cubes.BoundXStart = startPlane;
                _cubes.BoundXEnd = endPlane;
            }
        }

        protected override Vector3 ComputeTransformScale(Vector4 bL, Vector4 tR)
        {
            float[] ratio = new float[3];
            // Each ratio is the visible world span over the box size. A Y span of 200 over a box
            // 100 high gives 2, while the X component is kept at 1.
            ratio[0] = (float)Math.Abs(tR[0] - bL[0]) / Math.Abs(_volume.BoundingBox.Size.X);
            ratio[1] = (float)Math.Abs(tR[1] - bL[1]) / Math.Abs(_volume.BoundingBox.Size.Y);
            ratio[2] = (float)Math.Abs(tR[2] - bL[2]) / Math.Abs(_volume.BoundingBox.Size.Z);
            return new Vector3(1.0f, ratio[1], ratio[2]);
        }
    }
}
