using System;

namespace DataSetLoading
{
    /// <summary>
    /// Base of every data set reader: Read fills the volume (dataSet), its coarse copy for the
    /// cubes (cubesSet) and their sizes, and reports progress through LoadStateEvent.
    /// </summary>
    public abstract class DataSetReader : IDisposable
    {
        protected int maxTextureAllSize;
        protected int maxTextureDimSize;
        protected string fileName;
        protected bool isFull;
        protected int percentLoaded;

        protected float originGLX;
        protected float originGLY;
        protected float originGLZ;
        protected float sizeGLX;
        protected float sizeGLY;
        protected float sizeGLZ;
        protected int dimensionGLX;
        protected int dimensionGLY;
        protected int dimensionGLZ;
        protected int dimensionCubesX;
        protected int dimensionCubesY;
        protected int dimensionCubesZ;
        protected int dataBitCount;
        protected ushort[] dataSet;
        protected ushort[] cubesSet;

        /// <summary>
        /// Raised with the percent loaded and a comment while Read runs.
        /// </summary>
        public event Action<int, string> LoadStateEvent;

        /// <summary>
        /// Keeps the texture limits, the file name and the full-size flag for Read.
        /// </summary>
        protected DataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
        {
            this.maxTextureAllSize = maxTextureAllSize;
            this.maxTextureDimSize = maxTextureDimSize;
            this.fileName = dataFileName;
            this.isFull = isFull;
        }

        /// <summary>
        /// Reads the data set.
        /// </summary>
        public abstract LoadingErrorEnum Read();

        /// <summary>
        /// Raises LoadStateEvent.
        /// </summary>
        protected void RaiseEvent(int percent, string comment)
        {
            if (LoadStateEvent != null) LoadStateEvent(percent, comment);
        }

        /// <summary>
        /// Releases the volumes read.
        /// </summary>
        public void Dispose()
        {
            dataSet = null;
            cubesSet = null;
        }

        /// <summary>
        /// The data set's type (device).
        /// </summary>
        public DataSetType DataType { get; protected set; }

        /// <summary>
        /// The volume read, X fastest.
        /// </summary>
        public ushort[] DataSet { get { return dataSet; } }

        /// <summary>
        /// The coarse volume for the cubes, X fastest.
        /// </summary>
        public ushort[] CubesSet { get { return cubesSet; } }

        /// <summary>
        /// Bits of the samples; -1 where the reader leaves it to the data.
        /// </summary>
        public int DataBitCount { get { return dataBitCount; } }

        /// <summary>
        /// Origin along GL X.
        /// </summary>
        public float OriginGLX { get { return originGLX; } }

        /// <summary>
        /// Origin along GL Y.
        /// </summary>
        public float OriginGLY { get { return originGLY; } }

        /// <summary>
        /// Origin along GL Z.
        /// </summary>
        public float OriginGLZ { get { return originGLZ; } }

        /// <summary>
        /// Voxel size along GL X.
        /// </summary>
        public float SizeGLX { get { return sizeGLX; } }

        /// <summary>
        /// Voxel size along GL Y.
        /// </summary>
        public float SizeGLY { get { return sizeGLY; } }

        /// <summary>
        /// Voxel size along GL Z.
        /// </summary>
        public float SizeGLZ { get { return sizeGLZ; } }

        /// <summary>
        /// Voxels of DataSet along GL X.
        /// </summary>
        public int DimensionGLX { get { return dimensionGLX; } }

        /// <summary>
        /// Voxels of DataSet along GL Y.
        /// </summary>
        public int DimensionGLY { get { return dimensionGLY; } }

        /// <summary>
        /// Voxels of DataSet along GL Z.
        /// </summary>
        public int DimensionGLZ { get { return dimensionGLZ; } }

        /// <summary>
        /// Voxels of CubesSet along X.
        /// </summary>
        public int DimensionCubesX { get { return dimensionCubesX; } }

        /// <summary>
        /// Voxels of CubesSet along Y.
        /// </summary>
        public int DimensionCubesY { get { return dimensionCubesY; } }

        /// <summary>
        /// Voxels of CubesSet along Z.
        /// </summary>
        public int DimensionCubesZ { get { return dimensionCubesZ; } }
    }
}
