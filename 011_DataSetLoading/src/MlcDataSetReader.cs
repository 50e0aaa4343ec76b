using System;
using System.IO;
using System.Windows.Forms;


namespace DataSetLoading
{
    /// <summary>
    /// Class for reading .mlc files as data set sources
    /// </summary>
    public class MlcDataSetReader : DataSetReader
    {
        /// <summary>
        /// Indexes of horizontal limit files
        /// </summary>
        protected int firstHorizPosition;
        protected int lastHorizPosition;
        
        /// <summary>
        /// Indexes of vertical limit files
        /// </summary>
        protected int firstVertPosition;
		protected int lastVertPosition;
        
        /// <summary>
        /// Amount of files by horizontal and vertical axis
        /// </summary>
		protected int fileCountHoriz;
		protected int fileCountVert;
        
        /// <summary>
        /// Single slice mode
        /// </summary>
        protected bool oneSlice;

        /// <summary>
        /// Only one file to load
        /// </summary>
        protected bool oneFile;

        /// <summary>
        /// Echo-scan width in pixels
        /// </summary>
        protected int frameWidth_px;

        /// <summary>
        /// Echo-scan height in pixels
        /// </summary>
        protected int frameHeight_px;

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
        /// Shot step in millimeters
        /// </summary>
		protected double stepHorizFromFile;
		protected double stepVertFromFile;
		protected double stepDepthFromFile;
        
        /// <summary>
        /// Shot step in horizontal volume dimension, if echo-scans are multi-shot
        /// </summary>
		protected double frameStep_px;

        /// <summary>
        /// Real length of data volume horizontal direction
        /// </summary>
		private int pixelHorizLimit;
        
        /// <summary>
        /// Real length of data volume depth direction
        /// </summary>    
        private int pixelDepthLimit;
        
        /// <summary>
        /// Horizontal limit scale factor
        /// </summary>
		private double scaleHoriz;
        
        /// <summary>
        /// Depth limit scale factor
        /// </summary>
        private double scaleDepth;

        /// <summary>
        /// Real length of cubes volume horizontal direction
        /// </summary>
        private int cubesPixelHorizLimit;

        /// <summary>
        /// Real length of cubes volume depth direction
        /// </summary>
        private int cubesPixelDepthLimit;

        /// <summary>
        /// Horizontal limit scale factor for cubes
        /// </summary>
        private double cubesScaleHoriz;

        /// <summary>
        /// Depth limit scale factor for cubes
        /// </summary>
        private double cubesScaleDepth;

        // Switch parameters for reading sample file
        private bool edgeZero   = true;
        private bool centerZero = true;
        
        /// <summary>
        /// Viewer reader constructor
        /// </summary>
        /// <param name="maxTextureAllSize">Maximal possible volume for texture</param>
        /// <param name="maxTextureDimSize">Maximal possible dimension for texture</param>
        /// <param name="dataFileName">Data set file name with ".mlc" extension</param>
        /// <param name="isFull">Sets if MAX_3D_TEXTURE_MEMORY is not to be taken into account</param>
        /// <param name="edgeZero">If sample file counts from zero</param>
        /// <param name="centerZero">If coordinates are signed</param>
        public MlcDataSetReader( int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull,
                                 bool edgeZero, bool centerZero ) : base( maxTextureAllSize, maxTextureDimSize, dataFileName, isFull )
        {
            DataType = DataSetType.MIRALITE_MLC;
            this.edgeZero   = edgeZero;
            this.centerZero = centerZero;
        }
 
        /// <summary>
        /// Call this method to start data loading ( synchronous call )
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            if ( !CheckForData() ) {
                return LoadingErrorEnum.FileNotFound;
            }

            if ( !ReadParameters() ) {
                return LoadingErrorEnum.FileNotFound;
            }

            CheckSizes();
            
            // A BSCAN container is read directly as one frame. Otherwise the "h-v.vwr" files next
            // to it are read as a grid.
            if ( oneFile ) {            // Reading the film scan code
                ReadFrame();    
            }
            else {
                ReadDataVolume();   // Reading a set of echo-scans (folder structure should be of .mlc container)
            }

