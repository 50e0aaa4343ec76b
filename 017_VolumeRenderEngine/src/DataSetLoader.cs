using DataSetLoading;

namespace VolumeRenderEngine
{
    /// <summary>
    /// Hands a read data set on to the rendering context: the samples, the cube grid and the
    /// geometry as the reader gave them, with the samples' bit count.
    /// </summary>
    public class DataSetLoader
    {
        /// <summary>The samples, x fastest, then y, then z.</summary>
        public ushort[] UshortData { get; protected set; }
        /// <summary>The samples of the coarser grid the iso-surface is built from.</summary>
        public ushort[] CubesData { get; protected set; }
        /// <summary>
        /// Significant bits of the samples. A reader that gives no count (-1) gets the bits its
        /// largest sample needs.
        /// </summary>
        public int DataBitCount { get; protected set; }
        /// <summary>Origin of the data in mm, GL axes.</summary>
        public float OriginX { get; protected set; }
        public float OriginY { get; protected set; }
        public float OriginZ { get; protected set; }
        /// <summary>Extent of the data in mm, GL axes.</summary>
        public float SizeX { get; protected set; }
        public float SizeY { get; protected set; }
        public float SizeZ { get; protected set; }
        /// <summary>Samples along each GL axis.</summary>
        public int DimensionX { get; protected set; }
        public int DimensionY { get; protected set; }
        public int DimensionZ { get; protected set; }
        /// <summary>Samples of the cube grid along each GL axis.</summary>
        public int CubesDimX { get; protected set; }
        public int CubesDimY { get; protected set; }
        public int CubesDimZ { get; protected set; }
        /// <summary>The kind of data set the reader read.</summary>
        public DataSetType DataType { get; protected set; }
        /// <summary>
        /// True when the scan zero is not above the object in depth (GL Y), as DataSetInfo tells.
        /// </summary>
        public bool IsLower { get { return OriginY >= 0; } }

        public DataSetLoader(
                   ushort[] dataSet, int bit,
                   float ox, float oy, float oz,
                   float sx, float sy, float sz,
                   int dx, int dy, int dz,
                   ushort[] cubesSet,
                   int ddx, int ddy, int ddz,
                   DataSetType type)
        {
            UshortData = dataSet;
            CubesData = cubesSet;
            OriginX = ox; OriginY = oy; OriginZ = oz;
            SizeX = sx; SizeY = sy; SizeZ = sz;
            DimensionX = dx; DimensionY = dy; DimensionZ = dz;
            CubesDimX = ddx; CubesDimY = ddy; CubesDimZ = ddz;
            DataType = type;

            if (bit < 0)
            {
                int max = 0;
                foreach (ushort value in dataSet) if (value > max) max = value;
                bit = 1;
                while (bit < 16 && (max >> bit) != 0) bit++;
            }
            DataBitCount = bit;
        }
    }
}
