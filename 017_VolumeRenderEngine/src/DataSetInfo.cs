namespace VolumeRenderEngine
{
    /// <summary>
    /// <para> Class for exchange the data set information between Data and executive menager </para>
    /// </summary>
    public class DataSetInfo
    {
        /// <summary>
        /// <para> coordinates of the beginning of the object in mm, relative to the scan zero </para>
        /// </summary>
        protected float originGLX, originGLY, originGLZ;
        /// <summary>
        /// <para> object size in mm</para>
        /// </summary>
        protected float sizeGLX, sizeGLY, sizeGLZ;
        /// <summary>
        /// <para> number of slices in each coordinate</para>
        /// </summary>
        protected int dimensionGLX, dimensionGLY, dimensionGLZ;
       /// <summary>
       /// <para> true if the scan zero is lower then the object, false if contrary </para>
       /// </summary>
        protected bool isLower;
        /// <summary>
        /// <para> true if data set has no volume data </para>
        /// </summary>
        public bool IsNoVolume;


        public bool IsLower
        {
            get { return isLower; }
        }

        public bool IsOneSlice
        {
            // A data set counts as a single slice when X has exactly two slices and a size of at
            // most 0.0002 mm, so the X extent is a placeholder thickness rather than a real depth.
            get { return dimensionGLX == 2 && sizeGLX <= 0.0002; }
        }

        /// <summary>
        /// The single-slice rule of IsOneSlice, along GL X (a B-scan).
        /// </summary>
        public bool IsOneSliceX
        {
            get { return IsOneSlice; }
        }

        /// <summary>
        /// The same rule along GL Z: two slices at most 0.0002 mm apart (a D-scan).
        /// </summary>
        public bool IsOneSliceZ
        {
            get { return dimensionGLZ == 2 && sizeGLZ <= 0.0002; }
        }
        /// <summary>
        /// Origins and sizes are in mm and given in GL axes; dimensions are slice counts per GL
        /// axis. The B/C/D and X/Y/Z properties below remap these axes rather than returning the
        /// fields directly.
        /// </summary>
        public DataSetInfo(float ox, float oy, float oz, float sx, float sy, float sz, int dx, int dy, int dz, bool isLower, bool isNoVolume)
        {
            originGLX = ox; originGLY = oy; originGLZ = oz;
            sizeGLX = sx; sizeGLY = sy; sizeGLZ = sz;
            dimensionGLX = dx; dimensionGLY = dy; dimensionGLZ = dz;
            this.isLower = isLower;
            IsNoVolume = isNoVolume;
        }


        #region interface for changing coordinate systems

        /// <summary>
        /// Converts BCD-coordinate number to XYZ-coordinate number
        /// </summary>
        /// <param name="field">BCD-coordinate number (B, C, D)</param>
        /// <returns>XYZ-coordinate number (X, Y, Z)</returns>
        static XYZenum BCD2XYZ(BCDenum field)
        {
            // B, C and D map one to one onto GL X, Y and Z, so B-values come straight from the GL
            // X fields.
            switch (field)
            {
                case BCDenum.B:
                    {
                        return XYZenum.X;
                    }
                case BCDenum.C:
                    {                        
                            return XYZenum.Y;                       
                    }
                case BCDenum.D:
                    {
                        return XYZenum.Z;
                    }
                default:
                    {
                        // Only the three defined members are accepted; any other enum value, such
                        // as a cast integer, throws.
                        throw new System.Exception();
                    }
            }
        }
        /// <summary>
        /// Converts XYZ-coordinate number to another XYZ-coordinate number
        /// </summary>
        /// <param name="field">XYZ-coordinate number in world (OpenGL) space</param>
        /// <returns>XYZ-coordinate number in volume space</returns>
        static XYZenum XYZ2XYZ(XYZenum field)
        {
            // This is a rotation of axes, not an identity: volume X reads GL Z, volume Y reads GL
            // X and volume Z reads GL Y. For origins (0, 5, 10) in GL X, Y, Z, OriginX is 10,
            // OriginY is 0 and OriginZ is 5.
            switch (field)
            {
                case XYZenum.X:
                    {
                        return XYZenum.Z;
                    }
                case XYZenum.Y:
                    {
                        return XYZenum.X;
                    }
                case XYZenum.Z:
                    {
                        return XYZenum.Y;
                    }
                default:
                    {
                        throw new System.Exception();
                    }
            }
        }
        /// <summary>
        /// gets object origin value for XYZ-coordinate number
        /// </summary>
        /// <param name="field">XYZ-coordinate number (X, Y, Z)</param>
        /// <returns>origin value in mm</returns>
        private float GetOrigin(XYZenum field)
        {
            switch (field)
            {
                case XYZenum.X:
                    {
                        return originGLX;
                    }
                case XYZenum.Y:
                    {
                        return originGLY;
                    }
                case XYZenum.Z:
                    {
                        return originGLZ;
                    }
                default:
                    {
                        throw new System.Exception();
                    }
            }
        }
        /// <summary>
        /// <para> Origin B </para>
        /// </summary>
        public float OriginB
        {
            get
            {
                // Through BCD2XYZ this reads originGLX, while OriginX reads originGLZ, so B and X
                // are different axes.
                return GetOrigin(BCD2XYZ(BCDenum.B));
            }
        }
        /// <summary>
        /// <para> Origin C </para>
        /// </summary>
        public float OriginC
        {
            get
            {
                return GetOrigin(BCD2XYZ(BCDenum.C));
            }
        }
        /// <summary>
        /// <para> Origin D </para>
        /// </summary>
        public float OriginD
        {
            get
            {
                return GetOrigin(BCD2XYZ(BCDenum.D));
            }
        }
        /// <summary>
        /// <para> Origin X </para>
        /// </summary>
        public float OriginX
        {
            get
            {
                return GetOrigin(XYZ2XYZ(XYZenum.X));
            }
        }
        /// <summary>
        /// <para> Origin Y </para>
        /// </summary>
        public float OriginY
        {
            get
            {
                return GetOrigin(XYZ2XYZ(XYZenum.Y));
            }
        }
        /// <summary>
        /// <para> Origin Z </para>
        /// </summary>
        public float OriginZ
        {
            get
            {
                return GetOrigin(XYZ2XYZ(XYZenum.Z));
            }
        }
        /// <summary>
        /// gets object size value for XYZ-coordinate number
        /// </summary>
        /// <param name="field">XYZ-coordinate number (X, Y, Z)</param>
        /// <returns>size value in mm</returns>
        private float GetSize(XYZenum field)
        {
            switch (field)
            {
                case XYZenum.X:
                    {
                        // A single-slice set reports zero size along GL X, which reaches both
                        // SizeB and SizeY, so the placeholder thickness never shows up as real
                        // extent.
                        if (IsOneSlice)
                            return 0;
                        return sizeGLX;
                    }
                case XYZenum.Y:
                    {
                        return sizeGLY;
                    }
                case XYZenum.Z:
                    {
                        return sizeGLZ;
                    }
                default:
                    {
                        throw new System.Exception();
                    }
            }
        }
        /// <summary>
        /// <para> Object size in B </para>
        /// </summary>
        public float SizeB
        {
            get
            {
                return GetSize(BCD2XYZ(BCDenum.B));
            }
        }
        /// <summary>
        /// <para> Object size in C </para>
        /// </summary>
        public float SizeC
        {
            get
            {
                return GetSize(BCD2XYZ(BCDenum.C));
            }
        }
        /// <summary>
        /// <para> Object size in D </para>
        /// </summary>
        public float SizeD
        {
            get
            {
                return GetSize(BCD2XYZ(BCDenum.D));
            }
        }
        /// <summary>
        /// <para> Object size in X </para>
        /// </summary>
        public float SizeX
        {
            get
            {
                // Through XYZ2XYZ this reads sizeGLZ, so SizeX is never zeroed by the single-slice
                // rule.
                return GetSize(XYZ2XYZ(XYZenum.X));
            }
        }
        /// <summary>
        /// <para> Object size in Y </para>
        /// </summary>
        public float SizeY
        {
            get
            {
                // Through XYZ2XYZ this reads GL X, so for a single-slice set SizeY is 0.
                return GetSize(XYZ2XYZ(XYZenum.Y));
            }
        }
        /// <summary>
        /// <para> Object size in Z </para>
        /// </summary>
        public float SizeZ
        {
            get
            {
                return GetSize(XYZ2XYZ(XYZenum.Z));
            }
        }
        /// <summary>
        /// gets object dimention for XYZ-coordinate number
        /// </summary>
        /// <param name="field">XYZ-coordinate number (X, Y, Z)</param>
        /// <returns>Object dimention value</returns>
        private int GetDimension(XYZenum field)
        {
            switch (field)
            {
                case XYZenum.X:
                    {
                        return dimensionGLX;
                    }
                case XYZenum.Y:
                    {
                        return dimensionGLY;
                    }
                case XYZenum.Z:
                    {
                        return dimensionGLZ;
                    }
                default:
                    {
                        throw new System.Exception();
                    }
            }
        }


        /// <summary>
        /// <para> Object dimension in B </para>
        /// </summary>
        public int DimensionB
        {
            get
            {
                return GetDimension(BCD2XYZ(BCDenum.B));
            }
        }
        /// <summary>
        /// <para> Object dimension in C </para>
        /// </summary>
        public int DimensionC
        {
            get
            {
                return GetDimension(BCD2XYZ(BCDenum.C));
            }
        }
        /// <summary>
        /// <para> Object dimension in D </para>
        /// </summary>
        public int DimensionD
        {
            get
            {
                return GetDimension(BCD2XYZ(BCDenum.D));
            }
        }
        /// <summary>
        /// <para> Object dimension in X </para>
        /// </summary>
        public int DimensionX
        {
            get
            {
                return GetDimension(XYZ2XYZ(XYZenum.X));
            }
        }
        /// <summary>
        /// <para> Object dimension in Y </para>
        /// </summary>
        public int DimensionY
        {
            get
            {
                return GetDimension(XYZ2XYZ(XYZenum.Y));
            }
        }
        /// <summary>
        /// <para> Object dimension in Z </para>
        /// </summary>
        public int DimensionZ
        {
            get
            {
                return GetDimension(XYZ2XYZ(XYZenum.Z));
            }
        }
        /// <summary>
        /// <para> Voxel size with respect to X-coordinate of the observed object </para>
        /// </summary>
        public float SpacingX
        {
            // Spacing is size divided by the number of gaps between slices. For example, 100 mm
            // over 11 slices gives 10 mm. With one slice the divisor is zero and the float result
            // is infinity or NaN, not an exception.
            get { return SizeX / (DimensionX - 1); }
        }
        /// <summary>
        /// <para> Voxel size with respect to Y-coordinate of the observed object </para>
        /// </summary>
        public float SpacingY
        {
            // For a single-slice set this is 0 / (2 - 1), which gives 0.
            get { return SizeY / (DimensionY - 1); }
        }
        /// <summary>
        /// <para> Voxel size with respect to Z-coordinate of the observed object </para>
        /// </summary>
        public float SpacingZ
        {
            get { return SizeZ / (DimensionZ - 1); }
        }
        #endregion
    }

    public class LoadStartMessage : Message
    {
        public string Language
        {
            get;
            protected set;
        }
        public string FileName
        {
            get;
            protected set;
        }
        /// <summary>
        /// The scan item the reader opens in a file that holds several (SCM).
        /// </summary>
        public string ScanItem
        {
            get;
            protected set;
        }
        public bool IsFull
        {
            get;
            protected set;
        }
        public ZeroPositionEnum ZeroPosition
        {
            get;
            protected set;
        }
        /// <summary>
        /// Only stores the request values. The language string and zero position are passed on as
        /// given, with no checks.
        /// </summary>
        public LoadStartMessage(string fileName, string scanItem, bool isFull, ZeroPositionEnum zeroPosition, string language)
            : base(MessageType.LoadStart)
        {
            this.FileName = fileName;
            this.ScanItem = scanItem;
            this.IsFull = isFull;
            this.ZeroPosition = zeroPosition;
            Language = language;
        }
    }
    public class LoadProgressMessage : Message
    {
        public int PercentLoaded
        {
            get;
            protected set;
        }
        public int TimeLeft
        {
            get;
            protected set;
        }
        /// <summary>
        /// Values are stored as given, with no range check on the percentage or on the time left.
        /// </summary>
        public LoadProgressMessage(int percentLoaded, int timeLeft)
            : base(MessageType.LoadProgress)
        {
            this.PercentLoaded = percentLoaded;
            this.TimeLeft = timeLeft;
        }
    }
    public class LoadFinishedMessage : Message
    {
        public DataSetLoading.DataSetReader Reader
        {
            get;
            protected set;
        }
        public LoadFinishedMessage(DataSetLoading.DataSetReader reader)
            : base(MessageType.LoadFinished)
        {
            this.Reader = reader;
        }
    }
    #region Serialization messages
    public class SaveDataMessage : Message
    {
        public string FileName
        {
            get;
            protected set;
        }
        public bool IsBScan
        {
            get;
            protected set;
        }
        /// <summary>
        /// IsBScan picks which kind of data the save covers; the file name is stored without
        /// checks.
        /// </summary>
        public SaveDataMessage(string fileName, bool isBScan)
            : base(MessageType.Save)
        {
            this.FileName = fileName;
            this.IsBScan = isBScan;
        }
    }

    #endregion
}
