using System;
using System.Drawing;
using System.IO;



namespace DataSetLoading
{
    /// <summary>
    /// Class for reading .m3d files as data set sources
    /// </summary>
    public class M3dDataSetReader : DataSetReader
    {
        private const string PARAM_FILE_NAME = "params.txt";
        private const string SAFT_FILE_NAME = "saft_data.bin";
        
        /// <summary>
        /// Signals about reading a matrix containing a set of echo-plane scans
        /// </summary>
        protected bool _isMap;
        
        /// <summary>
        /// Number of echo-plane files in horizontal direction
        /// </summary>
        protected int fileCountHoriz;
        
        /// <summary>
        /// Number of echo-plane files in vertical direction
        /// </summary>
        protected int fileCountVert;
        
        /// <summary>
        /// Index of lefter echo-plane file horizontal position
        /// </summary>
        protected int firstHorizPosition;
        
        /// <summary>
        /// Index ot righter echo-plane horizontal position
        /// </summary>
        protected int lastHorizPosition;
        
        /// <summary>
        /// Index of upper echo=plane vertical position
        /// </summary>
        protected int firstVertPosition;
        
        /// <summary>
        /// Index of lower echo-scan vertical position
        /// </summary>
        protected int lastVertPosition;
        
        /// <summary>
        /// Has only one echo-scan to load 
        /// </summary>
        protected bool _oneSlice;
        
        /// <summary>
        /// Contains a matrix of echo-scans
        /// </summary>
        protected bool _isMatrix;
        
        /// <summary>
        /// Echo-scan width in pixels
        /// </summary>
        protected int sectorWidth_px;
        
        /// <summary>
        /// Echo-scan height in pixels
        /// </summary>
        protected int sectorHeight_px;
        
        /// <summary>
        /// Number of echo-scans in one file
        /// </summary>
        protected int sectorCount_px;
        
        /// <summary>
        /// Shot step as part of echo-scan width
        /// </summary>
        protected float horizShotStep_px;
        
        /// <summary>
        /// Shot step as part of multi-shot file length
        /// </summary>
        protected float vertShotStep_px;
        
        /// <summary>
        /// Length of data volume horizontal direction
        /// </summary>
        protected int pixelHorizFromFile;
      
        /// <summary>
        /// Length of data volume vertical direction
        /// </summary>
        protected int pixelVertFromFile;
       
        /// <summary>
        /// Length of data volume depth direction (echo-scan height)
        /// </summary>
        protected int pixelDepthFromFile;

        /// <summary>
        /// Real length of data volume horizontal direction
        /// </summary>
        private int pixelHorizLimit;
        
        /// <summary>
        /// Real length of data volume vertical direction
        /// </summary>
        private int pixelVertLimit;
        
        /// <summary>
        /// Real length of data volume depth direction (echo-scan height)
        /// </summary>
        private int pixelDepthLimit;
        
        /// <summary>
        /// Horizontal scale factor
        /// </summary>
        private double scaleHoriz;
        
        /// <summary>
        /// Vertical scale factor
        /// </summary>
        private double scaleVert;
        
        /// <summary>
        /// Depth scale factor
        /// </summary>
        private double scaleDepth;

        /// <summary>
        /// Real length of cubes volume horizontal direction
        /// </summary>
        private int cubesPixelHorizLimit;

        /// <summary>
        /// Real length of cubes volume vertical direction
        /// </summary>
        private int cubesPixelVertLimit;

        /// <summary>
        /// Real length of cubes volume depth direction (echo-scan height)
        /// </summary>
        private int cubesPixelDepthLimit;

        /// <summary>
        /// Horizontal scale factor for cubes
        /// </summary>
        private double cubesScaleHoriz;

        /// <summary>
        /// Vertical scale factor for cubes
        /// </summary>
        private double cubesScaleVert;

        /// <summary>
        /// Depth scale factor for cubes
        /// </summary>
        private double cubesScaleDepth;
        
