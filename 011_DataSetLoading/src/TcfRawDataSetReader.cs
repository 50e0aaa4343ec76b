/*
 * Loads a volume from a directory of integer-named ".ascan" files, one depth column per file, plus
 * a 64-byte header in fileName. Read scans the directory for the range of file numbers, parses the
 * header and lets the user confirm velocity and depth, derives reduced depth counts for the
 * drawing set and the cube set, then fills both arrays file by file. The order matters: the header
 * step uses the scanned file count, and the volume step uses the limits and scales set by
 * CheckSizes. Samples that land in the same depth bin are merged by keeping the largest magnitude.
 */
using System;
using System.IO;

namespace DataSetLoading
{
    /// <summary>
    /// Dateset from Hungary
    /// </summary>
    public class TcfRawDataSetReader : DataSetReader
    {
        /// <summary>
        /// Smallest and largest integer file names found; a file's column index is its number minus
        /// firstHorizPosition.
        /// </summary>
        protected int firstHorizPosition;
        protected int lastHorizPosition; // absolute positions
        /// <summary>
        /// Counts every position between first and last, gaps included, so files 3 and 7 give 5
        /// columns.
        /// </summary>
        protected int fileCountHoriz;
        protected int pixelHorizFromFile;
        protected int pixelVertFromFile;
        protected int pixelDepthFromFile;

        private int pixelDepthLimit;     // number of depth pixels to read for drawing
        /// <summary>
        /// Source samples per drawn sample, for example 2.5 when 2500 samples are reduced to 1000.
        /// </summary>
        private double scaleDepth;
        private int cubesPixelDepthLimit;  // number of depth pixels to read for cube intersections
        private double cubesScaleDepth;

        /// <summary>
        /// Constructor for Monolith (.tcf) format
        /// </summary>
        /// <param name="maxTextureSize"></param>
        /// <param name="dataFileName">Name of the with the numeric data.</param>
        /// <param name="isFull">Is a full dataset loaded. If false, the volume size will be limited.</param>
        public TcfRawDataSetReader (int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull) : 
            base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull) { }


        public override LoadingErrorEnum Read()
        {
            // CheckForData must run before ReadHeader, because ReadHeader copies fileCountHoriz
            // into pixelHorizFromFile.
            if (!CheckForData()) { return LoadingErrorEnum.FileNotFound; }
            switch (ReadHeader())
            {
                case LoadingErrorEnum.FileNotFound: return LoadingErrorEnum.FileNotFound;
                case LoadingErrorEnum.NoReport: return LoadingErrorEnum.NoReport;
            }
            CheckSizes();
            ReadDataVolume();
            return LoadingErrorEnum.OK;
        }


        private bool CheckForData()
        {
            string name = Path.GetFileName(this.fileName);
            string directory = Path.GetDirectoryName(this.fileName);
            // Only the directory of fileName is scanned. Names that do not parse as integers after
            // the path and extension are stripped are ignored.
            string[] files = Directory.GetFiles(directory, "*.ascan");
            if (files.Length == 0) { return false; }
            int min = int.MaxValue;
            int max = -1;

            for (int i = 0; i < files.Length; i++)
            {
                files[i] = files[i].Replace(directory + "\\", "");
                files[i] = files[i].Replace(".ascan", "");
                files[i] = files[i].Replace(".ASCAN", "");
                int h;
                if (int.TryParse(files[i], out h))
                {
                    if (h < min) { min = h; }
                    if (h > max) { max = h; }
                }
            }
            // With no parseable names, max stays -1 and min stays int.MaxValue, so this gives
            // -2147483647 and the check below rejects it. A single file gives 1 and is rejected
            // too.
            this.fileCountHoriz = max - min + 1;
            if (fileCountHoriz <= 1) { return false; }
            this.firstHorizPosition = min;
            this.lastHorizPosition = max;
            return true;
        }

