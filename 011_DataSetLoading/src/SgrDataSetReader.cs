/*
 * Loads an 8-bit volume stored as consecutive 256×160 frames, using a settings file with numeric
 * keys that shares the data file's name. Read runs three steps in a fixed order. ReadParameters
 * sets the frame sizes, frame count and the world-space origin and size on the base reader.
 * CheckSize turns those sizes into a coarse cube grid. ReadData reads the file once and fills both
 * the full-resolution dataSet and the cubesSet. Loading also stops on a modal dialog that asks for
 * the encoder factor used to scale the scan length.
 */
using System;
using System.Linq;
using System.IO;
using VlmFileFormat;

namespace DataSetLoading
{
    /// <summary>
    /// Загрузчик .sgr-исследований
    /// </summary>
    public class SgrDataSetReader : DataSetReader
    {
        /// <summary>
        /// ReadParameters fixes width and height at 256 and 160 and derives the frame count from
        /// the data file size; CheckSize and ReadData read all three.
        /// </summary>
        private int frameWidth;
        private int frameHeight;
        private int frameCount;

        // Сжатое представление данных
        private int cubesFrameWidthLimit;
        private int cubesFrameHeightLimit;
        private int cubesFrameCountLimit;
        /// <summary>
        /// Source samples per cube cell on each axis, or 1 when that axis already fits; ReadData
        /// divides source indices by these to find the cube cell.
        /// </summary>
        private double cubesScaleWidth;
        private double cubesScaleHeight;
        private double cubesScaleCount;

        public SgrDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
        {
            DataType = DataSetType.INTROVISOR_SGR;
        }

        /// <summary>
        /// The order matters because CheckSize needs the frame sizes from ReadParameters, and
        /// ReadData needs the cube limits from CheckSize to allocate cubesSet. A missing settings
        /// file fails before the data file is opened.
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            if (!ReadParameters())
            {
                return LoadingErrorEnum.FileNotFound;
            }
            CheckSize();
            ReadData();
            return LoadingErrorEnum.OK;
        }