        /// <summary>
        /// Film reader constructor
        /// </summary>
        /// <param name="maxTextureAllSize">Maximal possible volume for textures</param>
        /// <param name="maxTextureDimSize">Maximal possible side length for textures</param>
        /// <param name="dataFileName">Data set file name with ".m3d" extension</param>
        /// <param name="isFull">Sets if MAX_3D_TEXTURE_MEMORY is not to be taken into account</param>
        public M3dDataSetReader( int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull ) : base( maxTextureAllSize, maxTextureDimSize, dataFileName, isFull )
        {
            DataType = DataSetType.MIRANEO_M3D;
        }

        /// <summary>
        /// Call this method to start loading data ( synchronize call )
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            // Read runs its steps in a fixed order: CheckForData fills the file counts and grid
            // positions that ReadParameters uses, ReadParameters fills the pixel sizes that
            // CheckSizes scales, and ReadData needs the limits from CheckSizes. A missing data
            // file and a bad or missing parameter set both come back as FileNotFound.
            if (!CheckForData()) {
                return LoadingErrorEnum.FileNotFound;
            }

            if ( !ReadParameters() ) {
                return LoadingErrorEnum.FileNotFound;
            }

            CheckSizes();
            ReadData();

            return LoadingErrorEnum.OK;
        }

        /// <summary>
        /// Checks is data to load is a film or an echo-plane or a set of echo-planes by folder structure
        /// </summary>
        /// <returns>Data to load exists</returns>
        private bool CheckForData()
        {
            string dataPath = Path.GetDirectoryName( fileName );
            // A binary file next to the data file means a single film, which is treated as a one
            // by one grid. A film found here takes priority over any "h_v" subfolders.
            if ( File.Exists( Path.Combine( dataPath, SAFT_FILE_NAME ) ) ) {
                // It is a film
                _isMap = false;
                fileCountHoriz = 1;
                fileCountVert = 1;

                return true;
            }

            // Folders should not contain another folders with '_' in name
            string[] subDirs = Directory.GetDirectories( dataPath, "*_*" );
            // No subfolders with "_" in the name means there is nothing to load.
            if ( subDirs.Length == 0 ) {
                return false;
            }

            _isMap = true;

            int minHp = int.MaxValue;    // Lefter position minimum
            int maxHp = -1;              // Righter position maximum
            int minVp = int.MaxValue;    // Upper position minimum
            int maxVp = -1;              // Lower position maximum
            for ( var i = 0; i < subDirs.Length; i++ ) {
                // Subfolders without a binary file, or whose name does not split into two integers
                // at the last "_", are skipped and do not widen the grid bounds.
                if ( !File.Exists( Path.Combine( subDirs[i], SAFT_FILE_NAME ) ) ) {
                    // Dir without binary file
                    continue;
                }

                // Dir with binary file
                subDirs[i] = subDirs[i].Replace( dataPath + Path.DirectorySeparatorChar, "" );         // Cut parent dir path from current dir path
                // Position values parsing
                int sep = subDirs[i].LastIndexOf( "_" );           // "_"-separator between horizontal and vertical index
                // Remove(sep) and Remove(0, sep + 1) would throw on -1, so names without a
                // separator are skipped before that.
                if ( sep == -1 ) {
                    continue;
                }

                int hp;
                bool hasHp = int.TryParse( subDirs[i].Remove( sep ), out hp );          // Horizontal position index
                int vp;
                bool hasVp = int.TryParse( subDirs[i].Remove( 0, sep + 1 ), out vp );   // Vertical position index
                if ( !hasHp || !hasVp ) {
                    continue;
                }

                // Correcting limit values
                if ( hp < minHp ) {
                    minHp = hp;
                }
                if ( hp > maxHp ) {
                    maxHp = hp;
                }
                if ( vp < minVp ) {
                    minVp = vp;
                }
                if ( vp > maxVp ) {
                    maxVp = vp;
                }
            }

            // File count is index difference
            fileCountHoriz = maxHp - minHp + 1;
            // If no folder passed, maxHp stays -1 and minHp stays int.MaxValue. The difference is
            // then far below 1, which the check below rejects. Gaps inside the grid still count,
            // so folders 1_1 and 3_1 give three horizontal files.
            fileCountVert = maxVp - minVp + 1;

            if ( fileCountHoriz < 1 || fileCountVert < 1 ) {
                return false;
            }

            // Absolute index are correct but taken from strings, not from data
            firstHorizPosition = minHp;
            lastHorizPosition = maxHp;
            firstVertPosition = minVp;
            lastVertPosition = maxVp;
            
            return true;
        }

