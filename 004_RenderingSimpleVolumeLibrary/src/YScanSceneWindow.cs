/*
 * Orthographic view along Y, optionally rolled. It samples at a third of the Y spacing, clips
 * along Y only, and scales X and Z to the viewport. The roll flag goes to the camera and is also
 * kept here so the scale can pair the right world-span axes with the box axes.
 */
using System;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using RenderingBaseLibrary;
using RenderingDataBaseLibrary;

namespace RenderingSimpleVolumeLibrary
{
    public class YScanSceneWindow : ProjectionSceneWindow
    {
        /// <summary>
        /// Set once in the constructor; read only by ComputeTransformScale.
        /// </summary>
        protected bool roll;
        public YScanSceneWindow(bool toRoll)
            : base()
        {
            roll = toRoll;
            _camera = new OrthographicYCamera(toRoll);
        }

        protected override void UpdateSampleStep()
        {
            // With a Y spacing of 0.6 the step is 0.2.
            _volume.SampleStep = _volume.DataGeometry.SpacingY / 3.0f;
        }

        public void SetClippingPlanes(PlaneDescription startPlane, PlaneDescription endPlane)
        {
            _volume.BoundYStart = startPlane;
            _volume.BoundYEnd = endPlane;

            if (_cubes != null)
            {
                _cubes.BoundYStart = startPlane;
                _cubes.BoundYEnd = endPlane;
            }
        }

        protected override Vector3 ComputeTransformScale(Vector4 bL, Vector4 tR)
        {
            float[] ratio = new float[3];
            // When rolled, the box X size is compared with the world z span, Y with x and Z with
            // y. For example, a z span of 300 over a box X size of 150 gives 2.
            if (roll)
            {
                ratio[0] = (float)Math.Abs(tR[2] - bL[2]) / Math.Abs(_volume.BoundingBox.Size.X);
                ratio[1] = (float)Math.Abs(tR[0] - bL[0]) / Math.Abs(_volume.BoundingBox.Size.Y);
                ratio[2] = (float)Math.Abs(tR[1] - bL[1]) / Math.Abs(_volume.BoundingBox.Size.Z);
            }
            else
            {
                // Without roll, each box axis is compared with its own world span.
                ratio[0] = (float)Math.Abs(tR[0] - bL[0]) / Math.Abs(_volume.BoundingBox.Size.X);
                ratio[1] = (float)Math.Abs(tR[1] - bL[1]) / Math.Abs(_volume.BoundingBox.Size.Y);
                ratio[2] = (float)Math.Abs(tR[2] - bL[2]) / Math.Abs(_volume.BoundingBox.Size.Z);
            }
            // In either case the Y component stays at 1.
            if (roll) return new Vector3(ratio[0], 1.0f, ratio[2]);
            else return new Vector3(ratio[0], 1.0f, ratio[2]);
        }
    }
}
