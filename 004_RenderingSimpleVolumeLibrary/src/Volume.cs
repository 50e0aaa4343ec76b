/*
 * Draws a voxel image in one of two ways. The GPU path ray casts through the image by drawing the
 * faces of its bounding box with a shader. The CPU path builds three axis-aligned slice images,
 * colours them through a colour spectrum and draws them as textured quads. The constructor sets up
 * the bounds, blank slice textures and box geometry. SetColorTable builds the spectrum and calls
 * Init, which uploads the 3D and 1D textures and compiles the shaders, so it must run before the
 * volume path can draw. Render picks slices or volume from ShowSlices. Gain and TGC changes mark
 * the slices dirty so RenderSlices rebuilds them, while the ray-cast path receives them as
 * uniforms on every frame.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using RenderingBaseLibrary;
using RenderingDataBaseLibrary;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RenderingSimpleVolumeLibrary
{
    public class Volume
    {
        /// <summary>
        /// Holds the eight box corners and 24 indices for six quads, filled by InitVAO and drawn by
        /// RenderVolume.
        /// </summary>
        private VAOBuffer3 _vao;
        /// <summary>
        /// Replaced by InitShaders whenever Init runs or Mode is set; the old program is disposed
        /// first.
        /// </summary>
        private ShaderProgram _program;

        /// <summary>
        /// Holds the colour spectrum as a one-dimensional texture, bound to unit 1 for the shader.
        /// </summary>
        private Texture1D _texture1D;
        /// <summary>
        /// Holds the voxel pixels, bound to unit 0; Init recreates it after disposing any previous
        /// one.
        /// </summary>
        private Texture3D _texture3D;

        /// <summary>
        /// Null until SetColorTable runs; RenderSlices does nothing while it is null, and Init
        /// reads it.
        /// </summary>
        private ColorSpectrum _trfunc;

        /// <summary>
        /// Sets both the spectrum width and the default sample step, which is the smallest box side
        /// divided by this value.
        /// </summary>
        private int _trfuncWidth = 512;

        protected DataGeometry _dataGeometry;
        protected ColorImage _image;
        private BoundingBox _boundingBox;

        protected Color _emptyColor = Color.White;
        /// <summary>
        /// Chooses which fragment shader InitShaders loads and which mode-specific uniforms are
        /// sent.
        /// </summary>
        protected VolumeRaycastMode _mode;

        /// <summary>
        /// Sent as sample_step on every frame. The constructor derives it, but it is public and can
        /// be changed afterwards.
        /// </summary>
        public float SampleStep;

        private float _gain;

        private float _tgc;

        /// <summary>
        /// Sent as val_threshold; the constructor sets it to 0.01.
        /// </summary>
        public float Threshold;

        /// <summary>
        /// Reaches the shader as 1 or 0 through thDown, and only in MIP mode.
        /// </summary>
        public bool ThDown;

        /// <summary>
        /// RenderSlices draws nothing unless all three planes are set; a plane's IsDirty flag asks
        /// for its texture to be rebuilt.
        /// </summary>
        public PlaneDescription SliceX;
        public PlaneDescription SliceY;
        public PlaneDescription SliceZ;

        /// <summary>
        /// These are sized DimY×DimZ, DimX×DimZ and DimX×DimY with four bytes per texel, matching
        /// the layouts the UpdateSlice methods write.
        /// </summary>
        private Texture2D _textureX;
        private Texture2D _textureY;
        private Texture2D _textureZ;

        /// <summary>
        /// When false, Render returns at once, whatever ShowSlices says.
        /// </summary>
        public bool Visible;

        #region Propertie\s

        public CameraBase Camera { get; set; }

        public DataGeometry DataGeometry
        {
            get { return _dataGeometry; }
        }

        public BoundingBox BoundingBox
        {
            get { return _boundingBox; }
        }

        /// <summary>
        /// Setting the mode recompiles the shaders immediately; there is no getter.
        /// </summary>
        public VolumeRaycastMode Mode
        {
            set
            {
                _mode = value;
                InitShaders();
            }
        }

        /// <summary>
        /// Gain scales voxel values in GetValueFromColor for slices and is sent as the gain uniform
        /// for ray casting. Only the slices need marking dirty, because uniforms are resent on
        /// every frame.
        /// </summary>
        public float Gain
        {
            get { return _gain; }
            set
            {
                _gain = value;
                ForceSliceUpdate();
            }
        }

        /// <summary>
        /// Time-gain compensation in dB per mm: a value at depth d (Y, in mm from the first sample)
        /// is multiplied by 10^(TGC·d/20) as well as by the gain. Like Gain, it rebuilds the slices.
        /// </summary>
        public float TGC
        {
            get { return _tgc; }
            set
            {
                _tgc = value;
                ForceSliceUpdate();
            }
        }

        /// <summary>
        /// Converts ThDown to the integer form used for the threshold_down uniform.
        /// </summary>
        protected int thDown
        {
            get
            {
                if (ThDown) return 1;
                else return 0;
            }
        }

        /// <summary>
        /// TextureMapping mode receives 1 − Opacity as val_opacity, so the default 0 sends 1.
        /// </summary>
        public float Opacity { get; set; }

        /// <summary>
        /// The six bound planes start at the data origin and the origin plus size, so at first they
        /// span the whole volume. Their PositionInsideObject values are sent as bound_start and
        /// bound_end.
        /// </summary>
        public PlaneDescription BoundXStart { get; set; }
        public PlaneDescription BoundXEnd { get; set; }
        public PlaneDescription BoundYStart { get; set; }
        public PlaneDescription BoundYEnd { get; set; }
        public PlaneDescription BoundZStart { get; set; }
        public PlaneDescription BoundZEnd { get; set; }

        public bool ShowSlices { get; set; }

        #endregion

        /// <summary>
        /// _boundingBox must be set before SampleStep and InitVAO, which both read it. The colour
        /// spectrum, the 3D texture and the shader are not made here; SetColorTable provides them.
        /// </summary>
        public Volume(DataGeometry dataGeometry, ColorImage image, VolumeRaycastMode mode = VolumeRaycastMode.MIP)
        {
            _mode = mode;
            _gain = 1;
            Threshold = 0.01f;
            Opacity = 0;
            ShowSlices = false;

            Visible = true;

            _dataGeometry = dataGeometry;

            _image = image;
            _boundingBox = _dataGeometry.BoundingBox;

            // For a box of 100 × 200 × 50, the smallest side is 50 and the step is 50 / 512 ≈
            // 0.098.
            SampleStep = (float)Math.Min(_boundingBox.Size.X, Math.Min(_boundingBox.Size.Y, _boundingBox.Size.Z)) / _trfuncWidth;
            CreateBounds();

            _textureX = new Texture2D(_dataGeometry.DimY, _dataGeometry.DimZ);
            // Filled with zero bytes, four per texel, until a slice update writes real colours.
            _textureX.LoadFromData(new byte[_dataGeometry.DimY * _dataGeometry.DimZ * 4]);

            _textureY = new Texture2D(_dataGeometry.DimX, _dataGeometry.DimZ);
            _textureY.LoadFromData(new byte[_dataGeometry.DimX * _dataGeometry.DimZ * 4]);

            _textureZ = new Texture2D(_dataGeometry.DimX, _dataGeometry.DimY);
            _textureZ.LoadFromData(new byte[_dataGeometry.DimX * _dataGeometry.DimY * 4]);

            InitVAO();
        }

        #region Helper methods

        /// <summary>
        /// Places each start plane at the origin on its axis and each end plane at the origin plus
        /// the data size on that axis.
        /// </summary>
        private void CreateBounds()
        {
            BoundXStart = new PlaneDescription(_dataGeometry.OriginX);
            BoundXEnd = new PlaneDescription(_dataGeometry.OriginX);
            BoundYStart = new PlaneDescription(_dataGeometry.OriginY);
            BoundYEnd = new PlaneDescription(_dataGeometry.OriginY);
            BoundZStart = new PlaneDescription(_dataGeometry.OriginZ);
            BoundZEnd = new PlaneDescription(_dataGeometry.OriginZ);

            #region Init OBJECT - WORLD coordinates

            BoundXStart.PositionInWorld = _dataGeometry.OriginX;
            BoundXEnd.PositionInWorld = _dataGeometry.OriginX + _dataGeometry.SizeX;

            BoundYStart.PositionInWorld = _dataGeometry.OriginY;
            BoundYEnd.PositionInWorld = _dataGeometry.OriginY + _dataGeometry.SizeY;

            BoundZStart.PositionInWorld = _dataGeometry.OriginZ;
            BoundZEnd.PositionInWorld = _dataGeometry.OriginZ + _dataGeometry.SizeZ;

            #endregion
        }

        /// <summary>
        /// Corners 0–3 lie on the z = max face and 4–7 on the z = min face. The texture coordinate
        /// of each corner is its position in the box scaled to 0..1 per axis. Each face's indices
        /// run counter-clockwise when seen from outside the box.
        /// </summary>
        protected void InitVAO()
        {
            _vao = new VAOBuffer3(8);
            _vao.ResetIndicesCapacity(24);

            // здесь устанавливаются индексы массива вершин
            uint[] indices = {
                             // front
                             0, 1, 2, 3, 
                             // right
                             1, 5, 6, 2,
                             // back
                             5, 4, 7, 6,
                             // left
                             4, 0, 3, 7,
                             // top
                             3, 2, 6, 7,
                             // bottom
                             4, 5, 1, 0 };

            for (int i = 0; i < indices.Length; i++)
            {
                // The indices are copied one by one into the buffer's own array, sized to 24 by
                // ResetIndicesCapacity.
                _vao.Indices[i] = indices[i];
            }

            float xmin = _boundingBox.Min.X;
            float ymin = _boundingBox.Min.Y;
            float zmin = _boundingBox.Min.Z;

            float xmax = _boundingBox.Max.X;
            float ymax = _boundingBox.Max.Y;
            float zmax = _boundingBox.Max.Z;

            // здесь устанавливаются координаты вершин
            Vector3[] vertices = {
                                new Vector3(xmin, ymin, zmax),
                                new Vector3(xmax, ymin, zmax),
                                new Vector3(xmax, ymax, zmax),
                                new Vector3(xmin, ymax, zmax),
                                new Vector3(xmin, ymin, zmin),
                                new Vector3(xmax, ymin, zmin),
                                new Vector3(xmax, ymax, zmin),
                                new Vector3(xmin, ymax, zmin) 
                            };

            for (int i = 0; i < vertices.Length; i++)
            {
                _vao.Vertices[i] = vertices[i];
                for (int j = 0; j < 3; j++)
                {
                    // VerticesData is flat, three floats per vertex, so corner i's axis j sits at
                    // 3·i + j.
                    _vao.VerticesData[3 * i + j] = (float)vertices[i][j];
                }
            }

            // здесь устанавливаются текурные координаты
            Vector3[] texcoord = {
                                new Vector3(0,0,1),
                                new Vector3(1,0,1),
                                new Vector3(1,1,1),
                                new Vector3(0,1,1),
                                new Vector3(0,0,0),
                                new Vector3(1,0,0),
                                new Vector3(1,1,0),
                                new Vector3(0,1,0) };

            for (int i = 0; i < texcoord.Length; i++)
            {
                _vao.TexCoords[i] = texcoord[i];
                for (int j = 0; j < 3; j++)
                {
                    // Uses the same flat layout as the vertices, three floats per corner.
                    _vao.TexCoordsData[3 * i + j] = (float)texcoord[i][j];
                }
            }
        }

        /// <summary>
        /// Replacing the colours calls Init, which also re-uploads the 3D texture and recompiles
        /// the shaders, not just the 1D spectrum.
        /// </summary>
        public void SetColorTable(Dictionary<float, Color> colors)
        {
            _trfunc = new ColorSpectrum(_trfuncWidth, colors);

            Init();
        }

        #endregion


        /// <summary>
        /// Old textures are disposed before new ones are made, so repeated calls do not pile up GL
        /// textures. It reads _trfunc, so the spectrum must exist first.
        /// </summary>
        public void Init()
        {
            _vao.Init(false);

            if (_texture3D != null) _texture3D.Dispose();
            _texture3D = new Texture3D(_dataGeometry.DimX, _dataGeometry.DimY, _dataGeometry.DimZ);
            _texture3D.LoadFromData(_image.Pixels);

            if (_texture1D != null) _texture1D.Dispose();
            _texture1D = new Texture1D(_trfunc.Dim);
            _texture1D.LoadFromData(_trfunc.Pixels);

            InitShaders();
        }


        /// <summary>
        /// Slices and volume are exclusive: when ShowSlices is true the ray-cast path is skipped
        /// entirely.
        /// </summary>
        public void Render()
        {
            if (!Visible) return;
            if (ShowSlices)
            {
                RenderSlices();
                return;
            }
            RenderVolume();
        }


        /// <summary>
        /// _vao is disposed without a check because the constructor always creates it. The others
        /// may still be null if Init never ran.
        /// </summary>
        public void Dispose()
        {
            _vao.Dispose();

            if (_program != null) _program.Dispose();
            if (_texture3D != null) _texture3D.Dispose();
            if (_texture1D != null) _texture1D.Dispose();
            if (_textureX != null) _textureX.Dispose();
            if (_textureY != null) _textureY.Dispose();
            if (_textureZ != null) _textureZ.Dispose();
        }


        /// <summary>
        /// Shader files are read from a shaders folder under the application's base directory. The
        /// vertex shader is the same in both modes; only the fragment shader depends on _mode.
        /// </summary>
        protected void InitShaders()
        {
            if (_program != null) _program.Dispose();
            _program = new ShaderProgram();

            string path = AppDomain.CurrentDomain.BaseDirectory;

            Shader vertexShader = new Shader(ShaderType.VertexShader);
            vertexShader.LoadFromFile(Path.Combine(path, "shaders", "volume_raycast.vs"));
            _program.AttachShader(vertexShader);

            Shader shader = new Shader(ShaderType.FragmentShader);

            switch (_mode)
            {
                case VolumeRaycastMode.MIP:
                    shader.LoadFromFile(Path.Combine(path, "shaders", "volume_raycast_mip.fs"));
                    break;
                case VolumeRaycastMode.TextureMapping:
                    shader.LoadFromFile(Path.Combine(path, "shaders", "volume_raycast_texture.fs"));
                    break;
            }

            _program.AttachShader(shader);

            _program.Link();
        }


        /// <summary>
        /// Sends the camera, tuning values and bounds to the active program on every frame, so
        /// Camera must be set before rendering. It binds the 3D texture to unit 0 and the spectrum
        /// to unit 1, then leaves unit 0 active.
        /// </summary>
        protected void UpdateUniforms()
        {
            if (_program == null) return;

            _program.SetUniform("eye_position", Camera.Position);
            _program.SetUniform("is_ortho", Camera.UseOrtho ? 1 : 0);
            _program.SetUniform("ray_direction", Camera.Direction.Normalized());

            // The empty colour is packed in A, R, G, B order, each byte scaled to 0..1.
            _program.SetUniform("empty_color", new Vector4(_emptyColor.A / 255.0f, _emptyColor.R / 255.0f, _emptyColor.G / 255.0f, _emptyColor.B / 255.0f));

            _program.SetUniform("sample_step", SampleStep);
            _program.SetUniform("gain", _gain);
            _program.SetUniform("tgc", _tgc);
            _program.SetUniform("val_threshold", Threshold);

            if (_mode == VolumeRaycastMode.MIP)
            {
                _program.SetUniform("threshold_down", thDown);
            }

            if (_mode == VolumeRaycastMode.TextureMapping)
            {
                _program.SetUniform("val_opacity", 1 - Opacity);
            }

            _program.SetUniform("box_size", _boundingBox.Size);

            // The bounds are sent in object space (PositionInsideObject), not world space, so the
            // shader can compare them with positions inside the box.
            _program.SetUniform("bound_start", new Vector3(BoundXStart.PositionInsideObject, BoundYStart.PositionInsideObject, BoundZStart.PositionInsideObject));
            _program.SetUniform("bound_end", new Vector3(BoundXEnd.PositionInsideObject, BoundYEnd.PositionInsideObject, BoundZEnd.PositionInsideObject));

            if (_texture3D != null && _texture1D != null)
            {
                GL.ActiveTexture(TextureUnit.Texture0);
                _texture3D.Bind();
                _program.SetUniform("volume_texunit", 0);

                GL.ActiveTexture(TextureUnit.Texture1);
                _texture1D.Bind();
                _program.SetUniform("trfunc_texunit", 1);

                GL.ActiveTexture(TextureUnit.Texture0);
            }
        }

        protected float GetValueFromColor(byte r, byte g, byte b, byte a, float depthGain)
        {
            // Packs the four bytes into one integer with alpha highest and blue lowest, applies
            // the gain and the TGC's depthGain, then divides by 65535. With only g = 1 and both
            // gains 1 this gives 256 / 65535, about 0.0039. Results above 1 are clamped to 1 so
            // the colour table lookup stays in range.
            float value = (((a << 24) | (r << 16) | (g << 8) | b)*Gain*depthGain)/65535.0f;
            if(value>1.0f) value = 1.0f;
            return value;
        }

        /// <summary>
        /// The TGC's factor for voxel layer y, 10^(TGC·d/20) with the depth d = y · SpacingY.
        /// </summary>
        private float DepthGain(int y)
        {
            // A TGC of zero returns exactly 1 without calling Math.Pow. For TGC 0.5, SpacingY 0.2
            // and y = 100, the depth is 20 mm and the factor is 10^(0.5·20/20) ≈ 3.16.
            return _tgc == 0 ? 1 : (float)Math.Pow(10, _tgc * y * _dataGeometry.SpacingY / 20.0);
        }

        /// <summary>
        /// DepthGain for each voxel layer, for the slices that cross them all.
        /// </summary>
        private float[] DepthGains()
        {
            // Computes one factor per Y layer once per slice rebuild, instead of once per voxel.
            float[] gains = new float[_dataGeometry.DimY];
            for (int y = 0; y < gains.Length; y++)
            {
                gains[y] = DepthGain(y);
            }
            return gains;
        }

        /// <summary>
        /// Only marks the planes; the textures are rebuilt on the next RenderSlices, and null
        /// planes are skipped.
        /// </summary>
        private void ForceSliceUpdate()
        {
            if (SliceX != null) SliceX.IsDirty = true;
            if (SliceY != null) SliceY.IsDirty = true;
            if (SliceZ != null) SliceZ.IsDirty = true;
        }
        /// <summary>
        /// Rebuilds the X slice only when it is dirty. If the plane lies outside [0, SizeX), it
        /// returns with the flag still set and the texture unchanged.
        /// </summary>
        private void UpdateSliceX()
        {
            if (!SliceX.IsDirty) return;
            float pos = SliceX.PositionInsideObject;
            if (pos < 0 || pos >= DataGeometry.SizeX) return;
            // Math.Round rounds halves to even: a position of 3.0 with spacing 0.4 gives 7.5,
            // which becomes voxel 8. Rounding can reach DimX, so the next line clamps it.
            int x = (int)Math.Round(pos / _dataGeometry.SpacingX);
            if (x >= _dataGeometry.DimX) x = _dataGeometry.DimX - 1;
            byte[] bytes = new byte[_dataGeometry.DimY * _dataGeometry.DimZ * 4];
            // Y varies across this slice, so each column j needs its own depth factor.
            float[] depthGains = DepthGains();
            for (int i = 0; i < _dataGeometry.DimZ; i++)
            {
                for (int j = 0; j < DataGeometry.DimY; j++)
                {
                    // Voxels are stored with X varying fastest, then Y, then Z, four bytes each,
                    // read here as r, g, b, a.
                    int ind = i * _dataGeometry.DimY * _dataGeometry.DimX + j * _dataGeometry.DimX + x;
                    float value = GetValueFromColor(_image.Pixels[ind * 4], _image.Pixels[ind * 4 + 1], _image.Pixels[ind * 4 + 2], _image.Pixels[ind * 4 + 3], depthGains[j]);
                    // The texel index puts Y along the texture's width and Z along its height,
                    // matching the DimY × DimZ texture.
                    int i2 = i * _dataGeometry.DimY + j;
                    Color col = _trfunc.GetColor(value);
                    bytes[i2 * 4] = col.R;
                    bytes[i2 * 4 + 1] = col.G;
                    bytes[i2 * 4 + 2] = col.B;
                    bytes[i2 * 4 + 3] = col.A;
                }
            }
            _textureX.UpdateFromData(bytes);
            SliceX.IsDirty = false;
        }

        private void UpdateSliceY()
        {
            if (!SliceY.IsDirty) return;
            float pos = SliceY.PositionInsideObject;
            if (pos < 0 || pos >= DataGeometry.SizeY) return;
            // The same rounding and clamping as for X, applied to the Y spacing and DimY.
            int y = (int)Math.Round(pos / _dataGeometry.SpacingY);
            if (y >= _dataGeometry.DimY) y = _dataGeometry.DimY - 1;
            byte[] bytes = new byte[_dataGeometry.DimX * _dataGeometry.DimZ * 4];
            // The whole slice lies at one depth, so a single factor serves every voxel.
            float depthGain = DepthGain(y);
            for (int i = 0; i < _dataGeometry.DimZ; i++)
            {
                for (int j = 0; j < _dataGeometry.DimX; j++)
                {
                    // The same X-fastest layout with y fixed; the output rows run along Z and the
                    // columns along X.
                    int ind = i * _dataGeometry.DimY * _dataGeometry.DimX + y * _dataGeometry.DimX + j;
                    float value = GetValueFromColor(_image.Pixels[ind * 4], _image.Pixels[ind * 4 + 1], _image.Pixels[ind * 4 + 2], _image.Pixels[ind * 4 + 3], depthGain);
                    int i2 = i * _dataGeometry.DimX + j;
                    Color col = _trfunc.GetColor(value);
                    bytes[i2 * 4] = col.R;
                    bytes[i2 * 4 + 1] = col.G;
                    bytes[i2 * 4 + 2] = col.B;
                    bytes[i2 * 4 + 3] = col.A;
                }
            }
            _textureY.UpdateFromData(bytes);
            SliceY.IsDirty = false;
        }

        private void UpdateSliceZ()
        {
            if (!SliceZ.IsDirty) return;
            float pos = SliceZ.PositionInsideObject;
            if (pos < 0 || pos >= DataGeometry.SizeZ) return;
            // The same rounding and clamping as for X, applied to the Z spacing and DimZ.
            int z = (int)Math.Round(pos / _dataGeometry.SpacingZ);
            if (z >= _dataGeometry.DimZ) z = _dataGeometry.DimZ - 1;
            byte[] bytes = new byte[_dataGeometry.DimX * _dataGeometry.DimY * 4];
            // Rows i are Y layers here, so each row takes the factor for its own depth.
            float[] depthGains = DepthGains();
            for (int i = 0; i < _dataGeometry.DimY; i++)
            {
                for (int j = 0; j < _dataGeometry.DimX; j++)
                {
                    // z is fixed, so consecutive voxels of a row are adjacent in the image.
                    int ind = z * _dataGeometry.DimY * _dataGeometry.DimX + i * _dataGeometry.DimX + j;
                    float value = GetValueFromColor(_image.Pixels[ind * 4], _image.Pixels[ind * 4 + 1], _image.Pixels[ind * 4 + 2], _image.Pixels[ind * 4 + 3], depthGains[i]); ;
                    int i2 = i * _dataGeometry.DimX + j;
                    Color col = _trfunc.GetColor(value);
                    bytes[i2 * 4] = col.R;
                    bytes[i2 * 4 + 1] = col.G;
                    bytes[i2 * 4 + 2] = col.B;
                    bytes[i2 * 4 + 3] = col.A;
                }
            }
            _textureZ.UpdateFromData(bytes);
            SliceZ.IsDirty = false;
        }

        /// <summary>
        /// Rebuilds any dirty slice textures, then draws each as a quad at the plane's world
        /// position. Lighting and culling are off so both sides of a slice show, and alpha blending
        /// lets the spectrum's alpha make texels see-through. Afterwards CullFace and Lighting are
        /// switched back on regardless of their earlier state.
        /// </summary>
        private void RenderSlices()
        {
            if (_trfunc == null || _image == null || SliceX == null || SliceY == null || SliceZ == null) return;

            UpdateSliceX();
            UpdateSliceY();
            UpdateSliceZ();

            GL.Disable(EnableCap.Lighting);
            GL.Disable(EnableCap.CullFace);
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            if (_textureX != null)
            {
                float x = SliceX.PositionInWorld;

                _textureX.Bind();
                GL.Color4(Color.White);
                GL.Begin(PrimitiveType.Quads);
                // Texture u runs along Y and v along Z, matching the texel order written by
                // UpdateSliceX.
                GL.TexCoord2(0, 0);
                GL.Vertex3(new Vector3(x, BoundingBox.Min.Y, BoundingBox.Min.Z));
                GL.TexCoord2(1, 0);
                GL.Vertex3(new Vector3(x, BoundingBox.Max.Y, BoundingBox.Min.Z));
                GL.TexCoord2(1, 1);
                GL.Vertex3(new Vector3(x, BoundingBox.Max.Y, BoundingBox.Max.Z));
                GL.TexCoord2(0, 1);
                GL.Vertex3(new Vector3(x, BoundingBox.Min.Y, BoundingBox.Max.Z));
                GL.End();
                _textureX.UnBind();
            }

            if (_textureY != null)
            {
                float y = SliceY.PositionInWorld;

                _textureY.Bind();
                GL.Color4(Color.White);
                GL.Begin(PrimitiveType.Quads);
                // Texture u runs along X and v along Z, as in UpdateSliceY.
                GL.TexCoord2(0, 0);
                GL.Vertex3(new Vector3(BoundingBox.Min.X, y, BoundingBox.Min.Z));
                GL.TexCoord2(1, 0);
                GL.Vertex3(new Vector3(BoundingBox.Max.X, y, BoundingBox.Min.Z));
                GL.TexCoord2(1, 1);
                GL.Vertex3(new Vector3(BoundingBox.Max.X, y, BoundingBox.Max.Z));
                GL.TexCoord2(0, 1);
                GL.Vertex3(new Vector3(BoundingBox.Min.X, y, BoundingBox.Max.Z));
                GL.End();
                _textureY.UnBind();
            }

            if (_textureZ != null)
            {
                float z = SliceZ.PositionInWorld;

                _textureZ.Bind();
                GL.Color4(Color.White);
                GL.Begin(PrimitiveType.Quads);
                // Texture u runs along X and v along Y, as in UpdateSliceZ.
                GL.TexCoord2(0, 0);
                GL.Vertex3(new Vector3(BoundingBox.Min.X, BoundingBox.Min.Y, z));
                GL.TexCoord2(1, 0);
                GL.Vertex3(new Vector3(BoundingBox.Max.X, BoundingBox.Min.Y, z));
                GL.TexCoord2(1, 1);
                GL.Vertex3(new Vector3(BoundingBox.Max.X, BoundingBox.Max.Y, z));
                GL.TexCoord2(0, 1);
                GL.Vertex3(new Vector3(BoundingBox.Min.X, BoundingBox.Max.Y, z));
                GL.End();
                _textureZ.UnBind();
            }           


            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.Texture2D);
            GL.Enable(EnableCap.CullFace);
            GL.Enable(EnableCap.Lighting);
        }

        /// <summary>
        /// Draws the box faces with back faces culled, so the shader runs once per covered pixel on
        /// the faces toward the camera. UpdateUniforms runs after Enable, so camera and gain
        /// changes reach the shader without recompiling. Lighting is turned back on at the end, but
        /// culling stays enabled.
        /// </summary>
        private void RenderVolume()
        {
            GL.Enable(EnableCap.CullFace);
            GL.CullFace(CullFaceMode.Back);
            GL.Disable(EnableCap.Lighting);

            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);

            _program.Enable();
            UpdateUniforms();

            GL.EnableClientState(ArrayCap.VertexArray);
            GL.EnableClientState(ArrayCap.TextureCoordArray);

            _vao.ApplyVertexPointer();
            _vao.ApplyTexCoordPointer();

            // The 24 indices form six quads, one per face.
            _vao.DrawElements(PrimitiveType.Quads);

            GL.DisableClientState(ArrayCap.VertexArray);
            GL.DisableClientState(ArrayCap.TextureCoordArray);

            if (_texture3D != null && _texture1D != null)
            {
                // The textures are unbound only when both exist, the same condition under which
                // UpdateUniforms bound them.
                _texture3D.UnBind();
                _texture1D.UnBind();
            }

            _program.Disable();

            GL.Enable(EnableCap.Lighting);
        }

    }
}