        /// <summary>
        /// Reads parameter text file and gets volume data dimesions
        /// </summary>
        /// <returns>Parameter file exists</returns>
        private bool ReadParameters()
        {
            // Parameter file name and check for existing
            string parFile = Path.Combine( Path.GetDirectoryName( fileName ), PARAM_FILE_NAME );
            // The parameter file is looked up in the data file's own folder, not in each grid
            // subfolder.
            if ( !File.Exists( parFile ) ) {
                return false;
            }

            // File reading
            string[] lines = File.ReadAllLines( parFile );

            sectorHeight_px = ParseIntParameter( lines, "frame height" );       // Pixel count in scan height
            sectorWidth_px  = ParseIntParameter( lines, "frame width" );        // Pixel count in scan width
            // A missing or unparsable key gives -1, so this check also catches missing frame
            // sizes.
            if ( sectorHeight_px < 1 || sectorWidth_px < 1 ) {
                return false;
            }

            float ratio = (float) sectorWidth_px / sectorHeight_px;             // Image dimensions proportion

            // Frames set box limits, here echo-plane box
            float top    = ParseFloatParameter( lines, "frame top" );                   // Upper box limit
            float bottom = ParseFloatParameter( lines, "frame bottom" );                // Lower box limit
            float left   = ParseFloatParameter( lines, "frame left" );                  // Lefter box limit
            float right  = ParseFloatParameter( lines, "frame right" );                 // Righter box limit
            float width  = right  - left;                                       // Box width
            float height = bottom - top;                                        // Box height

            // Step sizes between scans on horizontal and vertical axist
            float stepHoriz = ParseFloatParameter( lines, "step x" );                   // Horizontal axes shot step in mm
            float stepVert  = ParseFloatParameter( lines, "step y" );                   // Vertical axis shot step in mm

            float origZ = 0.0f;

            // Sets if echo-plane set is a matrix (multi-plane)
            sectorCount_px = ParseIntParameter( lines, "frame count" );
            // Only 1, 21 or 41 frames per file are accepted. Any other count fails the load.
            if ( sectorCount_px == 1 ) {
                _isMatrix = false;
                origZ = 0.0f;
            }
            else
            if ( sectorCount_px == 21 || sectorCount_px == 41 ) {         // Standard echo-plane counts in file
                _isMatrix = true;
                float vertStep = ParseFloatParameter( lines, "frame step" );                // Vertical axes shot distance
                // This centers the frame stack on zero. For example, 21 frames at a frame step of
                // 2 give origZ = -(20 * 2 / 2) = -20.
                origZ = -( ( sectorCount_px - 1 ) * vertStep / 2.0f );

                if ( _isMap ) {
                    int dataOriginX = ParseIntParameter( lines, "origin x" );
                    int dataOriginY = ParseIntParameter( lines, "origin y" );
                    // For a grid, the origin is moved by (first position - 1) steps, so grid
                    // positions are treated as 1-based.
                    left  = dataOriginX + ( firstHorizPosition - 1 ) * stepHoriz + left;
                    origZ = dataOriginY + ( firstVertPosition  - 1 ) * stepVert + origZ;
                }
            }
            else {
                return false;
            }
            
            // There is one slice only when each file holds a single frame and there is no more
            // than one grid row.
            _oneSlice = !_isMatrix && ( ( _isMap && fileCountVert == 1 ) || ( !_isMap ) );
            // frame width - 1 is the number of gaps between pixel centres. A frame width of 1
            // would divide by zero here.
            float stepSizeX = width  / ( sectorWidth_px - 1 );                    // Horizontal shot step in mm
            // For one slice the tiny step keeps the depth extent near zero without becoming zero.
            // For multi-frame files the spacing is fixed at 5, not read from the file.
            float stepSizeZ = _oneSlice ? 0.0001f : _isMatrix ? 5.0f : stepVert;  // Vertical shot step in mm

            // This is the grid step in output pixels. For example, a 2 mm step over 0.5 mm pixels
            // gives 4 pixels between neighbouring files.
            horizShotStep_px = stepHoriz / stepSizeX;
            vertShotStep_px = stepVert / stepSizeZ;

            pixelHorizFromFile = sectorWidth_px + (int) ( ( fileCountHoriz - 1 ) * horizShotStep_px );
            // A single slice is stored two samples thick, so the volume is still 3D. Both readers
            // write that second sample at index + 1.
            pixelVertFromFile  = _oneSlice ? 2 : sectorCount_px + (int) ( ( fileCountVert - 1 ) * vertShotStep_px );
            pixelDepthFromFile = sectorHeight_px;
            if ( pixelHorizFromFile < 1 || pixelVertFromFile < 1 ) {
                return false;
            }

            // GL X runs along the vertical stacking, Y along depth and Z along the horizontal
            // axis. The dimension fields set in CheckSizes follow the same mapping.
            originGLX = origZ;
            originGLY = 0.0f;
            originGLZ = left;

            sizeGLX = stepSizeZ * ( pixelVertFromFile - 1 );
            sizeGLY = height;
            sizeGLZ = stepSizeX * ( pixelHorizFromFile - 1 );

            // The samples hold 15 significant bits, because the float readings are multiplied by
            // 32767.
            dataBitCount = 15;

            return true;
        }

