using System.Drawing;

namespace ScreenShot
{
    /// <summary>
    /// The captured picture and the view's settings at the moment of the screenshot, as the
    /// report lists them. Public fields, as the plane and gate values are filled through out
    /// parameters.
    /// </summary>
    public class ScreenShotSettings
    {
        /// <summary>
        /// The captured picture of the view.
        /// </summary>
        public Bitmap Bmp;

        /// <summary>
        /// The view the picture shows.
        /// </summary>
        public PictureEnum Scan;

        /// <summary>
        /// 1 raycast, 2 texture, 3 surface, 0 none.
        /// </summary>
        public int RenderingMode;

        public int Threshold;
        public int Opacity;

        /// <summary>
        /// Gain in dB.
        /// </summary>
        public int Gain;

        /// <summary>
        /// TGC in dB/mm.
        /// </summary>
        public int Tgc;

        public int DefectThreshold;
        public bool IsDefect;

        /// <summary>
        /// True: the B, C, D plane positions apply; false: the gate bounds.
        /// </summary>
        public bool IsPlane;

        public float BPlane;
        public float CPlane;
        public float DPlane;

        public float BSGate;
        public float BEGate;
        public float CSGate;
        public float CEGate;
        public float DSGate;
        public float DEGate;

        public string DataSetName;
        public string FileSource;
    }
}
