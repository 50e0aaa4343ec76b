/*
 * Perspective camera whose field of view grows with _zoom, plus helpers that project world points
 * to window pixels. Reset views the SceneBox from beyond its max corner. WorldToDisplay and
 * CustomHelp combine GetViewMatrix and GetProjectionMatrix in OpenTK's row-vector order, while
 * WorldToDisplay2 reads the matrices back from the OpenGL context instead.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    public class PerspectiveCamera : CameraBase
    {
        public override bool UseOrtho => false;

        public PerspectiveCamera()
        {
            // These defaults give usable matrices before any SceneBox exists; Reset and
            // ResetForMinusY both need a non-null SceneBox.
            LookAt = Vector3.Zero;
            Position = Vector3.One;
            Up = -Vector3.UnitY;
        }

        public override void Reset()
        {
            LookAt = SceneBox.Center;
            Position = SceneBox.Max * 2;
            // One x (UnitZ x One) = (-1,-1,2) before normalizing, which is the Z axis with its
            // component along (1,1,1) removed.
            Up = Vector3.Cross(Vector3.One, Vector3.Cross(Vector3.UnitZ, Vector3.One)).Normalized();
        }

        public void ResetForMinusY()
        {
            LookAt = SceneBox.Center;
            Vector3 dir = Vector3.One;
            // The eye lies one box diagonal away from the center, toward -X, -Y and -Z.
            Position = SceneBox.Center - dir.Normalized() * SceneBox.Size.Length;
            Up = -Vector3.UnitY;
        }

        public override Matrix4 GetProjectionMatrix()
        {
            float aspectRatio = (ViewportWidth / (float)ViewportHeight);
            // The field of view is 40 degrees times _zoom, clamped to 1..179: _zoom 1.5 gives 60,
            // and _zoom 5 would give 200 and is held at 179.
            return Matrix4.CreatePerspectiveFieldOfView(MathHelper.DegreesToRadians(Math.Max(1f, Math.Min(179f, 40f * _zoom))), aspectRatio, _zNear, _zFar);
        }

        public override Matrix4 GetViewMatrix()
        {
            return Matrix4.LookAt(Position.X, Position.Y, Position.Z, LookAt.X, LookAt.Y, LookAt.Z, Up.X, Up.Y, Up.Z);
        }

        public PointF WorldToDisplay(Vector3 p)
        {
            Matrix4 matrix = GetViewMatrix() * GetProjectionMatrix();
            float clipX = matrix.M11 * p.X + matrix.M21 * p.Y + matrix.M31 * p.Z + matrix.M41;
            float clipY = matrix.M12 * p.X + matrix.M22 * p.Y + matrix.M32 * p.Z + matrix.M42;
            float clipW = matrix.M14 * p.X + matrix.M24 * p.Y + matrix.M34 * p.Z + matrix.M44;
            // Clip x and y are divided by the fourth (w) clip component.
            float x = clipX / clipW;
            float y = clipY / clipW;
            // Converts NDC to pixels with y pointing up; NDC 0 on a 640-wide viewport lands at x =
            // 320.
            x = (1.0f + x) * ViewportWidth / 2.0f;
            y = (1.0f + y) * ViewportHeight / 2.0f;
            return new PointF(x, y);
        }

        public PointF WorldToDisplay2(Vector3 p)
        {
            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);

            Matrix4 model;
            // Uses the matrices currently loaded in the fixed-function context, for example by
            // ApplyMatrices, not this camera's fields.
            GL.GetFloat(GetPName.ModelviewMatrix, out model);
            Matrix4 projection;
            GL.GetFloat(GetPName.ProjectionMatrix, out projection);

            var newP = Vector4.Transform(Vector4.Transform(new Vector4(p.X, p.Y, p.Z, 1), model), projection);
            Vector2 final = new Vector2(newP.X / newP.W, newP.Y / newP.W);

            var x = viewport[0] + (final.X + 1) / 2.0f * viewport[2];
            var y = viewport[1] + (final.Y + 1) / 2.0f * viewport[3];
            return new PointF(x, y);
        }

        public float CustomHelp(Vector3 p3, Vector3 direction, PointF p2)
        {
            Matrix4 matrix = GetViewMatrix() * GetProjectionMatrix();
            float k1 = (2.0f * p2.X / ViewportWidth) - 1;
            float k2 = ((p2.Y * 2) / ViewportHeight) - 1;

            float c1p1 = matrix.M11 * p3.X + matrix.M21 * p3.Y + matrix.M31 * p3.Z + matrix.M41;
            float c1p2 = matrix.M12 * p3.X + matrix.M22 * p3.Y + matrix.M32 * p3.Z + matrix.M42;
            float c1p4 = matrix.M14 * p3.X + matrix.M24 * p3.Y + matrix.M34 * p3.Z + matrix.M44;

            float c1n1 = matrix.M11 * direction.X + matrix.M21 * direction.Y + matrix.M31 * direction.Z;
            float c1n2 = matrix.M12 * direction.X + matrix.M22 * direction.Y + matrix.M32 * direction.Z;
            float c1n4 = matrix.M14 * direction.X + matrix.M24 * direction.Y + matrix.M34 * direction.Z;

            // Solves (clipX(p3) + t*clipX(direction)) / (clipW(p3) + t*clipW(direction)) = k1 for
            // t, so that p3 + t*direction falls on pixel p2 in x. The next line does the same in
            // y, and the two results are averaged. A zero denominator yields an infinite or NaN
            // result.
            float c1 = (c1p1 - k1 * c1p4) / (k1 * c1n4 - c1n1);
            float c2 = (c1p2 - k2 * c1p4) / (k2 * c1n4 - c1n2);

            return (c1 + c2) / 2.0f;
        }

    }
}