        /// <summary>
        /// Extracts certain values from parameter text
        /// </summary>
        /// <param name="content">A plain string of parameter information</param>
        /// <param name="parKey">A key string to parse a value. Has to be placed before value in a string</param>
        /// <returns>Integer value under current key without parsing errors, else -1</returns>
        private int ParseIntParameter( string content, string parKey )
        {
            // A key has to exists in parameter text (may not contain spaces, do not use partially present keys)
            content = GetParameterString( content, parKey );
            if ( string.IsNullOrEmpty( content ) ) {
                return -1;
            }

            // Only prepared data should be parsed here
            int val;
            bool parsed = int.TryParse( content, out val );
            if ( parsed ) {
                return val;
            }

            return -1;
        }

        /// <summary>
        /// Extracts certain values from parameter text
        /// </summary>
        /// <param name="content">A plain string of parameter information</param>
        /// <param name="parKey">A key string to parse a value. Has to be placed before value in a string</param>
        /// <returns>Floating-point value under current key without parsing errors, else -1.0f</returns>
        private float ParseFloatParameter( string content, string parKey )
        {
            // A key has to exists in parameter text (may not contain spaces, do not use partially present keys)
            content = GetParameterString( content, parKey );
            if ( string.IsNullOrEmpty( content ) ) {
                return -1.0f;
            }

            // Only prepared data should be parsed here
            float val;
            bool parsed = float.TryParse( content, System.Globalization.NumberStyles.Any, 
                System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out val );
            if ( parsed ) {
                return val;
            }

            return -1.0f;
        }

