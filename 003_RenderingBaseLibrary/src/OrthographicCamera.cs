/*
 * Orthographic cameras that turn the shared SceneBox into a view matrix and an orthographic
 * projection. OrthographicCameraBase supplies the plain look-at matrix. The three axis cameras
 * place the eye on the X, Y or Z side in Reset, size the projection from the box's absolute
 * coordinates on the two cross axes, and scale the view by ProjectionScale. OrthographicCamera
 * instead sizes the projection from the box extent times _zoom and offers preset and free view
 * directions. SceneBox must be set before Reset runs or either matrix is requested.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;

namespace RenderingBaseLibrary
{
    public abstract class OrthographicCameraBase : CameraBase
    {
        public override bool UseOrtho => true;

        protected Matrix4 GetNotScaledViewMatrix()
        {
            return Matrix4.LookAt(Position.X, Position.Y, Position.Z, LookAt.X, LookAt.Y, LookAt.Z, Up.X, Up.Y, Up.Z);
        }
    }

    public abstract class OrthographicProjectionCamera : OrthographicCameraBase
    {
        /// <summary>
        /// Gets or sets the scale vector used to project the view scene matrix.
        /// </summary>
        public Vector3 ProjectionScale { get; set; }

        public override Matrix4 GetViewMatrix()
        {
            var notScaled = GetNotScaledViewMatrix();

            // OpenTK multiplies row vectors, so the scale acts on world points before the look-at
            // transform. ProjectionScale defaults to the zero vector, which would collapse every
            // point, so it has to be set before drawing.
            notScaled = Matrix4.CreateScale(ProjectionScale) * notScaled;
            return notScaled;
        }

        /// <summary>
        /// Maps a window pixel, with y counted from the top, to NDC and then through the inverted
        /// projection-times-unscaled-view product. For example, on a 640x480 viewport pixel
        /// (480,120) gives x = 0.5 and y = 0.5. The result is homogeneous (the row products use x,
        /// y, 1, 1) and is not divided by W.
        /// </summary>
        public Vector4 DisplayToWorld(float winX, float winY)
        {
            float x = (2.0f * winX / ViewportWidth) - 1;
            float y = (-2.0f * winY / ViewportHeight) + 1;

            Matrix4 m = GetProjectionMatrix() * GetNotScaledViewMatrix();
            m.Invert();
            return new Vector4(m.M11 * x + m.M12 * y + m.M13 + m.M14, m.M21 * x + m.M22 * y + m.M23 + m.M24, m.M31 * x + m.M32 * y + m.M33 + m.M34, m.M41 * x + m.M42 * y + m.M43 + m.M44);
        }
    }

    public class OrthographicXCamera : OrthographicProjectionCamera
    {
        protected bool _toFlip;

        public OrthographicXCamera(bool toFlip)
        {
            _toFlip = toFlip;
        }

        public override void Reset()
        {
            LookAt = SceneBox.Center;
            Up = -Vector3.UnitY;
            // The eye sits at twice the chosen X bound, level with the center: Min (-3,-1,-2) and
            // Max (5,4,6) with flip give Position (10,1.5,2).
            if (_toFlip)
                Position = new Vector3(SceneBox.Max.X * 2, SceneBox.Center.Y, SceneBox.Center.Z);
            else
                Position = new Vector3(SceneBox.Min.X * 2, SceneBox.Center.Y, SceneBox.Center.Z);
        }

        public override Matrix4 GetProjectionMatrix()
        {
            float aspectRatio = (float)ViewportWidth / (float)ViewportHeight;
            // Half-extent example: Min (-3,-1,-2) and Max (5,4,6) give max(max(2,1), max(6,4)) =
            // 6. _zoom does not enter here.
            var maxSize = Math.Max(Math.Max(Math.Abs(SceneBox.Min.Z), Math.Abs(SceneBox.Min.Y)), Math.Max(Math.Abs(SceneBox.Max.Z), Math.Abs(SceneBox.Max.Y)));
            // The view volume is symmetric about the view axis, with half-width maxSize and
            // half-height maxSize divided by the aspect ratio. At 640x480 with maxSize 6, the
            // vertical range is -4.5 to 4.5.
            return Matrix4.CreateOrthographicOffCenter(-maxSize, maxSize, -maxSize / aspectRatio, maxSize / aspectRatio, _zNear, _zFar);
        }
    }

    public class OrthographicYCamera : OrthographicProjectionCamera
    {
        protected bool _toRoll;

        public OrthographicYCamera(bool toRoll)
        {
            _toRoll = toRoll;
        }

        public override void Reset()
        {
            LookAt = SceneBox.Center;
            Position = new Vector3(SceneBox.Center.X, SceneBox.Min.Y * 2, SceneBox.Center.Z);
            if (_toRoll)
                Up = -Vector3.UnitX;
            else
                Up = Vector3.UnitZ;
        }

        public override Matrix4 GetProjectionMatrix()
        {
            float aspectRatio = (float)ViewportWidth / (float)ViewportHeight;
            // Same sizing as the X camera, but over the X and Z coordinates, the two axes across a
            // view along Y.
            var maxSize = Math.Max(Math.Max(Math.Abs(SceneBox.Min.X), Math.Abs(SceneBox.Min.Z)), Math.Max(Math.Abs(SceneBox.Max.X), Math.Abs(SceneBox.Max.Z)));
            return Matrix4.CreateOrthographicOffCenter(-maxSize, maxSize, -maxSize / aspectRatio, maxSize / aspectRatio, _zNear, _zFar);
        }
    }

    public class OrthographicZCamera : OrthographicProjectionCamera
    {
        protected bool _toFlip;
        protected bool _toRoll;

        public OrthographicZCamera(bool toFlip, bool toRoll)
        {

            _toFlip = toFlip;
            _toRoll = toRoll;
        }

        public override void Reset()
        {
            LookAt = SceneBox.Center;
            if (_toFlip)
                Position = new Vector3(SceneBox.Center.X, SceneBox.Center.Y, SceneBox.Max.Z * 2);
            else
                Position = new Vector3(SceneBox.Center.X, SceneBox.Center.Y, SceneBox.Min.Z * 2);
            // Rolling changes the screen's up axis from -Y to -X, turning the image a quarter
            // turn.
            if (_toRoll)
                Up = -Vector3.UnitX;
            else
                Up = -Vector3.UnitY;
        }

        public override Matrix4 GetProjectionMatrix()
        {
            float aspectRatio = (float)ViewportWidth / (float)ViewportHeight;
            var maxSize = Math.Max(Math.Max(Math.Abs(SceneBox.Min.X), Math.Abs(SceneBox.Min.Y)), Math.Max(Math.Abs(SceneBox.Max.X), Math.Abs(SceneBox.Max.Y)));
            return Matrix4.CreateOrthographicOffCenter(-maxSize, maxSize, -maxSize / aspectRatio, maxSize / aspectRatio, _zNear, _zFar);
        }
    }

    public class OrthographicCamera : OrthographicCameraBase
    {
        public override void Reset()
        {
            SetYView();
        }

        public override Matrix4 GetProjectionMatrix()
        {
            float aspectRatio = ((float)ViewportWidth / (float)ViewportHeight);
            // Width is twice the largest box extent scaled by _zoom, and height follows from the
            // aspect ratio: Size (8,5,8), _zoom 1 and 640x480 give 16 by 12.
            var screenScale = Math.Max(SceneBox.Size.X, Math.Max(SceneBox.Size.Y, SceneBox.Size.Z)) * 2 * _zoom;
            return Matrix4.CreateOrthographic(screenScale, screenScale / aspectRatio, _zNear, _zFar);
        }

        public override Matrix4 GetViewMatrix()
        {
            return GetNotScaledViewMatrix();
        }

        /// <summary>
        /// Sets the view along the X axis - looking at the center of the scene from its -X side.
        /// </summary>
        public void SetXView()
        {
            LookAt = SceneBox.Center;
            // Twice the box diagonal keeps the eye outside the box: Size (8,5,8) has a diagonal of
            // about 12.4, so the eye is about 24.7 units from the center.
            Position = LookAt - Vector3.UnitX * SceneBox.Size.Length * 2;
            Up = -Vector3.UnitY;
        }

        /// <summary>
        /// Sets the view along the Y axis - looking at the center of the scene from its -Y side.
        /// </summary>
        public void SetYView()
        {
            LookAt = SceneBox.Center;
            Position = LookAt - Vector3.UnitY * SceneBox.Size.Length * 2;
            Up = Vector3.UnitZ;
        }

        /// <summary>
        /// Sets the view along the Z axis - looking at the center of the scene from its -Z side.
        /// </summary>
        public void SetZView()
        {
            LookAt = SceneBox.Center;
            Position = LookAt - Vector3.UnitZ * SceneBox.Size.Length * 2;
            Up = -Vector3.UnitY;
        }

        /// <summary>
        /// Sets the view in any given direction - looking at the center of the scene along the given direction.
        /// </summary>
        /// <param name="direction">direction of view.</param>
        /// <param name="up">new Y axis similar to camera's Up vector.</param>
        public void SetView(Vector3 direction, Vector3 up)
        {
            // Only direction is normalized, so it must be nonzero. up is stored as given and must
            // not be parallel to direction, since the look-at matrix builds its side axis from
            // their cross product.
            direction.Normalize();
            LookAt = SceneBox.Center;
            Position = LookAt - direction * SceneBox.Size.Length * 2;
            Up = up;
        }

        public SizeF GetViewportWorldSize()
        {
            Matrix4 m = GetProjectionMatrix() * GetViewMatrix();
            m.Invert();
            // NDC spans -1 to 1, so each extent is twice the length of the first three entries of
            // one column of the inverted matrix.
            float height = 2 * (float)Math.Sqrt(m.M11 * m.M11 + m.M21 * m.M21 + m.M31 * m.M31);
            float width = 2 * (float)Math.Sqrt(m.M12 * m.M12 + m.M22 * m.M22 + m.M32 * m.M32);
            return new SizeF(height, width);
        }
    }
}