        /// <summary>
        /// Метод получает информацию об исследовании
        /// </summary>
        /// <returns>Возвращает признак успешного выполнения метода</returns>
        private Boolean ReadParameters()
        {
            // The settings file is the data file path with its extension swapped, so scan.sgr or
            // scan.SGR becomes scan.cfg.
            string fileNameSettings = fileName.Replace(".sgr", ".cfg");
            fileNameSettings = fileNameSettings.Replace(".SGR", ".cfg");
            if (!File.Exists(fileNameSettings))
            {
                return false;
            }

            frameWidth = 256;
            frameHeight = 160;
            long fileSize = new FileInfo(fileName).Length;
            // Each sample is one byte, so a frame takes 256 × 160 = 40960 bytes; a 409600-byte
            // file gives 10 frames, and any trailing partial frame is dropped by the integer
            // division.
            frameCount = (int)(fileSize / frameWidth / frameHeight);

            float originHeight = 0;
            float originWidth = 0;
            float sizeWidth = 0;
            float sizeHeight = 0;
            float stepScan = 0;

            StreamReader file = File.OpenText(fileNameSettings);
            while (!file.EndOfStream)
            {
                string line = file.ReadLine();
                // Each line is read as key:value; text after a second colon is cut off, so
                // "21:35.5:x" gives key 21 and value "35.5".
                int p = line.IndexOf(':');
                string paramName = line.Substring(0, p);
                string paramValue = line.Substring(p + 1);
                p = paramValue.IndexOf(':');
                if (p != -1)
                {
                    paramValue = paramValue.Substring(0, p);
                }
                int paramNameInt = int.Parse(paramName);
                // Keys 19 and 20 give the origin across width and height, 21 and 22 their extents,
                // and 115 the scan step. Parsing uses the invariant culture, so a dot is the
                // decimal separator, and a value that fails to parse sets that parameter to 0.
                if (paramNameInt == 19)
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out originWidth);
                }
                if (paramNameInt == 20)
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out originHeight);
                }
                if (paramNameInt == 21)
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out sizeWidth);
                }
                if (paramNameInt == 22)
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out sizeHeight);
                }
                if (paramNameInt == 115) // Шаг сканирования
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out stepScan);
                }
            }
            file.Close();

            // Запрос значения коэффициента сжатия
            EnterEncoderFactorForm dlg = new EnterEncoderFactorForm();
            dlg.EncoderFactor = 1;
            // The dialog blocks loading until it is closed; because EncoderFactor is preset to 1,
            // leaving it unchanged keeps the scan step as read.
            dlg.ShowDialog();
            float encoderFactor = dlg.EncoderFactor;
            dlg.Dispose();

            // The GL X axis runs along the frames and starts at 0, Y follows frame height and Z
            // follows frame width.
            originGLX = 0;
            originGLY = originHeight;
            originGLZ = originWidth;
            // Scan length covers the gaps between frames: a step of 0.5, a factor of 2 and 11
            // frames give 0.5 × 2 × 10 = 10, while a single frame gives 0.
            sizeGLX = stepScan * encoderFactor * (frameCount - 1);
            sizeGLY = sizeHeight;
            sizeGLZ = sizeWidth;
            // This is 8 because ReadData widens one byte per sample.
            dataBitCount = 8;

            return true;
        }

        /// <summary>
        /// Метод проверяет,  вмещаются ли объемы данных в выделенную память, и в случае необходимости сжимает их
        /// </summary>
        private void CheckSize()
        {
            // The full-resolution set keeps every source sample; only the cube grid is reduced.
            dimensionGLX = frameCount;
            dimensionGLY = frameHeight;
            dimensionGLZ = frameWidth;

            int MaxDimCubes = 64;  // максимальная размерность куба визуализации

            int cubeFrameHeightLimit = 40;  // лимит сжатой высоты для визуализации
            int cubeFrameCountLimit = 40;   // лимит сжатого количества кадров для визуализации

            // сжатие размерности ширины кадра
            if (frameWidth > MaxDimCubes)
            {
                double tmp = (double)frameWidth / MaxDimCubes;
                // The limit lands on the cap, apart from floating-point rounding: a width of 256
                // gives tmp 4, a limit of 64 and a scale of 4.
                cubesFrameWidthLimit = (int)Math.Floor(frameWidth / tmp);
                cubesScaleWidth = (double)frameWidth / cubesFrameWidthLimit;
            }
            else
            {
                cubesFrameWidthLimit = frameWidth;
                cubesScaleWidth = 1;
            }

            // сжатие размерности высоты кадра
            if (frameHeight > cubeFrameHeightLimit)
            {
                double tmp = (double)frameHeight / cubeFrameHeightLimit;
                cubesFrameHeightLimit = (int)Math.Floor(frameHeight / tmp);
                cubesScaleHeight = (double)frameHeight / cubesFrameHeightLimit;
            }
            else
            {
                cubesFrameHeightLimit = frameHeight;
                cubesScaleHeight = 1;
            }

            // сжатие размерности количества кадров
            if (frameCount > cubeFrameCountLimit)
            {
                // For example, 100 frames give tmp 2.5, a limit of 40 and a scale of 2.5, while 30
                // frames stay at 30 with a scale of 1.
                double tmp = (double)frameCount / cubeFrameCountLimit;
                cubesFrameCountLimit = (int)Math.Floor(frameCount / tmp);
                cubesScaleCount = (double)frameCount / cubesFrameCountLimit;
            }
            else
            {
                cubesFrameCountLimit = frameCount;
                cubesScaleCount = 1;
            }

            dimensionCubesX = cubesFrameCountLimit;
            dimensionCubesY = cubesFrameHeightLimit;
            dimensionCubesZ = cubesFrameWidthLimit;
        }

        /// <summary>
        /// Метод читает данные из кадров
        /// </summary>
        private void ReadData()
        {
            // выделение памяти под массив результатов 
            int zDimension = frameWidth * frameHeight * frameCount;
            dataSet = new ushort[zDimension];

            int cubesZDimension = cubesFrameWidthLimit * cubesFrameHeightLimit * cubesFrameCountLimit;
            cubesSet = new ushort[cubesZDimension];

            BinaryReader reader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read));
            // The file is read strictly in sequence: frame by frame, within a frame row h by row,
            // and within a row sample w by sample.
            for (int n = 0; n < frameCount; n++)
            {
                // высчитывается номер ближайшего n-го кадра в массиве cubes
                int cubesN = (int)Math.Floor((((float)n / cubesScaleCount) + 0.5));
                // контроль сверху:
                if (cubesN >= cubesFrameCountLimit)
                {
                    cubesN = cubesFrameCountLimit - 1;
                }
                for (int h = 0; h < frameHeight; h++)
                {
                    // высчитывается номер ближайшего h-го кадра в массиве cubes
                    int cubesH = (int)Math.Floor((((float)h / cubesScaleHeight) + 0.5));
                    // контроль сверху:
                    if (cubesH >= cubesFrameHeightLimit)
                    {
                        cubesH = cubesFrameHeightLimit - 1;
                    }
                    for (int w = 0; w < frameWidth; w++)
                    {
                        // Columns are mirrored, so the first sample of a row (w = 0) lands in
                        // column 255.
                        int pos = frameWidth - w - 1;
                        // высчитывается номер ближайшего w-го кадра в массиве cubes
                        int cubesW = (int)Math.Floor((((float)pos / cubesScaleWidth) + 0.5));
                        if (cubesW >= cubesFrameWidthLimit)
                        {
                            cubesW = cubesFrameWidthLimit - 1;
                        }
                        // аппликация данных
                        ushort pixEdge = reader.ReadByte();
                        // The frame index varies fastest, then height, then the mirrored width:
                        // column 255, row 0, frame 3 lands at 255 × 160 × frameCount + 3.
                        int index = (frameWidth - w - 1) * frameHeight * frameCount + h * frameCount + n;
                        dataSet[index] = pixEdge;
                        // добавление данных
                        int cubesIndex = cubesW * cubesFrameHeightLimit * cubesFrameCountLimit + cubesH * cubesFrameCountLimit + cubesN;
                        // Several source samples map to the same cube cell, and each one
                        // overwrites it, so the cell keeps the last sample read.
                        cubesSet[cubesIndex] = pixEdge;
                    }
                }
                // A progress event fires only when the whole percentage grows. Since n stays below
                // frameCount the loop never reports 100, which the call after the loop does.
                int loaded = n * 100 / frameCount;
                if (loaded > percentLoaded)
                {
                    RaiseEvent(loaded, "");
                }
                percentLoaded = loaded;
            }
            reader.Close();

            RaiseEvent(100, "");
        }
    }
}