        /// <summary>
        /// Extracts the value text placed after a key
        /// </summary>
        /// <param name="content">a plain string of parameter information</param>
        /// <param name="parKey">a key string to parse a value. Has to be placed before value in a string</param>
        /// <returns>Substring between current key and comma</returns>
        private string GetParameterString( string content, string parKey )
        {
            // The value is taken from two characters after the key up to the next ',' or '}'. The
            // search is a plain substring match, so a key that appears inside another key will
            // match the earlier text.
            int ind = content.IndexOf( parKey );
            if ( ind == -1 ) {
                return "";
            }        
            content = content.Substring( ind );
            content = content.Replace( parKey, "" );
            // If the key ends fewer than 2 characters before the end of the text, this throws.
            content = content.Substring( 2 );
            ind = content.IndexOfAny( new char[] { ',', '}' } );
            if ( ind == -1 ) {
                return "";
            }
            return content.Substring( 0, ind );
        }

        // Methods for txt parameter arrays

        private int ParseIntParameter( string[] content, string parKey )
        {
            string str = GetParameterString( content, parKey );
            if ( string.IsNullOrEmpty( str ) ) {
                return -1;
            }

            int val;
            bool parsed = int.TryParse( str,out val );
            if ( parsed ) {
                return val;
            }

            return -1;
        }

        private float ParseFloatParameter( string[] content, string parKey )
        {
            string str = GetParameterString( content, parKey );
            if ( string.IsNullOrEmpty( str ) ) {
                return -1.0f;
            }

            float val;
            bool parsed = float.TryParse( str, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out val );
            if ( parsed ) {
                return val;
            }

            return -1.0f;
        }

        private string GetParameterString( string[] content, string parKey )
        {
            for ( var i = 0; i < content.Length; i++ ) {
                // The first line that contains the key wins, even if the key is only part of a
                // longer key.
                int ind = content[i].IndexOf( parKey );
                if ( ind == -1 ) {
                    continue;
                }

                string tempStr = content[i].Substring( ind );
                ind = tempStr.IndexOf( ":" );
                // The value starts two characters after the first ':' following the key. A line
                // without ':' returns the line from its second character on.
                return tempStr.Substring( ind + 2 );
            }

            return "";
        }

