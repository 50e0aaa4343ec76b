using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace RenderingBaseLibrary
{
    /// <summary>
    /// A base class providing fundamental operations for viewing models from different cameras.
    /// </summary>
    ///<remarks>
    /// Concrete camera classes provide perspective and orthographic projections. Orthographic projections
    /// are provided through <seealso cref="OrthographicCamera"/> and related classes, while
    /// <seealso cref="PerspectiveCamera"/> class provides traditional perspective projections.
    ///</remarks>
    public abstract class CameraBase
    {
        /// <summary>
        /// Viewing camera position in the world.
        /// </summary>
        public Vector3 Position { get; protected set; }

        /// <summary>
        /// Viewing camera up direction in the world.
        /// </summary>
        public Vector3 Up { get; protected set; }

        /// <summary>
        /// Viewing camera target position in the world.
        /// </summary>
        public Vector3 LookAt { get; protected set; }

        /// <summary>
        /// Gets the camera direction.
        /// </summary>
        public Vector3 Direction => LookAt - Position;

        /// <summary>
        /// The projections shown here use the _zNear and _zFar fields rather than these constants.
        /// </summary>
        protected const float Z_NEAR = 1.0f;
        protected const float Z_FAR = 50000f;

        /// <summary>
        /// This parameter determines whether renderers use this camera
        /// with an orthographic mode or a perspective mode.
        /// </summary>
        public abstract bool UseOrtho { get; }

        /// <summary>
        /// Resets the camera directions and position to the best view for the displayed scene.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Provide the projection matrix for the camera.
        /// </summary>
        public abstract Matrix4 GetProjectionMatrix();

        /// <summary>
        /// Provide the view matrix for the camera.
        /// </summary>
        public abstract Matrix4 GetViewMatrix();

        /// <summary>
        /// Current viewport width in pixels.
        /// </summary>
        public int ViewportWidth { get; set; }

        /// <summary>
        /// Current viewport height in pixels.
        /// </summary>
        public int ViewportHeight { get; set; }

        /// <summary>
        /// Current rendered scene bounding box.
        /// </summary>
        public BoundingBox SceneBox { get; set; }
        protected float _zNear = 1f;
        protected float _zFar = 50000f;
        protected float _zoom = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraBase"/>.
        /// Use <see cref="PerspectiveCamera"/> or <see cref="OrthographicCamera"/> to create one.
        /// </summary>
        public CameraBase()
        {
            ViewportWidth = 640;
            ViewportHeight = 480;
        }

        /// <summary>
        /// Sets depth testing with Lequal, back-face culling and smooth shading on the current
        /// context.
        /// </summary>
        public void Init3DViewport()
        {
            GL.Enable(EnableCap.DepthTest);
            GL.DepthFunc(DepthFunction.Lequal);
            GL.Enable(EnableCap.CullFace);
            GL.CullFace(CullFaceMode.Back);
            GL.ShadeModel(ShadingModel.Smooth);
        }

        /// <summary>
        /// Initializes the viewport with the current settings.
        /// </summary>
        public void ActivateViewport()
        {
            GL.Viewport(0, 0, ViewportWidth, ViewportHeight);

            // Write masks are saved because glClear honours them. They are forced on for the clear
            // and restored afterwards.
            var colorWriteMask = new[] { false, false, false, false };
            GL.GetBoolean(GetPName.ColorWritemask, colorWriteMask);

            GL.GetBoolean(GetPName.DepthWritemask, out var depthWriteMask);

            GL.GetBoolean(GetPName.StencilWritemask, out var stencilWriteMask);

            GL.ColorMask(true, true, true, true);

            GL.DepthMask(true);
            // Enables stencil writes for bit 0 only.
            GL.StencilMask(1);

            // The scissor test stays enabled after return, clipped to the viewport rectangle.
            GL.Enable(EnableCap.ScissorTest);
            GL.Scissor(0, 0, ViewportWidth, ViewportHeight);

            GL.ClearColor(Color.Transparent);
            GL.ClearDepth(1);
            GL.ClearStencil(0);
            // Only colour and depth are cleared. The stencil clear value is set but not used here.
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            GL.ColorMask(colorWriteMask[0], colorWriteMask[1], colorWriteMask[2], colorWriteMask[3]);
            GL.DepthMask(depthWriteMask);
            // The saved stencil mask was read as a bool, so this writes 1 or 0.
            GL.StencilMask(Convert.ToUInt32(stencilWriteMask));

        }

        /// <summary>
        /// Applies the projection and view matrices to the OpenGL context. Should be called before drawing anything to the viewport.
        /// </summary>
        public void ApplyMatrices()
        {
            // Identity loads into whichever mode was current. Both matrices are then fully
            // replaced.
            GL.LoadIdentity();
            GL.MatrixMode(MatrixMode.Projection);
            Matrix4 projection = GetProjectionMatrix();
            GL.LoadMatrix(ref projection);
            GL.MatrixMode(MatrixMode.Modelview);
            Matrix4 modelView = GetViewMatrix();
            GL.LoadMatrix(ref modelView);
        }

        /// <summary>
        /// Performs zooming operation on the scene (logarithmic view normalized zoom)
        /// </summary>
        /// <param name="offset">zoom size.</param>
        public void Zoom(float offset)
        {
            // Multiplicative zoom: an offset of 4 scales it by 1.1.
            _zoom *= 1f + 0.025f * offset;

            Vector3 dir = (Position - LookAt);
            float eyeDistance = dir.Length / 50.0f;
            // Moves the eye along the view line by offset/50 of its distance. At distance 100 an
            // offset of 1 moves 2 units outward, and an offset of -50 lands on LookAt.
            Position += dir.Normalized() * offset * eyeDistance;
        }

        /// <summary>
        /// Performs translation operation on the scene
        /// </summary>
        /// <param name="relativePosX">relative X position of the new scene origin of rotation.</param>
        /// <param name="relativePosY">relative Y position of the new scene origin of rotation.</param>
        public void Translate(float relativePosX, float relativePosY)
        {
            Vector3 dir = (Position - LookAt);
            // Screen-horizontal axis, perpendicular to both Up and the view line.
            Vector3 ZX = (Vector3.Cross(Up, dir)).Normalized();
            Vector3 shiftX = ZX * relativePosX;
            Vector3 shiftY = Up * relativePosY;

            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            float scale;
            // Scale is the eye distance over the smaller viewport side, read from GL. At distance
            // 480 on a 640x480 viewport, one unit of input moves one world unit.
            if (viewport[2] > viewport[3])
                scale = (dir / viewport[3]).Length;
            else
                scale = (dir / viewport[2]).Length;

            Vector3 newPos = (shiftX + shiftY) * scale;
            Position += newPos;
            // Both points shift by the same vector, so the view direction and distance are
            // unchanged.
            LookAt += newPos;
        }

        /// <summary>
        /// Angles are in degrees. Roll, pitch and yaw are applied in that order, each recomputing
        /// the direction from the current state.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            xAngle = MathHelper.DegreesToRadians(xAngle);
            yAngle = MathHelper.DegreesToRadians(yAngle);
            zAngle = MathHelper.DegreesToRadians(zAngle);

            if(Math.Abs(zAngle) > 0f)
            {
                Vector3 dir = (Position - LookAt);
                Vector3 ZX = Vector3.Cross(Up, dir);
                // Roll turns Up toward the side axis about the view line.
                Vector3 newUp = ZX.Normalized() * (float)Math.Sin(zAngle) + Up * (float)Math.Cos(zAngle);
                Up = newUp.Normalized();
            }
            if (Math.Abs(xAngle) > 0f)
            {
                Vector3 dir = (Position - LookAt);
                float dn = dir.Length;
                Vector3 ZX = Vector3.Cross(Up, dir);
                Vector3 zx = ZX.Normalized();
                dir.Normalize();
                // Pitch tilts the direction toward Up while keeping distance dn. Up is rebuilt
                // from the new direction to stay perpendicular to it.
                Vector3 newDir = dir * (float)Math.Cos(xAngle) + Up * (float)Math.Sin(xAngle);
                Position = LookAt + dn * newDir;

                Vector3 newUp = Vector3.Cross(newDir, zx);
                Up = newUp.Normalized();
            }
            if (Math.Abs(yAngle) > 0f)
            {
                Vector3 dir = (Position - LookAt);
                float dn = dir.Length;
                Vector3 ZX = Vector3.Cross(Up, dir);
                Vector3 zx = ZX.Normalized();
                dir.Normalize();
                // Yaw turns about Up, so Up itself is unchanged.
                Vector3 newDir = dir * (float)Math.Cos(yAngle) + zx * (float)Math.Sin(yAngle);
                Position = LookAt + dn * newDir;
            }
        }
    }
}