        /// <summary>
        /// Reads the smallest size data from each of the volume files. 
        /// They will be processed further when the actual required size or all the files are available.
        /// Original is: short.
        /// </summary>
        /// <returns></returns>
        private LoadingErrorEnum ReadHeader()
        {
            if (!File.Exists(fileName)) { return LoadingErrorEnum.FileNotFound; }
            int headerLength = 64;
            byte[] headerData = new byte[headerLength];

            BinaryReader br = new BinaryReader(File.OpenRead(fileName));
            int headerLength2 = br.Read(headerData, 0, headerLength);
            br.Close();

            // Only bytes 2 to 5 are compared as the signature. The other header fields are read at
            // fixed offsets.
            if (headerLength2 <= 0) { return LoadingErrorEnum.FileNotFound; }
            if (headerData[2] != 65 || headerData[3] != 49 ||  // A1
                headerData[4] != 50 || headerData[5] != 50)    // 22
            { return LoadingErrorEnum.FileNotFound; }

            this.DataType = DataSetType.MONOLITH_TCF;
            this.pixelHorizFromFile = fileCountHoriz;
            this.pixelVertFromFile = 1;

            float pixelSize = (float)headerData[32];
            // Little-endian pair, so bytes 0x0C and 0x02 give 524.
            int pixelNum = Decipher2ushort(headerData[36], headerData[37]);         // number of pixels, each 1 byte size
            int soundSpeed = Decipher2ushort(headerData[38], headerData[39]);       // = 5900
            UInt16 samplePeriod = (UInt16)headerData[40];                          // = 100  (u=10 ns)

            // Entering the sound speed
            EnterVelocityForm enterVelocity = new EnterVelocityForm();
            enterVelocity.Velocity = soundSpeed;
            enterVelocity.ShowDialog();
            soundSpeed = enterVelocity.Velocity;
            enterVelocity.Dispose();

            // With 5900 and 100 this is 5900 / (2000 * 10) = 0.295.
            float pixelMeter = (float)soundSpeed / (2000 * (float) samplePeriod / 10);    // distance covered by 2 pixels [meter]

            // The cast truncates. For 82 samples, 0.295 * 82 = 24.19 becomes 24, which the user
            // may then change in the depth dialog.
            int fileSize = (int)(pixelMeter * pixelNum);                 // size in meter ~ 24 m
            EnterDepthForm enterDepth = new EnterDepthForm();
            enterDepth.Depth = fileSize;
            enterDepth.ShowDialog();
            fileSize = enterDepth.Depth;
            enterDepth.Dispose();

            // Converts the chosen depth back to a sample count: round(24 / 0.295) + 1 = 81 + 1 =
            // 82. The clamp below keeps it within the samples the header declares.
            pixelDepthFromFile = (int)Math.Round(fileSize/pixelMeter) + 1;

            if (pixelDepthFromFile > pixelNum) { pixelDepthFromFile = pixelNum; }

            originGLX = 0;
            originGLY = 0;
            originGLZ = 0;

            // This replaces the 1 set above. Each depth sample is written to both vertical slots,
            // so the volume is two columns wide, and sizeGLX spans 0.0001 * (2 - 1).
            this.pixelVertFromFile = 2;
            // Each extent is spacing times (count - 1), the distance from the first sample centre
            // to the last.
            this.sizeGLX = (float)0.0001 * (pixelVertFromFile - 1);
            this.sizeGLY = (float)pixelMeter * (pixelDepthFromFile - 1);
            this.sizeGLZ = pixelSize * (pixelHorizFromFile - 1);

            this.dataBitCount = 10;

            return LoadingErrorEnum.OK;
        }


        private static ushort Decipher2ushort(byte b0, byte b1)
        {
            return (ushort)(((0x00FF & b0))
                          | ((b1 << 8) & 0xFF00));
        }


        private void CheckSizes()
        {
            int maxReduced;         // the maximum number possible to read for the depth*
            if (this.isFull)
            {
                // Only depth is reduced, so the texture budget is divided by the fixed vertical
                // and horizontal counts. Integer division rounds down.
                int maxReducedAll = maxTextureAllSize / pixelVertFromFile / pixelHorizFromFile;
                if (maxReducedAll > maxTextureDimSize) { maxReducedAll = maxTextureDimSize; }
                maxReduced = maxReducedAll;
            }
            else { maxReduced = 1000; }
            //*Remark: the other dimensions can not be reduced.


            if (pixelDepthFromFile > maxReduced)
            {
                double stepDepth = (double)pixelDepthFromFile / (double)maxReduced;
                // This comes out at about maxReduced: 2500 samples with maxReduced 1000 give step
                // 2.5, limit floor(2500 / 2.5) = 1000 and scale 2.5.
                this.pixelDepthLimit = (int)Math.Floor(pixelDepthFromFile / stepDepth);
                this.scaleDepth = (double)pixelDepthFromFile / (double)pixelDepthLimit;
            }
            else
            {
                this.pixelDepthLimit = pixelDepthFromFile;
                this.scaleDepth = 1; ;
            }
            this.dimensionGLX = this.pixelVertFromFile;
            this.dimensionGLY = this.pixelDepthLimit;
            this.dimensionGLZ = this.pixelHorizFromFile;

            // The cube set uses a fixed cap of 100 depth bins with the same reduction, so 82
            // samples stay at 82 with scale 1.
            int maxCubesDepth = 100;
            if (pixelDepthFromFile > maxCubesDepth)
            {
                double stepDepthCubes = (double)pixelDepthFromFile / (double)maxCubesDepth;
                this.cubesPixelDepthLimit = (int)Math.Floor(pixelDepthFromFile / stepDepthCubes);
                this.cubesScaleDepth = (double)pixelDepthFromFile / (double)cubesPixelDepthLimit;
            }
            else
            {
                this.cubesPixelDepthLimit = pixelDepthFromFile;
                this.cubesScaleDepth = 1; ;
            }
            this.dimensionCubesX = this.pixelVertFromFile;
            this.dimensionCubesY = this.cubesPixelDepthLimit;
            this.dimensionCubesZ = this.pixelHorizFromFile;
        }