        /// <summary>
        /// Checks OpenGL capacity for different dimensions and transformes it if necessary
        /// </summary>
        private void CheckSizes()
        {
            // Depends on OpenGL general memory capacity in bytes
            int glMaxDimension;
            if ( isFull ) {
                // In full mode each side is limited to the cube root of the total texture budget,
                // and to no more than the per-side limit. For example, a budget of 8,000,000
                // texels gives sides of 200.
                int isometricDimension = (int) Math.Floor( Math.Pow( maxTextureAllSize, 1.0f/3.0f ) );
                if ( isometricDimension > maxTextureDimSize ) {
                    glMaxDimension = maxTextureDimSize;
                }
                else {
                    glMaxDimension = isometricDimension;
                }
            }
            else {
                glMaxDimension = maxTextureDimSize;
            }

            const int CUBESIZE = 100;

            // Horizontal axis shot count limit (if it is more then the capacity)
            if ( pixelHorizFromFile > glMaxDimension ) {
                double horizScaleFactor = pixelHorizFromFile / (double) glMaxDimension;
                // In practice this floor makes the limit equal glMaxDimension, apart from
                // rounding. scale is the number of source pixels per stored pixel. For example,
                // 1000 pixels with a limit of 400 give a limit of 400 and a scale of 2.5.
                pixelHorizLimit = (int) Math.Floor( pixelHorizFromFile / horizScaleFactor );
                scaleHoriz = pixelHorizFromFile / (double) pixelHorizLimit;
            }
            else {
                pixelHorizLimit = pixelHorizFromFile;
                scaleHoriz = 1;
            }

            // Vertical axis shot count limit (if it is more then the capacity)
            if ( pixelVertFromFile > glMaxDimension ) {
                double vertScaleFactor =  pixelVertFromFile /  (double) glMaxDimension;
                pixelVertLimit = (int) Math.Floor( pixelVertFromFile / vertScaleFactor );
                scaleVert = pixelVertFromFile / (double) pixelVertLimit;
            }
            else {
                pixelVertLimit = pixelVertFromFile;
                scaleVert = 1;
            }

            // Depth shot count limit (if it is more then the capacity)
            if ( pixelDepthFromFile > glMaxDimension ) {
                double depthScaleFactor = pixelDepthFromFile / (double) glMaxDimension;
                pixelDepthLimit = (int) Math.Floor( pixelDepthFromFile / depthScaleFactor );
                scaleDepth = pixelDepthFromFile / (double) pixelDepthLimit;
            }
            else {
                pixelDepthLimit = pixelDepthFromFile;
                scaleDepth = 1;
            }

            dimensionGLX = pixelVertLimit;
            dimensionGLY = pixelDepthLimit;
            dimensionGLZ = pixelHorizLimit;

            // The preview "cubes" volume is capped at 100 per side, whatever the texture limits
            // are.
            int maxPixelCount = CUBESIZE;

            // cubes Horizontal axis shot count limit (if it is more then the capacity)
            if ( pixelHorizFromFile > maxPixelCount ) {
                double horizScaleFactor = pixelHorizFromFile / (double) maxPixelCount;
                cubesPixelHorizLimit = (int) Math.Floor( pixelHorizFromFile / horizScaleFactor );
                cubesScaleHoriz = pixelHorizFromFile / (double) cubesPixelHorizLimit;
            }
            else {
                cubesPixelHorizLimit = pixelHorizFromFile;
                cubesScaleHoriz = 1;
            }

            // Cubes Vertical axis shot count limit (if it is more then the capacity)
            if ( pixelVertFromFile > maxPixelCount ) {
                double vertScaleFactor = pixelVertFromFile / (double) maxPixelCount;
                cubesPixelVertLimit = (int) Math.Floor( pixelVertFromFile / vertScaleFactor );
                cubesScaleVert = pixelVertFromFile / (double) cubesPixelVertLimit;
            }
            else {
                cubesPixelVertLimit = pixelVertFromFile;
                cubesScaleVert = 1;
            }

            // Cubes Depth shot count limit (if it is more then the capacity)
            if ( pixelDepthFromFile > maxPixelCount ) {
                double depthScaleFactor = pixelDepthFromFile / (double) maxPixelCount;
                cubesPixelDepthLimit = (int) Math.Floor( pixelDepthFromFile / depthScaleFactor );
                cubesScaleDepth = pixelDepthFromFile / (double) cubesPixelDepthLimit;
            }
            else {
                cubesPixelDepthLimit = pixelDepthFromFile;
                cubesScaleDepth = 1;
            }

            dimensionCubesX = cubesPixelVertLimit;
            dimensionCubesY = cubesPixelDepthLimit;
            dimensionCubesZ = cubesPixelHorizLimit;
        }

