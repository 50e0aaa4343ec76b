/*
 * Reads either one frame or a grid of frames stored as separate files named H-V, where H and V are
 * integer horizontal and vertical positions. It merges the frames into two downsampled arrays,
 * dataSet and cubesSet. Read calls CheckForData, ReadHeader, CheckSizes and then ReadFrame or
 * ReadDataVolume, in that order, because each step uses fields set by the one before: first the
 * position ranges, then frame geometry from the chosen .lbv header, then target sizes and scales.
 * Sample values come from .bin files or from .sin/.cos pairs with the same base name. Frames are
 * shifted horizontally by frameStep_px per position, and samples landing in the same cell keep the
 * maximum.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DataSetLoading
{
    // Чтение файлов с Миры
    public class LbvDataSetReader : DataSetReader
    {
        /// <summary>
        /// Inclusive ranges of the horizontal and vertical file numbers found by CheckForData; the
        /// read loops run from first to last.
        /// </summary>
        protected int firstHorizPosition = 0;
        protected int lastHorizPosition = 0;

        protected int firstVertPosition = 0;
        protected int lastVertPosition = 0;

        /// <summary>
        /// Number of positions each range spans, which is not necessarily the number of files
        /// found.
        /// </summary>
        protected int fileCountHoriz = 0;
        protected int fileCountVert = 0;

        /// <summary>
        /// oneSlice means there is one vertical position, stored as two identical layers. oneFile
        /// means the chosen name has no H-V form and is read alone.
        /// </summary>
        protected bool oneSlice = false;
        protected bool oneFile = false;

        /// <summary>
        /// Frame size in pixels from the .lbv header. Each data file holds frameHeight_px rows of
        /// frameWidth_px samples.
        /// </summary>
        protected int frameWidth_px = 0;
        protected int frameHeight_px = 0;

        /// <summary>
        /// Size of the assembled grid before downsampling. The horizontal size covers all shifted
        /// frames, the vertical size is one layer per position (two for oneSlice), and the depth is
        /// the frame height.
        /// </summary>
        protected int pixelHorizFromFile = 0;
        protected int pixelVertFromFile = 0;
        protected int pixelDepthFromFile = 0;
        protected double stepHorizFromFile = 0;
        protected double stepVertFromFile = 0;
        protected double stepDepthFromFile = 0;

        /// <summary>
        /// Horizontal shift in pixels between frames at adjacent horizontal positions; it is 0 when
        /// there is only one position.
        /// </summary>
        protected double frameStep_px = 0;

        private bool edgeZero = true;
        private bool centerZero = true;

        /// <summary>
        /// Target sizes and source-per-target scales for dataSet, then for cubesSet. The vertical
        /// axis is never downsampled.
        /// </summary>
        private int pixelHorizLimit = 0;
        private int pixelDepthLimit = 0;

        private double scaleHoriz = 0;
        private double scaleDepth = 0;

        private int cubesPixelHorizLimit = 0;
        private int cubesPixelDepthLimit = 0;

        private double cubesScaleHoriz = 0;
        private double cubesScaleDepth = 0;

        /// <summary>
        /// edgeZero and centerZero only affect originGLZ, which is computed in ReadHeader.
        /// </summary>
        public LbvDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull, bool edgeZero, bool centerZero) : 
            base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
        {
            DataType = DataSetType.JALBETOR_LBV;
            this.edgeZero = edgeZero;
            this.centerZero = centerZero;
        }

        public override LoadingErrorEnum Read()
        {
            // Данные записаны в отдельных файлах для каждого кадра, проверяем наличие полного набора
            if (!CheckForData())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            // Читаем заголовки файлов, проверяем, есть ли файлы для расчета вдоль движения
            if (!ReadHeader())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            // Выбираем уменьшенные размеры для чтения целиком или не целиком
            CheckSizes();

            // A single file is read by ReadFrame; a grid is read one position at a time by
            // ReadDataVolume.
            if (oneFile)
            {
                ReadFrame();
            }
            else
            {
                ReadDataVolume();
            }

            return LoadingErrorEnum.OK;
        }

        /// <summary>
        /// Edits files on disk in the folder of fileName. It writes the int 305 over the four bytes
        /// at offset 32 of every *-*.lbv file. It replaces the text "27:610" with "27:305" in every
        /// *-*.cfg file. A second call gives the same result.
        /// </summary>
        protected void ChangeFiles()
        {

            string path = Path.GetDirectoryName(fileName);
            string[] lbvFiles = Directory.GetFiles(path, "*-*.lbv");
            string[] cfgFiles = Directory.GetFiles(path, "*-*.cfg");

            byte[] newSize = BitConverter.GetBytes(305);

            // Исправляем количество кадров в lbv
            for (int i = 0; i < lbvFiles.Length; i++)
            {
                using (Stream stream = File.Open(lbvFiles[i], FileMode.Open))
                {
                    stream.Position = 32;
                    stream.Write(newSize, 0, 4);
                }
            }

            // Исправляем количество кадров в конфиге
            for (int i = 0; i < cfgFiles.Length; i++)
            {
                string file = cfgFiles[i];
                string text = File.ReadAllText(file);
                text = text.Replace("27:610", "27:305");
                File.WriteAllText(file, text);
            }
        }

        /// <summary>
        /// Finds the range of H and V numbers among the files named *-*.lbv next to fileName. Gaps
        /// inside the range are not checked here; the readers skip any position that has no data
        /// file.
        /// </summary>
        private bool CheckForData()
        {
            if (IsOneFile())
            {
                return true;
            }

            string path = Path.GetDirectoryName(fileName);
            string[] lbvFiles = Directory.GetFiles(path, "*-*.lbv");

            if (lbvFiles.Length == 0)
            {
                return false;
            }

            // Sentinels: if no name parses, the counts below come out negative and the method
            // returns false.
            int minIHoriz = int.MaxValue;
            int maxIHoriz = -1;
            int minIVert = int.MaxValue;
            int maxIVert = -1;

            for (int i = 0; i < lbvFiles.Length; i++)
            {
                lbvFiles[i] = lbvFiles[i].Replace(path + Path.DirectorySeparatorChar, "");
                lbvFiles[i] = lbvFiles[i].Replace(".lbv", "");
                lbvFiles[i] = lbvFiles[i].Replace(".LBV", "");
                // Splits at the last hyphen, so "12-3" gives horizontal 12 and vertical 3. Names
                // whose parts are not integers are skipped.
                int hyphenPos = lbvFiles[i].LastIndexOf("-");
                int iHoriz;
                bool isIHorizParsed = int.TryParse(lbvFiles[i].Remove(hyphenPos), out iHoriz);
                int iVert;
                bool isIVertParsed = int.TryParse(lbvFiles[i].Remove(0, hyphenPos + 1), out iVert);

                if (!isIHorizParsed || !isIVertParsed)
                {
                    continue;
                }

                if (iHoriz < minIHoriz)
                {
                    minIHoriz = iHoriz;
                }

                if (iHoriz > maxIHoriz)
                {
                    maxIHoriz = iHoriz;
                }

                if (iVert < minIVert)
                {
                    minIVert = iVert;
                }

                if (iVert > maxIVert)
                {
                    maxIVert = iVert;
                }
            }

            // Example: files 3-1, 4-1, 5-1 and 3-2 give horizontal 3..5 (count 3) and vertical
            // 1..2 (count 2), so oneSlice is false.
            fileCountHoriz = maxIHoriz - minIHoriz + 1;
            fileCountVert = maxIVert - minIVert + 1;

            if (fileCountHoriz < 1 || fileCountVert < 1)
            {
                return false;
            }

            firstHorizPosition = minIHoriz;
            lastHorizPosition = maxIHoriz;
            firstVertPosition = minIVert;
            lastVertPosition = maxIVert;
            oneSlice = fileCountVert == 1;

            return true;
        }

        /// <summary>
        /// Treats fileName as a single frame when its base name has no hyphen, or when either side
        /// of the last hyphen is not an integer. For example, "scan.lbv" and "scan-a.lbv" are
        /// single frames, and both counts are set to 1 here. "12-3.lbv" returns false, so the
        /// folder is scanned as a grid.
        /// </summary>
        private bool IsOneFile()
        {
            string path = Path.GetDirectoryName(fileName);
            string lbvFile = fileName;
            lbvFile = lbvFile.Replace(path + Path.DirectorySeparatorChar, "");
            lbvFile = lbvFile.Replace(".lbv", "");
            lbvFile = lbvFile.Replace(".LBV", "");
            int hyphenPos = lbvFile.LastIndexOf("-");

            if (hyphenPos == -1)
            {
                fileCountHoriz = 1;
                fileCountVert = 1;
                oneSlice = true;
                oneFile = true;
                return true;
            }

            int iHoriz;
            int iVert;
            bool isIHorizParsed = int.TryParse(lbvFile.Remove(hyphenPos), out iHoriz);
            bool isIVertParsed = int.TryParse(lbvFile.Remove(0, hyphenPos + 1), out iVert);

            if (!isIHorizParsed || !isIVertParsed)
            {
                fileCountHoriz = 1;
                fileCountVert = 1;
                oneSlice = true;
                oneFile = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the geometry from the .lbv named by fileName only and applies it to every frame of
        /// the grid. Fields read: pixel size at 0, an int at 4, pass offset and vertical step at 32
        /// and 36, physical frame width and height at 60 and 64, and their pixel counts at 68 and
        /// 72.
        /// </summary>
        private bool ReadHeader()
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            // Размер
            BinaryReader binReader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read));
            binReader.BaseStream.Seek(0, SeekOrigin.Begin);
            int pixelSize = binReader.ReadInt32();
            // kadrLength_px is the int at offset 4 times (pixelSize − 1). It is used only in
            // originGLZ, when edgeZero and centerZero are both false.
            float kadrLength_px = (float)binReader.ReadInt32() * (pixelSize - 1);

            // Размер шага
            binReader.BaseStream.Seek(32, SeekOrigin.Begin);
            float offsetBetweenPass = binReader.ReadInt32();
            stepVertFromFile = binReader.ReadInt32();

            // Размер кадра
            binReader.BaseStream.Seek(60, SeekOrigin.Begin);
            int frameWidth = binReader.ReadInt32();
            int frameHeight = binReader.ReadInt32();
            frameWidth_px = binReader.ReadInt32();
            frameHeight_px = binReader.ReadInt32();

            binReader.Close();

            // Если срез один, шаг между срезами условный
            if (oneSlice)
            {
                // With a single slice the vertical step becomes a small nonzero value, so sizeGLX
                // = step × (2 − 1) is tiny but not zero.
                stepVertFromFile = 0.0001;
            }

            // Вычисление шага кадра в пикселах
            stepHorizFromFile = (double)frameWidth / (double)(frameWidth_px - 1);
            stepDepthFromFile = (double)frameHeight / (double)(frameHeight_px - 1);
            frameStep_px = fileCountHoriz > 1 ? (offsetBetweenPass / stepHorizFromFile) : 0;

            // Example: 5 horizontal files with a 20 px shift and 101 px frames give 20·4 + 101 =
            // 181 horizontal pixels.
            pixelHorizFromFile = (int)(frameStep_px * (fileCountHoriz - 1)) + frameWidth_px;
            // A single slice gets two vertical layers, and the OneSlice readers write each value
            // into both.
            pixelVertFromFile = oneSlice ? 2 : fileCountVert;
            pixelDepthFromFile = frameHeight_px;

            // Положение и размеры матрицы

            originGLX = 0.0f;
            originGLY = 0.0f;
            // -frameWidth / 2 is integer division, so a width of 101 gives -50 before the optional
            // kadrLength_px / 2 term is added.
            originGLZ = edgeZero ? 0.0f : -frameWidth / 2 + (centerZero ? 0.0f : kadrLength_px / 2.0f);

            // Physical extents: X spans the vertical positions, Y spans the frame height, and Z
            // spans all horizontal passes plus one frame width.
            sizeGLX = (float)stepVertFromFile * (pixelVertFromFile - 1);
            sizeGLY = frameHeight;
            sizeGLZ = (fileCountHoriz - 1) * offsetBetweenPass + frameWidth;

            dataBitCount = -1;

            return true;

        }

        /// <summary>
        /// Chooses the downsampled horizontal and depth sizes for dataSet and cubesSet and
        /// publishes the dimensions. GL X is the vertical layers, Y is depth and Z is horizontal.
        /// </summary>
        private void CheckSizes()
        {
            int maxTextureDimension;

            if (isFull)
            {
                // Full mode shares maxTextureAllSize among the vertical layers and takes a square
                // side. For example, 64,000,000 / 10 layers = 6,400,000, whose square root of
                // about 2529.8 gives 2529, then capped at maxTextureDimSize. The division is
                // integer division, done before the square root.
                maxTextureDimension = (int)Math.Floor(Math.Sqrt((double)(maxTextureAllSize / pixelVertFromFile)));
                if (maxTextureDimension > maxTextureDimSize)
                {
                    maxTextureDimension = maxTextureDimSize;
                }

                pixelHorizLimit = maxTextureDimension;
                pixelDepthLimit = maxTextureDimension;
            }
            else
            {
                // Outside full mode each side is limited to 500 pixels.
                pixelHorizLimit = 500;
                pixelDepthLimit = 500;
            }

            // если в кадре больше одной текселы по ширине
            if (pixelHorizFromFile > pixelHorizLimit)
            {
                // Dividing by source/limit gives back the limit, up to floating-point rounding.
                // scaleHoriz is source pixels per target pixel; for example, 1200 pixels over a
                // 500 limit gives 2.4.
                double compress1 = (double)pixelHorizFromFile / (double)pixelHorizLimit;
                pixelHorizLimit = (int)Math.Floor(pixelHorizFromFile / compress1);
                scaleHoriz = (double)pixelHorizFromFile / (double)pixelHorizLimit;
            }
            else
            {
                pixelHorizLimit = pixelHorizFromFile;
                scaleHoriz = 1.0f;
            }

            // если в кадре больше одной текселы по глубине
            if (pixelDepthFromFile > pixelDepthLimit)
            {
                double compress3 = (double)pixelDepthFromFile / (double)pixelDepthLimit;
                pixelDepthLimit = (int)Math.Floor(pixelDepthFromFile / compress3);
                scaleDepth = (double)pixelDepthFromFile / (double)pixelDepthLimit;
            }
            else
            {
                pixelDepthLimit = pixelDepthFromFile;
                scaleDepth = 1.0f;
            }

            dimensionGLX = pixelVertFromFile;
            dimensionGLY = pixelDepthLimit;
            dimensionGLZ = pixelHorizLimit;

            // размеры для кубов.
            // влияют на размер на экране.
            // сделал 100 чтобы небыло пикселизации.
            maxTextureDimension = 100;

            // The cubes copy uses a fixed limit of 100 pixels per side, whether or not isFull is
            // set.
            cubesPixelHorizLimit = maxTextureDimension;
            cubesPixelDepthLimit = maxTextureDimension;

            // если в кадре больше одной текселы по ширине
            if (pixelHorizFromFile > cubesPixelHorizLimit)
            {
                double compress1 = (double)pixelHorizFromFile / (double)cubesPixelHorizLimit;
                cubesPixelHorizLimit = (int)Math.Floor(pixelHorizFromFile / compress1);
                cubesScaleHoriz = (double)pixelHorizFromFile / (double)cubesPixelHorizLimit;
            }
            else
            {
                cubesPixelHorizLimit = pixelHorizFromFile;
                cubesScaleHoriz = 1.0f;
            }

            // если в кадре больше одной текселы по глубине
            if (pixelDepthFromFile > cubesPixelDepthLimit)
            {
                double compress3 = (double)pixelDepthFromFile / (double)cubesPixelDepthLimit;
                cubesPixelDepthLimit = (int)Math.Floor(pixelDepthFromFile / compress3);
                cubesScaleDepth = (double)pixelDepthFromFile / (double)cubesPixelDepthLimit;
            }
            else
            {
                cubesPixelDepthLimit = pixelDepthFromFile;
                cubesScaleDepth = 1.0f;
            }

            dimensionCubesX = pixelVertFromFile;
            dimensionCubesY = cubesPixelDepthLimit;
            dimensionCubesZ = cubesPixelHorizLimit;
        }

        /// <summary>
        /// Single-file case: uses a .sin/.cos pair with the same base name if both exist, otherwise
        /// a .bin file. If neither exists, both arrays stay all zero and progress still reaches
        /// 100.
        /// </summary>
        private void ReadFrame()
        {
            // Index of cell (horizontal h, depth d, vertical v) is
            // h·pixelDepthLimit·pixelVertFromFile + d·pixelVertFromFile + v, so vertical varies
            // fastest, matching dimensionGLX being the vertical count.
            int dataSetCount = pixelHorizLimit * pixelDepthLimit * pixelVertFromFile;
            dataSet = new ushort[dataSetCount];

            int cubesCount = cubesPixelHorizLimit * cubesPixelDepthLimit * pixelVertFromFile;
            cubesSet = new ushort[cubesCount];

            string binFileName = fileName.Replace(".lbv", ".bin");
            binFileName = binFileName.Replace(".LBV", ".bin");

            string sinFileName = fileName.Replace(".lbv", ".sin");
            sinFileName = sinFileName.Replace(".LBV", ".sin");

            string cosFileName = fileName.Replace(".lbv", ".cos");
            cosFileName = cosFileName.Replace(".LBV", ".cos");

            if (File.Exists(sinFileName) && File.Exists(cosFileName))
            {
                ReadOneFileOneSlice(sinFileName, cosFileName, 0);
            }
            else if (File.Exists(binFileName))
            {
                ReadOneFileOneSlice(binFileName, 0);
            }

            RaiseEvent(100, "");
        }

        /// <summary>
        /// Visits every position in the H and V ranges, reading one data file per position if
        /// present. Each frame is shifted horizontally by frameStep_px times its distance from the
        /// first position. ReadBin chooses between .bin and .sin/.cos once for the whole grid, so a
        /// position that only has the other kind is skipped.
        /// </summary>
        private void ReadDataVolume()
        {
            // Проверка, каких файлов больше: бинарных или сигнальных
            bool isOnlyBIN = ReadBin();

            string folderName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar;

            int dataSetCount = pixelHorizLimit * pixelDepthLimit * pixelVertFromFile;
            dataSet = new ushort[dataSetCount];

            int cubesCount = cubesPixelHorizLimit * cubesPixelDepthLimit * pixelVertFromFile;
            cubesSet = new ushort[cubesCount];

            for (int i = firstVertPosition; i <= lastVertPosition; i++)
            {
                // File names are built as folder + H + "-" + V + extension, the same form
                // CheckForData parsed.
                string iStr = "-" + Convert.ToString(i);
                for (int j = firstHorizPosition; j <= lastHorizPosition; j++)
                {
                    string jStr = Convert.ToString(j);

                    string binFile = folderName + jStr + iStr + ".bin";
                    string sinFile = folderName + jStr + iStr + ".sin";
                    string cosFile = folderName + jStr + iStr + ".cos";

                    // A negative shift, which a negative pass offset would produce, is clamped to
                    // 0.
                    int horizOffset = (int)(frameStep_px * (j - firstHorizPosition));
                    if (horizOffset < 0)
                    {
                        horizOffset = 0;
                    }

                    // Читаем бинарные файлы
                    if (isOnlyBIN)
                    {
                        if (File.Exists(binFile))
                        {
                            if (oneSlice)
                            {
                                ReadOneFileOneSlice(binFile, horizOffset);
                            }
                            else
                            {
                                // i − firstVertPosition is the vertical layer this file fills.
                                ReadOneFile(binFile, i - firstVertPosition, horizOffset);
                            }
                        }
                    }
                    else if (File.Exists(sinFile) && File.Exists(cosFile))
                    {
                        if (oneSlice)
                        {
                            ReadOneFileOneSlice(sinFile, cosFile, horizOffset);
                        }
                        else
                        {
                            ReadOneFile(sinFile, cosFile, i - firstVertPosition, horizOffset);
                        }
                    }

                    // Progress is raised only when the computed percentage is above the last
                    // stored value.
                    int tmpPercentLoaded = ((i - firstVertPosition + 1) * fileCountHoriz + j - firstHorizPosition + 1) * 100 / (fileCountVert * fileCountHoriz);
                    if (tmpPercentLoaded > percentLoaded)
                    {
                        RaiseEvent(tmpPercentLoaded, "");
                    }
                    percentLoaded = tmpPercentLoaded;
                }
            }

            RaiseEvent(100, "");
        }

        /// <summary>
        /// Counts .bin files and complete .sin/.cos pairs across the whole range. Returns true only
        /// when .bin files are strictly more numerous; a tie selects .sin/.cos.
        /// </summary>
        private bool ReadBin()
        {
            int bins = 0;
            int sigs = 0;

            string folderName = Path.GetDirectoryName(fileName) + Path.DirectorySeparatorChar;

            for (int i = firstVertPosition; i <= lastVertPosition; i++)
            {
                string iStr = "-" + Convert.ToString(i);
                for (int j = firstHorizPosition; j <= lastHorizPosition; j++)
                {
                    string jStr = Convert.ToString(j);
                    string binFile = folderName + jStr + iStr + ".bin";
                    string sinFile = folderName + jStr + iStr + ".sin";
                    string cosFile = folderName + jStr + iStr + ".cos";

                    // файл существует
                    if (File.Exists(binFile))
                    {
                        ++bins;
                    }

                    if (File.Exists(sinFile) && File.Exists(cosFile))
                    {
                        ++sigs;
                    }
                }
            }

            // Если сигнальных файлов меньше чем бинарных, нужно считать бинарные
            return sigs < bins;
        }

        /// <summary>
        /// Reads a frame as frameHeight_px rows of frameWidth_px 32-bit samples and max-merges each
        /// one into vertical layer vertOffset of both arrays. A file shorter than a full frame
        /// stops at the end-of-stream exception, which the empty catch absorbs, and the values
        /// merged so far are kept.
        /// </summary>
        private void ReadOneFile(string binFile, int vertOffset, int horizOffset)
        {
            BinaryReader binReader = new BinaryReader(File.Open(binFile, FileMode.Open, FileAccess.Read));
            try
            {
                for (int k = 0; k < frameHeight_px; k++)
                {
                    // Depth index rounds k/scaleDepth to the nearest integer and clamps it. With a
                    // scale of 2.4, k 1199 gives 499.6 + 0.5 → 500, which is clamped to 499.
                    int adSetCountH = (int)Math.Floor((float)k / scaleDepth + 0.5f);
                    if (adSetCountH >= pixelDepthLimit)
                    {
                        adSetCountH = pixelDepthLimit - 1;
                    }

                    int adSetCountC = (int)Math.Floor((float)k / cubesScaleDepth + 0.5f);
                    if (adSetCountC >= cubesPixelDepthLimit)
                    {
                        adSetCountC = cubesPixelDepthLimit - 1;
                    }

                    for (int i = 0; i < frameWidth_px; i++)
                    {
                        // Columns are reversed: with frameWidth_px 101 and horizOffset 20, sample
                        // i 0 goes to column 120 and i 100 to column 20.
                        int tmpI = horizOffset + (frameWidth_px - 1 - i);

                        int indexH = (int)Math.Floor((float)tmpI / scaleHoriz + 0.5f);
                        if (indexH >= pixelHorizLimit)
                        {
                            indexH = pixelHorizLimit - 1;
                        }

                        int indexC = (int)Math.Floor((float)tmpI / cubesScaleHoriz + 0.5f);
                        if (indexC >= cubesPixelHorizLimit)
                        {
                            indexC = cubesPixelHorizLimit - 1;
                        }

                        // The cast keeps the low 16 bits of the 32-bit sample.
                        ushort newValue = (ushort)binReader.ReadUInt32();
                        int offsetH = indexH * pixelDepthLimit * pixelVertFromFile + adSetCountH * pixelVertFromFile + vertOffset;
                        if (dataSet[offsetH] < newValue)
                        {
                            dataSet[offsetH] = newValue;
                        }

                        int offsetC = indexC * cubesPixelDepthLimit * pixelVertFromFile + adSetCountC * pixelVertFromFile + vertOffset;
                        if (cubesSet[offsetC] < newValue)
                        {
                            cubesSet[offsetC] = newValue;
                        }
                    }
                }
            }
            catch
            {

            }
            binReader.Close();
        }

        /// <summary>
        /// Same traversal as the .bin overload, but each sample is the magnitude of a pair of
        /// 32-bit values read in step from the two files.
        /// </summary>
        private void ReadOneFile(string sinFile, string cosFile, int vertOffset, int horizOffset)
        {

            // Both streams advance together, one int each per sample, so the two files must match
            // sample for sample.
            BinaryReader sinReader = new BinaryReader(File.Open(sinFile, FileMode.Open, FileAccess.Read));
            BinaryReader cosReader = new BinaryReader(File.Open(cosFile, FileMode.Open, FileAccess.Read));
            try
            {
                for (int k = 0; k < frameHeight_px; k++)
                {
                    int adSetCountH = (int)Math.Floor((float)k / scaleDepth + 0.5f);
                    if (adSetCountH >= pixelDepthLimit)
                    {
                        adSetCountH = pixelDepthLimit - 1;
                    }

                    int adSetCountC = (int)Math.Floor((float)k / cubesScaleDepth + 0.5f);
                    if (adSetCountC >= cubesPixelDepthLimit)
                    {
                        adSetCountC = cubesPixelDepthLimit - 1;
                    }

                    for (int i = 0; i < frameWidth_px; i++)
                    {
                        int tmpI = horizOffset + (frameWidth_px - 1 - i);

                        int indexH = (int)Math.Floor((float)tmpI / scaleHoriz + 0.5f);
                        if (indexH >= pixelHorizLimit)
                        {
                            indexH = pixelHorizLimit - 1;
                        }

                        int indexC = (int)Math.Floor((float)tmpI / cubesScaleHoriz + 0.5f);
                        if (indexC >= cubesPixelHorizLimit)
                        {
                            indexC = cubesPixelHorizLimit - 1;
                        }

                        long sinValue = sinReader.ReadInt32();
                        long cosValue = cosReader.ReadInt32();
                        // Squares are computed in long so 32-bit inputs do not overflow int. For
                        // example, 3000 and 4000 give 5000, while 50,000 and 50,000 give 70,711,
                        // which is clamped to 65,535.
                        long pythId = (long)Math.Round(Math.Sqrt(sinValue * sinValue + cosValue * cosValue));
                        if (pythId > ushort.MaxValue)
                        {
                            pythId = ushort.MaxValue;
                        }
                        ushort newValue = (ushort)(pythId);

                        int offsetH = indexH * pixelDepthLimit * pixelVertFromFile + adSetCountH * pixelVertFromFile + vertOffset;
                        if (dataSet[offsetH] < newValue)
                        {
                            dataSet[offsetH] = newValue;
                        }

                        int offsetC = indexC * cubesPixelDepthLimit * pixelVertFromFile + adSetCountC * pixelVertFromFile + vertOffset;
                        if (cubesSet[offsetC] < newValue)
                        {
                            cubesSet[offsetC] = newValue;
                        }
                    }
                }
            }
            catch
            {

            }
            sinReader.Close();
            cosReader.Close();
        }

        /// <summary>
        /// Used when there is one vertical position. Each value goes into layers 0 and 1 of its
        /// cell, matching pixelVertFromFile being 2 in that case.
        /// </summary>
        private void ReadOneFileOneSlice(string binFile, int horizOffset)
        {
            BinaryReader binReader = new BinaryReader(File.Open(binFile, FileMode.Open, FileAccess.Read));
            try
            {
                for (int k = 0; k < frameHeight_px; k++)
                {
                    int adSetCountH = (int)Math.Floor((float)k / scaleDepth + 0.5f);
                    if (adSetCountH >= pixelDepthLimit)
                    {
                        adSetCountH = pixelDepthLimit - 1;
                    }

                    int adSetCountC = (int)Math.Floor((float)k / cubesScaleDepth + 0.5f);
                    if (adSetCountC >= cubesPixelDepthLimit)
                    {
                        adSetCountC = cubesPixelDepthLimit - 1;
                    }

                    for (int i = 0; i < frameWidth_px; i++)
                    {
                        int tmpI = horizOffset + (frameWidth_px - 1 - i);

                        int indexH = (int)Math.Floor((float)tmpI / scaleHoriz + 0.5f);
                        if (indexH >= pixelHorizLimit)
                        {
                            indexH = pixelHorizLimit - 1;
                        }

                        int indexC = (int)Math.Floor((float)tmpI / cubesScaleHoriz + 0.5f);
                        if (indexC >= cubesPixelHorizLimit)
                        {
                            indexC = cubesPixelHorizLimit - 1;
                        }

                        ushort newValue = (ushort)(binReader.ReadUInt32());

                        // There is no vertOffset here; the base offset is layer 0 and offset + 1
                        // is layer 1.
                        int offsetH = indexH * pixelDepthLimit * pixelVertFromFile + adSetCountH * pixelVertFromFile;
                        if (dataSet[offsetH] < newValue)
                        {
                            dataSet[offsetH] = newValue;
                        }
                        if (dataSet[offsetH + 1] < newValue)
                        {
                            dataSet[offsetH + 1] = newValue;
                        }

                        int offsetC = indexC * cubesPixelDepthLimit * pixelVertFromFile + adSetCountC * pixelVertFromFile;
                        if (cubesSet[offsetC] < newValue)
                        {
                            cubesSet[offsetC] = newValue;
                        }
                        if (cubesSet[offsetC + 1] < newValue)
                        {
                            cubesSet[offsetC + 1] = newValue;
                        }
                    }
                }
            }
            catch
            {

            }
            binReader.Close();
        }

        /// <summary>
        /// Single-slice form of the .sin/.cos reader: computes the magnitude as in ReadOneFile and
        /// writes it into both vertical layers.
        /// </summary>
        private void ReadOneFileOneSlice(string sinFile, string cosFile, int horizOffset)
        {

            BinaryReader sinReader = new BinaryReader(File.Open(sinFile, FileMode.Open, FileAccess.Read));
            BinaryReader cosReader = new BinaryReader(File.Open(cosFile, FileMode.Open, FileAccess.Read));
            try
            {
                for (int k = 0; k < frameHeight_px; k++)
                {
                    int adSetCountH = (int)Math.Floor((float)k / scaleDepth + 0.5f);
                    if (adSetCountH >= pixelDepthLimit)
                    {
                        adSetCountH = pixelDepthLimit - 1;
                    }

                    int adSetCountC = (int)Math.Floor((float)k / cubesScaleDepth + 0.5f);
                    if (adSetCountC >= cubesPixelDepthLimit)
                    {
                        adSetCountC = cubesPixelDepthLimit - 1;
                    }

                    for (int i = 0; i < frameWidth_px; i++)
                    {
                        int tmpI = horizOffset + (frameWidth_px - 1 - i);

                        int indexH = (int)Math.Floor((float)tmpI / scaleHoriz + 0.5f);
                        if (indexH >= pixelHorizLimit)
                        {
                            indexH = pixelHorizLimit - 1;
                        }

                        int indexC = (int)Math.Floor((float)tmpI / cubesScaleHoriz + 0.5f);
                        if (indexC >= cubesPixelHorizLimit)
                        {
                            indexC = cubesPixelHorizLimit - 1;
                        }

                        long sinValue = sinReader.ReadInt32();
                        long cosValue = cosReader.ReadInt32();
                        long pythId = (long)Math.Round(Math.Sqrt(sinValue * sinValue + cosValue * cosValue));
                        if (pythId > ushort.MaxValue)
                        {
                            pythId = ushort.MaxValue;
                        }
                        ushort newValue = (ushort)(pythId);

                        int offsetH = indexH * pixelDepthLimit * pixelVertFromFile + adSetCountH * pixelVertFromFile;
                        if (dataSet[offsetH] < newValue)
                        {
                            dataSet[offsetH] = newValue;
                        }
                        if (dataSet[offsetH + 1] < newValue)
                        {
                            dataSet[offsetH + 1] = newValue;
                        }

                        int offsetC = indexC * cubesPixelDepthLimit * pixelVertFromFile + adSetCountC * pixelVertFromFile;
                        if (cubesSet[offsetC] < newValue)
                        {
                            cubesSet[offsetC] = newValue;
                        }
                        if (cubesSet[offsetC + 1] < newValue)
                        {
                            cubesSet[offsetC + 1] = newValue;
                        }
                    }
                }
            }
            catch
            {

            }
            sinReader.Close();
            cosReader.Close();
        }
    }
}