        private void ReadDataVolume()
        {
            string directory = Path.GetDirectoryName(fileName);
            // The layout has horizontal index outermost, then depth bin, then the vertical slot.
            // The new arrays start at zero, so positions with no file stay zero.
            int dataLength = pixelHorizFromFile * pixelVertFromFile * this.pixelDepthLimit;
            this.dataSet = new ushort[dataLength];
            int cubesDataLength = pixelHorizFromFile * pixelVertFromFile * this.cubesPixelDepthLimit;
            this.cubesSet = new ushort[cubesDataLength];
            for (int horizPos = firstHorizPosition; horizPos <= lastHorizPosition; horizPos++)
            {
                int horizInd = horizPos - firstHorizPosition;
                string name = Convert.ToString(horizPos);
                string filePath = Path.Combine(directory, name + ".ascan");
                if (File.Exists(filePath)) { ReadOneFile(filePath, horizInd); }
                // Integer percent of columns processed. An event is raised only when it increases,
                // and 100 is always raised at the end.
                int newpercentLoaded = (horizInd + 1) * 100 / this.fileCountHoriz;
                if (newpercentLoaded > this.percentLoaded) { this.RaiseEvent(newpercentLoaded, ""); }
                this.percentLoaded = newpercentLoaded;
            }
            RaiseEvent(100, "");
        }


        private void ReadOneFile(string actFileName, int horizInd)
        {
            BinaryReader br = new BinaryReader(File.Open(actFileName, FileMode.Open, FileAccess.Read));
            try
            {
                for (int j = 0; j < this.pixelDepthFromFile; j++)
                {
                    // Rounds j / scale to the nearest bin. With scale 2.5, j = 4 gives 2.1 and
                    // lands in bin 2. The clamp below keeps the last samples inside the array.
                    int pos = (int)Math.Floor((float)j / scaleDepth + 0.5);
                    if (pos >= this.pixelDepthLimit) { pos = this.pixelDepthLimit - 1; }
                    int cubesPos = (int)Math.Floor((float)j / cubesScaleDepth + 0.5);
                    if (cubesPos >= this.cubesPixelDepthLimit) { cubesPos = this.cubesPixelDepthLimit - 1; }

                    // Samples are read as little-endian signed 16-bit values and stored as their
                    // magnitude.
                    ushort act = (ushort)Math.Abs(br.ReadInt16());

                    int loc = horizInd * this.pixelDepthLimit * this.pixelVertFromFile + pos * this.pixelVertFromFile;
                    // Keeping the larger value merges all samples mapped to one bin by their
                    // maximum. The +1 line below writes the second vertical slot.
                    if (this.dataSet[loc] < act) { this.dataSet[loc] = act; }
                    loc = horizInd * this.pixelDepthLimit * this.pixelVertFromFile + pos * this.pixelVertFromFile + 1;
                    if (this.dataSet[loc] < act) { this.dataSet[loc] = act; }

                    int cubesloc = horizInd * this.cubesPixelDepthLimit * this.pixelVertFromFile + cubesPos * this.pixelVertFromFile;
                    if (this.cubesSet[cubesloc] < act) { this.cubesSet[cubesloc] = act; }
                    cubesloc = horizInd * this.cubesPixelDepthLimit * this.pixelVertFromFile + cubesPos * this.pixelVertFromFile + 1;
                    if (this.cubesSet[cubesloc] < act) { this.cubesSet[cubesloc] = act; }
                }
            }
            catch
            {
            }
            br.Close();
        }
    }
}