        /// <summary>
        /// Reads data from data container file (*.bin) and uses OpenGL capacity settings if necessary
        /// </summary>
        private void ReadData()
        {
            int volumeSize = pixelHorizLimit * pixelDepthLimit * pixelVertLimit;
            // The volume is indexed as ((horiz * depth) + depth index) * vert + vert index, so
            // vertical is the fastest-changing axis. The readers depend on this layout.
            dataSet = new UInt16[ volumeSize ];

            int cubesVolumeSize = cubesPixelHorizLimit * cubesPixelDepthLimit * cubesPixelVertLimit;
            cubesSet = new UInt16[cubesVolumeSize];

            // Binary data reading
            string dataPath = Path.GetDirectoryName(fileName);
            
            // Grid cells with no binary file stay at zero but still advance the progress.
            if ( !_isMap ) {   
                // Film data loading
                string binFile    = Path.Combine( dataPath, SAFT_FILE_NAME );
                if ( File.Exists( binFile ) ) {
                    if ( _oneSlice ) {
                        ReadOneFileOneSlice( binFile, 0 );
                    }
                    else {
                        ReadOneFile( binFile, 0, 0 );
                    }
                }
            }
            else {
                // Echo-scan map loading
                for ( int j = firstVertPosition; j <= lastVertPosition; j++ ){
                    for ( int i = firstHorizPosition; i <= lastHorizPosition; i++ ){
                        string binFile   = Path.Combine( Path.Combine( dataPath, 
                                                                       Convert.ToString( i ) + "_" + Convert.ToString( j ) ), 
                                                                       SAFT_FILE_NAME );
                        if ( File.Exists( binFile ) == true ){
                            // Offsets are in unscaled pixels. The readers divide them by the scale
                            // factors.
                            int horizOffset = (int) ( horizShotStep_px * ( i - firstHorizPosition ) );
                            if ( horizOffset < 0 ) {
                                horizOffset = 0;
                            }
                            int vertOffset = (int) ( vertShotStep_px * ( j - firstVertPosition ) );
                            if ( vertOffset < 0 ) {
                                vertOffset = 0;
                            }

                            if ( _oneSlice ) {
                                ReadOneFileOneSlice( binFile, horizOffset );
                            }
                            else {
                                ReadOneFile( binFile, vertOffset, horizOffset );
                            }
                        }

                        // Progress counts the cells visited in row order, which reaches 100 at the
                        // last cell. RaiseEvent fires only when the value goes up.
                        int newPercent = ( ( j - firstVertPosition + 1 ) * fileCountHoriz + i - firstHorizPosition + 1 ) * 100 / ( fileCountVert * fileCountHoriz );
                        if ( newPercent > percentLoaded ) {
                            RaiseEvent( newPercent, "" );
                        }

                        percentLoaded = newPercent;
                    }
                }
            }

            RaiseEvent(100, "");
        }

        /// <summary>
        /// Reads one echo-plane file and fills up a part of data container
        /// </summary>
        /// <param name="binFile">Path to echo-plane data file</param>
        /// <param name="horizOffset">Offset from data container left limit</param>
        protected void ReadOneFileOneSlice( string binFile, int horizOffset )
        {
            BinaryReader reader = new BinaryReader( File.Open( binFile, FileMode.Open, FileAccess.Read ) );

            try {
                for ( int k = 0; k < sectorHeight_px; k++ ) {
                    // Source rows are mapped to the nearest stored row and clamped to the last
                    // row. When downscaling, several source samples land on one cell and the
                    // largest one is kept.
                    int depthIndex = (int) Math.Floor( k / scaleDepth + 0.5 );
                    if ( depthIndex >= pixelDepthLimit ) {
                        depthIndex = pixelDepthLimit - 1;
                    }

                    int cubesDepthIndex = (int) Math.Floor( k / cubesScaleDepth + 0.5 );
                    if ( cubesDepthIndex >= cubesPixelDepthLimit ) {
                        cubesDepthIndex = cubesPixelDepthLimit - 1;
                    }

                    for ( int i = 0; i < sectorWidth_px; i++ ) {
                        int horizIndex = horizOffset + i;
                        horizIndex = (int) Math.Floor( horizIndex / scaleHoriz + 0.5 );
                        if ( horizIndex >= pixelHorizLimit ) {
                            horizIndex = pixelHorizLimit - 1;
                        }

                        int cubesHorizIndex = horizOffset + i;
                        cubesHorizIndex = (int) Math.Floor( cubesHorizIndex / cubesScaleHoriz + 0.5 );
                        if ( cubesHorizIndex >= cubesPixelHorizLimit ) {
                            cubesHorizIndex = cubesPixelHorizLimit - 1;
                        }

                        // Each sample is read as a 32-bit float and multiplied by 32767, so values
                        // in 0 to 1 map to 0 to 32767.
                        UInt16 curSample = (UInt16) ( reader.ReadSingle() * 32767 );

						// The vertical index is 0 here, and both vertical samples of the two-thick
						// slice are filled.
						int curIndex = horizIndex * pixelDepthLimit * pixelVertLimit + depthIndex * pixelVertLimit;
						if ( dataSet[curIndex] < curSample ) {
							dataSet[curIndex] = curSample;
						}
                        if ( dataSet[curIndex + 1] < curSample ) {
                            dataSet[curIndex + 1] = curSample;
                        }

                        int cubesCurIndex = cubesHorizIndex * cubesPixelDepthLimit * cubesPixelVertLimit + cubesDepthIndex * cubesPixelVertLimit;
                        if ( cubesSet[cubesCurIndex] < curSample ) {
                            cubesSet[cubesCurIndex] = curSample;
                        }
                        if ( cubesSet[cubesCurIndex + 1] < curSample ) {
                            cubesSet[cubesCurIndex + 1] = curSample;
                        }
                    }
                }
            }
            catch {
            }
            
            reader.Close();
        }