            return LoadingErrorEnum.OK;
        }
        
        /// <summary>
        /// Checks data to load for containing either a film frame or an echo-plane or a set of echo-planes in folder structure
        /// </summary>
        private bool CheckForData()
        {
            // Check container file for being blank
            string[] vwrContent = File.ReadAllLines( fileName );
            // The second line of the container gives the kind of data. Fewer than two lines counts
            // as no data.
            if ( vwrContent == null || vwrContent.Length < 2 ) {
                return false;
            }

            string fileType = vwrContent[1];    // Section idicator for reading .vwr-file
            
            // Read mode is set by file formatting
            if ( fileType == "Type:BSCAN" ) {
                fileCountHoriz = 1;
                fileCountVert  = 1;
                oneSlice = true;
                oneFile  = true;
                return true;
            }

            string docFolder = Path.GetDirectoryName( fileName );
            string[] subFiles = Directory.GetFiles( docFolder, "*-*.vwr" );
            if ( subFiles.Length == 0 ) {
                return false;
            }
            
            int    minHp = int.MaxValue;    // Coordonates minimum values for two positions
            int    maxHp = -1;
            int    minVp = int.MaxValue;
            int    maxVp = -1;
            for ( var i = 0; i < subFiles.Length; i++ ) {
                // Data folder. Substitution of parent folder name
                subFiles[i] = subFiles[i].Replace( docFolder + Path.DirectorySeparatorChar, "" );
                subFiles[i] = subFiles[i].Replace( ".vwr",  "" );
                subFiles[i] = subFiles[i].Replace( ".VWR",  "" );
                
                // Address values parsing
                int sep = subFiles[i].LastIndexOf( "-" );   // "-" - separator between horizontal and vertical address
                int hp;
                bool hasHp = int.TryParse( subFiles[i].Remove( sep ), out hp );
                int vp;
                bool hasVp = int.TryParse( subFiles[i].Remove( 0, sep + 1 ), out vp );
                if ( !hasHp || !hasVp ) {
                    continue;
                }

                // Extra address parameters refresh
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
                        
            fileCountHoriz = maxHp - minHp + 1;     // (maximum index) - (minimum index) = (files count in dimension) - 1
            fileCountVert  = maxVp - minVp + 1;

            if ( fileCountHoriz < 1 || fileCountVert < 1 ) {
                return false;
            }

            // Useable set of values (from parsed data)
            firstHorizPosition = minHp;
            lastHorizPosition  = maxHp;
            firstVertPosition  = minVp;
            lastVertPosition   = maxVp;

            // A grid with a single vertical row is stored as a one-slice volume.
            oneSlice = fileCountVert == 1;
            
            return true;
        }
        
        /// <summary>
        /// Reads parameter text file by .mlc-file name and gets volume dimenisions
        /// </summary>
        private bool ReadParameters()
        {
            // Parameter container
            string parFile = fileName.Replace( ".mlc", ".par" );
            // The .par file is found by replacing the extension in the container name. If the name
            // has neither ".mlc" nor ".MLC", the container file itself is checked.
            parFile = parFile.Replace( ".MLC", ".par" );
            if ( !File.Exists( parFile ) ) {
                return false;
            }

            string[] parContent = File.ReadAllLines( parFile );
            if ( parContent == null || parContent.Length == 0 ) {
                return false;
            }

            int _numFrameSkip = ParseParameters( parContent, "35:" );
            // The value from key 36 is multiplied by (value from key 35 - 1). If key 35 is
            // missing, that gives -2 times the value.
            float _EpiStepSize = ParseParameters( parContent, "36:" ) * (float) ( _numFrameSkip - 1 );

            float x = ParseParameters( parContent, "20:" );

            // Real increments
            stepVertFromFile  = ParseParameters( parContent, "21:" );   // Data are axis shot steps
            int scanWidth = ParseParameters( parContent, "63:" ); 
            int scanDepth = ParseParameters( parContent, "64:" );

            // Original (before postprocess) frame  sizes
            frameWidth_px  = ParseParameters( parContent, "65:" );    // Frame size in pixels
            frameHeight_px = ParseParameters( parContent, "66:" );
            if ( frameWidth_px < 1 || frameHeight_px < 1 ) {
                return false;
            }

            // Volume dimensions
            if ( oneSlice ) {   // Single echo-scan
                // A near-zero step keeps the GL size of a one-row volume close to zero without
                // being zero.
                stepVertFromFile = 0.0001;
            }
                
            stepHorizFromFile = scanWidth / (double) ( frameWidth_px - 1 );
            stepDepthFromFile = scanDepth / (double) ( frameHeight_px - 1 );

            // This is the horizontal grid step in pixels. For example, x = 10 mm with 0.5 mm
            // pixels gives 20 pixels between neighbouring files.
            frameStep_px = fileCountHoriz > 1 ? x / stepHorizFromFile : 0;
            pixelHorizFromFile = (int) ( frameStep_px * ( fileCountHoriz - 1 ) ) + frameWidth_px;    // frameWidth_px is a echo-scan in data
            // For a volume that is not one slice, each file adds exactly one vertical sample.
            pixelVertFromFile = oneSlice ? 2 : fileCountVert;   // DataSetReader is designed for 3D data sets and would not be able to load 2D texture, so one more sample is added
            pixelDepthFromFile = frameHeight_px;   // Scan height in pixels
            if ( pixelHorizFromFile < 1 ) {
                return false;
            }

            // OpenGL settings and volume dimesions
            originGLX = 0.0f;
            originGLY = 0.0f;
            // Integer division is used here: a scanWidth of 101 gives -50.
            originGLZ = edgeZero ? 0.0f : -scanWidth / 2 + ( centerZero ? 0.0f : _EpiStepSize / 2.0f );
                
            sizeGLX = (float) stepVertFromFile * ( pixelVertFromFile - 1 );
            sizeGLY = scanDepth;
            sizeGLZ = (fileCountHoriz - 1) * x + scanWidth;
            
            // Here dataBitCount is set to -1. The M3d reader sets 15 instead.
            dataBitCount = -1;

            return true;
        }

        /// <summary>
        /// Safely reading data from parameter array for interger values
        /// </summary>
        /// <param name="parLines">Array of .par-file content (lines)</param>
        /// <param name="indStr">Value of index (for example, from 35: to 66:</param>
        /// <returns>Interger readed value by index, if errors occur return value is -1</returns>
        protected int ParseParameters( string[] parLines, string indStr )
        {
            string curLine = null;
            // Each parameter line
            foreach ( var s in parLines ) {     // foreach cycle must contain non-empty string to avoid array handling error
                // Lines shorter than 3 characters are skipped. Keys are
                // 3-character prefixes such as "35:".
                if ( s.Length >= 3 && s.Substring( 0, 3 ) == indStr ) {
                    curLine = s;
                    break;
                }
            }
            if ( curLine == null ) {    // Fail case
                return -1;
            }
            
            // Every copy of the key in the line is removed, not only the prefix.
            curLine = curLine.Replace( indStr, "" );    // The indicating symbols are deleted without any extra spaces
            
            // String is supposed to be an interger value
            int intValue;
            bool parsed = int.TryParse( curLine, out intValue );
            if ( parsed ) {
                return intValue;    // Success case
            }

            return -1;  // Fail case
        }

        /// <summary>
        /// Checks OpenGL capacity for different dimensions if and transformes it if necessary
        /// </summary>
        private void CheckSizes()
        {
            int horExtraLimit, depExtraLimit;
            if ( isFull ) {     // MAX_3D_TEXTURE_MEMORY-dependant vsrion
                // In full mode the texture budget is shared by the vertical count, so horizontal
                // and depth sides get the square root of what is left. For example, a budget of
                // 4,000,000 with 4 rows gives 1000.
                int horDimension = (int) Math.Floor( Math.Sqrt( maxTextureAllSize / pixelVertFromFile ) );  // These lines are for a single vertical dimension and two other dimentions
                if ( horDimension > maxTextureDimSize ) {
                    horExtraLimit = maxTextureDimSize;
                }
                else {
                    horExtraLimit = horDimension;
                }
                depExtraLimit = horExtraLimit;

            }
            else {              // MAX_3D_TEXTURE_DIMENSION-dependant version
                // Without full mode, horizontal and depth are fixed at 500. The vertical axis is
                // never scaled.
                horExtraLimit = 500;
                depExtraLimit = 500;
            }

            // Horizontal shot count limit if it is more then the capacity
            if ( pixelHorizFromFile > horExtraLimit ) {
                double horizScaleFactor = pixelHorizFromFile / (double) horExtraLimit;
                pixelHorizLimit = (int) Math.Floor( pixelHorizFromFile / horizScaleFactor );
                scaleHoriz = pixelHorizFromFile / (double) pixelHorizLimit;
            }
            else {
                pixelHorizLimit = pixelHorizFromFile;
                scaleHoriz = 1;
            }

            // Depth shot count limit if it is more then the capacity
            if ( pixelDepthFromFile > depExtraLimit ) {
                double depthScaleFactor = pixelDepthFromFile / (double) depExtraLimit;
                pixelDepthLimit = (int) Math.Floor( pixelDepthFromFile / depthScaleFactor );
                scaleDepth = pixelDepthFromFile / (double) pixelDepthLimit;
            }
            else {
                pixelDepthLimit = pixelDepthFromFile;
                scaleDepth = 1;
            }

            // The vertical size is kept as read from the files, since there is one sample per grid
            // row and no limit is applied to it.
            dimensionGLX = pixelVertFromFile;    // Because of automatic size correction only vertical length can be greater than capacity  (pixelVertLimit).
            dimensionGLY = pixelDepthLimit;
            dimensionGLZ = pixelHorizLimit;

            int maxPixelCount = 100;

            // Cubes horizontal shot count limit if it is more then the capacity
            if ( pixelHorizFromFile > maxPixelCount ) {
                double horizScaleFactor = pixelHorizFromFile / (double) maxPixelCount;
                cubesPixelHorizLimit = (int) Math.Floor( pixelHorizFromFile / horizScaleFactor );
                cubesScaleHoriz = pixelHorizFromFile / (double) cubesPixelHorizLimit;
            }
            else {
                cubesPixelHorizLimit = pixelHorizFromFile;
                cubesScaleHoriz = 1;
            }

            // Cubes Depth shot count limit if it is more then the capacity
            if ( pixelDepthFromFile > maxPixelCount ) {
                double depthScaleFactor = pixelDepthFromFile / (double) maxPixelCount;
                cubesPixelDepthLimit = (int) Math.Floor( pixelDepthFromFile / depthScaleFactor );
                cubesScaleDepth = pixelDepthFromFile / (double) cubesPixelDepthLimit;
            }
            else {
                cubesPixelDepthLimit = pixelDepthFromFile;
                cubesScaleDepth = 1;
            }

            dimensionCubesX = pixelVertFromFile;
            dimensionCubesY = cubesPixelDepthLimit;
            dimensionCubesZ = cubesPixelHorizLimit;
        }
        
        /// <summary>
        /// Special method for reading a film scan without using file containers
        /// </summary>
        private void ReadFrame()
        {
            int volumeSize = pixelHorizLimit * pixelDepthLimit * pixelVertFromFile;     // This is an single echo-scan volume scale (vertical direction is always 1 and two samples aer added because of limitations)
            dataSet = new UInt16[volumeSize];

            int cubesVolumeSize = cubesPixelHorizLimit * cubesPixelDepthLimit * pixelVertFromFile;
            cubesSet = new UInt16[cubesVolumeSize];

            // Binary data reading
            string mlcFile = fileName.Replace( ".mlc", ".vwr" );    // There by convetion the source data file must be .vwr image
            mlcFile = mlcFile.Replace( ".MLC", ".vwr" );
            if ( File.Exists( mlcFile ) ) {
                ReadOneFileOneSlice(mlcFile, 0);
            }

            RaiseEvent( 100, "" );
        }
        
        /// <summary>
        /// Reading data file and getting data volume singnal values
        /// </summary>
        private void ReadDataVolume()
        {
            string dataPath = Path.GetDirectoryName( fileName ) + Path.DirectorySeparatorChar;
            int volumeSize = pixelHorizLimit * pixelDepthLimit * pixelVertFromFile;
            dataSet = new UInt16[volumeSize];

            int cubesVolumeSize = cubesPixelHorizLimit * cubesPixelDepthLimit * pixelVertFromFile;
            cubesSet = new UInt16[cubesVolumeSize];

            // Binary data scan of "*-*.vwr" files
            for ( int i = firstVertPosition; i <= lastVertPosition; i++ ) {     // i is a vertical axis shot pixel
                string verticalPart = "-" + Convert.ToString( i );
                for ( int j = firstHorizPosition; j <= lastHorizPosition; j++ ){     // j is a horizontal axis shot pixel
                    string horizontalPart = Convert.ToString( j );
                    string binFile = dataPath + horizontalPart + verticalPart + ".vwr";     // The container has to contain local numeric address in file system (*-*.vwr form)

                    int horizOffset = (int) ( frameStep_px * ( j - firstHorizPosition ) );
                    if ( horizOffset < 0 ) {
						horizOffset = 0;
					}

                    if ( File.Exists( binFile ) ) {
                        if ( oneSlice ) {
                            ReadOneFileOneSlice( binFile, horizOffset );
                        }
                        else {
                            // The vertical grid index is used directly as the vertical sample
                            // index, because vertical is not scaled here.
                            ReadOneFile( binFile, i - firstVertPosition, horizOffset );
                        }
                    }

                    int newPercent = ( ( i - firstVertPosition + 1 ) * fileCountHoriz + j - firstHorizPosition + 1 ) * 100 / ( fileCountVert * fileCountHoriz );
                    if ( newPercent > percentLoaded ) {
                        RaiseEvent( newPercent, "" );
                    }
                    
                    percentLoaded = newPercent;
                }
            }

            RaiseEvent( 100, "" );
        }


        /// <summary>
        /// Reading one data (.vwr) file and filling up part of data container. Interpulation is made by means of neighbouring points
        /// </summary>
        /// <param name="binFile">A string path to data file</param>
        /// <param name="vertOffset">Offset from data container upper edge</param>
        /// <param name="horizOffset">Offset from  data container left edge</param>
        private void ReadOneFile( string binFile, int vertOffset, int horizOffset )
        {
            BinaryReader reader = new BinaryReader( File.Open( binFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) );

            try {
                for ( int k = 0; k < frameHeight_px; k++ ) {
                    int depthIndex = (int) Math.Floor( k / scaleDepth + 0.5 );
                    if ( depthIndex >= pixelDepthLimit ) {
                        depthIndex = pixelDepthLimit - 1;
                    }

                    int cubesDepthIndex = (int) Math.Floor( k / cubesScaleDepth + 0.5 );
                    if ( cubesDepthIndex >= cubesPixelDepthLimit ) {
                        cubesDepthIndex = cubesPixelDepthLimit - 1;
                    }

                    for ( int i = 0; i < frameWidth_px; i++ ) {
                        int horizIndex = horizOffset + i;   // X axis sample index with offset
                        horizIndex = (int) Math.Floor( horizIndex / scaleHoriz + 0.5 );
                        if ( horizIndex >= pixelHorizLimit ) {
                            horizIndex = pixelHorizLimit - 1;
                        }

                        int cubesHorizIndex = horizOffset + i;  // X index offset division
                        cubesHorizIndex = (int) Math.Floor( cubesHorizIndex / cubesScaleHoriz + 0.5 );
                        if ( cubesHorizIndex >= cubesPixelHorizLimit ) {
                            cubesHorizIndex = cubesPixelHorizLimit - 1;
                        }

                        // Each sample is stored as 32 bits, and the cast to UInt16 keeps only the
                        // low 16 bits.
                        UInt16 curSample = (UInt16) reader.ReadUInt32();
                        
                        int curIndex = horizIndex * pixelDepthLimit * pixelVertFromFile + depthIndex * pixelVertFromFile + vertOffset;
                        if ( dataSet[curIndex] < curSample ) {
                            dataSet[curIndex] = curSample;
                        }

                        int cubesCurIndex = cubesHorizIndex * cubesPixelDepthLimit * pixelVertFromFile + cubesDepthIndex * pixelVertFromFile + vertOffset;     // similar for 100-scale version
                        if ( cubesSet[cubesCurIndex] < curSample ) {
                            cubesSet[cubesCurIndex] = curSample;
                        }
                    }
                }
            }
            catch {
            }

            reader.Close();
        }

        /// <summary>
        /// Reading one ( .vwr ) film scan file and filling up data container
        /// </summary>
        /// <param name="binFile">String path to data file</param>
        /// <param name="horizOffset">Offset from data container left edge</param>
        private void ReadOneFileOneSlice( string binFile, int horizOffset )
        {
            BinaryReader reader = new BinaryReader( File.Open( binFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) );

            try {
                for ( int k = 0; k < frameHeight_px; k++ ) {
                    int depthIndex = (int) Math.Floor( k / scaleDepth + 0.5 );
                    if ( depthIndex >= pixelDepthLimit ) {
                        depthIndex = pixelDepthLimit - 1;
                    }

                    int cubesDepthIndex = (int) Math.Floor( k / cubesScaleDepth + 0.5 );
                    if ( cubesDepthIndex >= cubesPixelDepthLimit ) {
                        cubesDepthIndex = cubesPixelDepthLimit - 1;
                    }
                    
                    for ( int i = 0; i < frameWidth_px; i++ ) {
                        int horizIndex = horizOffset + i;   // X axis shot index limit for image scan
                        horizIndex = (int) Math.Floor( horizIndex / scaleHoriz + 0.5 );
                        if ( horizIndex >= pixelHorizLimit ) {
                            horizIndex = pixelHorizLimit - 1;
                        }

                        int cubesHorizIndex = horizOffset + i;      // X axis shot index limit for 100-scale image scan
                        cubesHorizIndex = (int) Math.Floor( cubesHorizIndex / cubesScaleHoriz + 0.5 );
                        if ( cubesHorizIndex >= cubesPixelHorizLimit ) {
                            cubesHorizIndex = cubesPixelHorizLimit - 1;
                        }

                        UInt16 curSample = (UInt16) reader.ReadUInt32();
                        
                        // The one-slice volume is two samples thick vertically, so index and index
                        // + 1 both get the sample.
                        int curIndex = horizIndex * pixelDepthLimit * pixelVertFromFile + depthIndex * pixelVertFromFile;     // Each scan file is single in vertical dimension but has two points because of software interpulation limitation
                        if ( dataSet[curIndex] < curSample ) {
                            dataSet[curIndex] = curSample;
                        }
                        if ( dataSet[curIndex + 1] < curSample ) {
                            dataSet[curIndex + 1] = curSample;
                        }

                        int cubesCurIndex = cubesHorizIndex * cubesPixelDepthLimit * pixelVertFromFile + cubesDepthIndex * pixelVertFromFile;
                        if ( cubesSet[cubesCurIndex] < curSample ) {
                            cubesSet[cubesCurIndex] = curSample;
                        }
                        if ( cubesSet[cubesCurIndex + 1] < curSample ) {
                            cubesSet[cubesCurIndex + 1] = curSample;
                        }
                    }
                }
            }
            catch ( Exception exc) {
                // Unlike the other readers, a read error here shows a message box, and loading
                // then goes on with the data read so far.
                MessageBox.Show( exc.ToString() );
            }

            reader.Close();
        }
    }
}
