/*
 * Orthographic view along Z, with flip and roll passed to its camera. It samples at a third of the
 * Z spacing, clips along Z only, and scales X and Y to the viewport.
 */
using System;
using OpenTK;
using RenderingBaseLibrary;
using RenderingDataBaseLibrary;

namespace RenderingSimpleVolumeLibrary
{
    public class ZScanSceneWindow : ProjectionSceneWindow
    {
        protected bool roll;
        public ZScanSceneWindow(bool toFlip, bool toRoll)
            : base()
        {
            roll = toRoll;
            _camera = new OrthographicZCamera(toFlip, toRoll);
        }

        protected override void UpdateSampleStep()
        {
            // With a Z spacing of 0.6 the step is 0.2, which is three samples per voxel.
            _volume.SampleStep = _volume.DataGeometry.SpacingZ / 3.0f;
        }

        public void SetClippingPlanes(PlaneDescription startPlane, PlaneDescription endPlane)
        {
            _volume.BoundZStart = startPlane;
            _volume.BoundZEnd = endPlane;

            if (_cubes != null)
            {
                _cubes.BoundZStart = startPlane;
                _cubes.BoundZEnd = endPlane;
            }
        }

        protected override Vector3 ComputeTransformScale(Vector4 bL, Vector4 tR)
        {
            float[] ratio = new float[3];
            // Each ratio is the visible world span over the box size on that axis. An X span of 50
            // over a box 100 wide gives 0.5, and Z is left at 1 in the result.
            ratio[0] = (float)Math.Abs(tR[0] - bL[0]) / Math.Abs(_volume.BoundingBox.Size.X);
            ratio[1] = (float)Math.Abs(tR[1] - bL[1]) / Math.Abs(_volume.BoundingBox.Size.Y);
            ratio[2] = (float)Math.Abs(tR[2] - bL[2]) / Math.Abs(_volume.BoundingBox.Size.Z);
            return new Vector3(ratio[0], ratio[1], 1.0f);
        }
    }
}
