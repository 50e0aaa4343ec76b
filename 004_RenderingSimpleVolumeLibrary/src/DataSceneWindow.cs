/*
 * Shows one volume, and optionally an isosurface, in an interactive scene window and forwards
 * display settings to them. SetInput builds a new Volume from the geometry and colour image, ties
 * it to the window camera, and builds MarchingCubes only when surface data is given. It then
 * reapplies the stored rendering mode. The setters for colour table, threshold, opacity, gain and
 * time-gain compensation write straight into the volume, so SetInput must have run first. Render
 * draws the base scene, then the volume, then the surface.
 */
using System;
using System.Collections.Generic;
using OpenTK;
using System.Drawing;
using RenderingBaseLibrary;
using RenderingBaseLibrary.Objects;
using RenderingDataBaseLibrary;

namespace RenderingSimpleVolumeLibrary
{
    public class DataSceneWindow : InteractedSceneWindow
    {
        /// <summary>
        /// Starts as MipRaycasting. SetInput reapplies texture or surface mode to each new volume;
        /// MIP needs no extra step because the new Volume is built in MIP mode.
        /// </summary>
        public DataRenderingMode RenderingMode { get; protected set; }

        protected DataGeometry _dataGeometry = null;
        protected ColorImage _imageData = null;
        /// <summary>
        /// Null until SetInput, which disposes and replaces it on every call.
        /// </summary>
        protected Volume _volume = null;
        /// <summary>
        /// Stays null when SetInput gets no surface data.
        /// </summary>
        protected MarchingCubes _cubes = null;

        public DataSceneWindow()
            : base()
        {
            RenderingMode = DataRenderingMode.MipRaycasting;
        }

        public override void Dispose()
        {
            // Makes this window's context current before the volume and surface created under it
            // are disposed. The geometry and image are only dropped, not disposed.
            _renderer.MakeCurrent();
            _dataGeometry = null;
            _imageData = null;

            if (_volume != null)
            {
                _volume.Dispose();
                _volume = null;
            }

            if (_cubes != null)
            {
                _cubes.Dispose();
                _cubes = null;
            }

            base.Dispose();
        }

        protected override void Render()
        {
            base.Render();
            if (_volume != null) _volume.Render();
            if (_cubes != null) _cubes.Render();
        }

        public virtual void SetInput(DataGeometry dataGeometry, ColorImage input, DataGeometry cubesDataGeometry, CubesImage cubesData)
        {
            _dataGeometry = dataGeometry;
            _imageData = input;

            // The volume's textures and shaders belong with this window's context.
            _renderer.MakeCurrent();
            if (_volume != null) _volume.Dispose();
            _volume = new Volume(_dataGeometry, _imageData, VolumeRaycastMode.MIP);
            _volume.Camera = _camera;
            _camera.SceneBox = _volume.BoundingBox;

            if (_cubes != null)
            {
                _cubes.Dispose();
                _cubes = null;
            }
            // Both surface inputs are needed. With either one missing there is no surface, so
            // surface mode draws neither object.
            if (cubesDataGeometry != null && cubesData != null)
            {
                _cubes = new MarchingCubes(cubesDataGeometry, cubesData);
                _cubes.CubesColor = Color.Gold;
            }
            if (RenderingMode == DataRenderingMode.TextureMapping) SetTextureRendering();
            else if (RenderingMode == DataRenderingMode.IsoSurface) SetSurfaceRendering();
        }

        public void SetColorTable(List<ColorMapPoint> colors)
        {
            Dictionary<float, Color> colorMap = new Dictionary<float, Color>();
            for (int i = 0; i < colors.Count; i++)
            {
                // Percent amplitudes become dictionary keys, so a repeated amplitude makes Add
                // throw, and an empty list gives an empty map.
                colorMap.Add(colors[i].AmplitudeInPercent, colors[i].CurrentColor);
            }

            _renderer.MakeCurrent();
            _volume.SetColorTable(colorMap);
        }

        public void SetThreshold(float threshold_pc)
        {
            // Converts percent to a 0–1 fraction: 45 gives 0.45 and 150 is clamped to 1.0. The
            // surface gets the same value.
            _volume.Threshold = MathHelper.Clamp(threshold_pc / 100.0f, 0.0f, 1.0f);
            if (_cubes != null) _cubes.Threshold = MathHelper.Clamp(threshold_pc / 100.0f, 0.0f, 1.0f);
        }

        public void SetOpacity(float opacity_pc)
        {
            _volume.Opacity = MathHelper.Clamp(opacity_pc / 100.0f, 0.0f, 1.0f);
        }

        public void SetGain(float gain_db)
        {
            // Converts decibels to an amplitude factor of 10^(dB/20): 20 dB gives 10, 0 dB gives 1
            // and -20 dB gives 0.1.
            _volume.Gain = (float)Math.Pow(10, gain_db / 20.0f);
        }

        /// <summary>
        /// Time-gain compensation in dB per mm of depth; the volume turns it into a gain per depth.
        /// </summary>
        public void SetTGC(float tgc_db_per_mm)
        {
            _volume.TGC = tgc_db_per_mm;
        }

        public void InvertThreshold()
        {
            // Only sets the flag; nothing shown here clears it again.
            _volume.ThDown = true;
        }

        public void SetRayCastRendering()
        {
            RenderingMode = DataRenderingMode.MipRaycasting;
            // Unlike the other mode setters, this one tolerates a missing volume, so before
            // SetInput it only records the mode.
            if (_volume != null)
            {
                _renderer.MakeCurrent();
                _volume.Mode = VolumeRaycastMode.MIP;
                _volume.Visible = true;
                if (_cubes != null) _cubes.Visible = false;
            }
        }

        public void SetTextureRendering()
        {
            RenderingMode = DataRenderingMode.TextureMapping;
            _renderer.MakeCurrent();
            _volume.Mode = VolumeRaycastMode.TextureMapping;
            _volume.Visible = true;
            if (_cubes != null) _cubes.Visible = false;
        }

        public void SetSurfaceRendering()
        {
            RenderingMode = DataRenderingMode.IsoSurface;
            // There is no context switch here because only visibility changes.
            _volume.Visible = false;
            if (_cubes != null) _cubes.Visible = true;
        }
    }
}