        /// <summary>
        /// Reads one multi-echo-plane file and fills up a part of data container
        /// </summary>
        /// <param name="binFile">Path to echo-plane set data file</param>
        /// <param name="vertOffset">Offset from data container upper edge</param>
        /// <param name="horizOffset">Offset from data container left limit</param>
        protected void ReadOneFile( string binFile, int vertOffset, int horizOffset )
        {
            BinaryReader reader = new BinaryReader( File.Open( binFile, FileMode.Open, FileAccess.Read ) );

            try {
                // The file is read frame by frame, then row by row, then pixel by pixel, and that
                // order must match the layout of the binary file.
                for ( int m = 0; m < sectorCount_px; m++ ) {
                    int vertIndex = vertOffset + m;
                    vertIndex = (int) Math.Floor( vertIndex / scaleVert + 0.5 );
                    if ( vertIndex >= pixelVertLimit ) {
                        vertIndex = pixelVertLimit - 1;
                    }

                    int cubesVertIndex = vertOffset + m;
                    cubesVertIndex = (int) Math.Floor( cubesVertIndex / cubesScaleVert + 0.5 );
                    if ( cubesVertIndex >= cubesPixelVertLimit ) {
                        cubesVertIndex = cubesPixelVertLimit - 1;
                    }
                    
                    for ( int k = 0; k < sectorHeight_px; k++ ) {
                        int depthIndex = (int) Math.Floor( k / scaleDepth + 0.5 );
                        if ( depthIndex >= pixelDepthLimit ) {
                            depthIndex = pixelDepthLimit - 1;
                        }

                        int cubesDepthIndex = (int) Math.Floor( k / cubesScaleDepth + 0.5 );
                        if ( cubesDepthIndex >= cubesPixelDepthLimit ) {
                            cubesDepthIndex = cubesPixelDepthLimit - 1;
                        }
                        
                        for ( int i = 0; i < sectorWidth_px; i++ ){
                            int horizIndex = horizOffset + i;
                            horizIndex = (int) Math.Floor( horizIndex / scaleHoriz + 0.5 );
                            if ( horizIndex >= pixelHorizLimit ) {
                                horizIndex = pixelHorizLimit - 1;
                            }

                            int cubesHorizIndex = horizOffset + i;
                            cubesHorizIndex = (int) Math.Floor( cubesHorizIndex / cubesScaleHoriz + 0.5 );
                            if ( cubesHorizIndex >= cubesPixelHorizLimit ) {
                                cubesHorizIndex = cubesPixelHorizLimit - 1;
                            }
                            
                            UInt16 curSample = (UInt16) ( reader.ReadSingle() * 32767 );

                            int curIndex = horizIndex * pixelDepthLimit * pixelVertLimit + depthIndex * pixelVertLimit + vertIndex;
                            if ( dataSet[curIndex] < curSample ) {
                                dataSet[curIndex] = curSample;
                            }

                            curIndex = cubesHorizIndex * cubesPixelDepthLimit * cubesPixelVertLimit + cubesDepthIndex * cubesPixelVertLimit + cubesVertIndex;
                            if ( cubesSet[curIndex] < curSample ) {
                                cubesSet[curIndex] = curSample;
                            }
                        }
                    }
                }
            }
            catch {
            }
            
            reader.Close();
        }
    }
}
