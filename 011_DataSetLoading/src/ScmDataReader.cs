using System;
using System.Linq;
using System.IO;
using VlmFileFormat;

namespace DataSetLoading
{
    /// <summary>
    /// Загрузчик SCM-исследований
    /// </summary>
    public class ScmDataReader : DataSetReader
    {
        /// <summary>
        /// Вложенный параметр
        /// </summary>
        protected string _scanItem;
        /// <summary>
        /// Ширина кадра
        /// </summary>
        private int frameWidth;
        /// <summary>
        /// Высота кадра
        /// </summary>
        private int frameHeight;
        /// <summary>
        /// Количество кадров
        /// </summary>
        private int frameCount;
        /// <summary>
        /// Признак зработки стороны X 
        /// </summary>
        private bool reverseX;

        // Сжатое представление данных
        /// <summary>
        /// Лимит сжатой ширины кадра
        /// </summary>
        private int cubesFrameWidthLimit;
        /// <summary>
        /// Лимит сжатой высоты кадра
        /// </summary>
        private int cubesFrameHeightLimit;
        /// <summary>
        /// Лимит сжатого количества кадров
        /// </summary>
        private int cubesFrameCountLimit;
        /// <summary>
        /// Коэффициент уменьшения ширины кадра
        /// </summary>
        private double cubesScaleWidth;
        /// <summary>
        /// Коэффициент уменьшения высоты кадра
        /// </summary>
        private double cubesScaleHeight;
        /// <summary>
        /// Коэффициент уменьшения количества кадров
        /// </summary>
        private double cubesScaleCount;

        /// <summary>
        /// Builds a reader for one scan item of a scanmap file; the scan item is matched as a
        /// prefix of the first field of each scanmap line.
        /// </summary>
        public ScmDataReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, string scanItem, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
        {
            _scanItem = scanItem;
            DataType = DataSetType.INTROVISOR_SCM;
        }

        /// <summary>
        /// Order matters: ReadParameters sets the frame sizes and count, CheckSize derives the cube
        /// limits and scales from them, and ReadData sizes both arrays from those limits.
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            if (!ReadParameters())
            {
                // Every failure in ReadParameters is reported as FileNotFound, including a missing
                // idx file or a missing viewer.cfg.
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
            float frameOriginWidth, frameOriginHeight, frameSizeWidth, frameSizeHeight, frameStep;

            if (!ParseParametersFile(out frameOriginWidth, out frameOriginHeight, out frameSizeWidth, out frameSizeHeight, out frameStep))
            {
                return false;
            }

            bool odd;
            float offset;
            if (!ParseScanmapFile(out odd, out offset))
            {
                return false;
            }

            // Frames of an odd pass are stored with X mirrored, so reverseX is true exactly when
            // the pass is not odd, and ReadData flips the column order for it.
            reverseX = !odd;

            // The origin along the frame width depends on pass direction. For example, with offset
            // 100, FieldLeft 10 and FieldWidth 30, an odd pass gives -100 + 10 = -90 and an even
            // pass gives 100 - 10 - 30 = 60.
            frameOriginWidth = odd ? -offset + frameOriginWidth : offset - frameOriginWidth - frameSizeWidth;

            // Frame size is fixed at 256 by 160 and is not read from any file.
            frameWidth = 256;
            frameHeight = 160;
            // Only the literal "Scanmap.scm" is replaced, and the comparison is case sensitive. If
            // the file name is spelled differently, the idx name equals the scanmap name and the
            // check below passes on the wrong file.
            string idxFileName = fileName.Replace("Scanmap.scm", _scanItem + ".idx");
            if (!File.Exists(idxFileName))
            {
                return false;
            }
            // The idx file holds one Int16 frame position per frame, so 2 bytes make one frame. An
            // idx of 800 bytes gives 400 frames.
            frameCount = (int)(new FileInfo(idxFileName).Length / 2);

            // Запрос значения коэффициента сжатия
            EnterEncoderFactorForm dlg = new EnterEncoderFactorForm();
            dlg.EncoderFactor = 1;
            // The dialog is modal and blocks loading until the user closes it; its value is used
            // whether the dialog was confirmed or cancelled.
            dlg.ShowDialog();
            float encoderFactor = dlg.EncoderFactor;
            dlg.Dispose();

            originGLX = 0;
            originGLY = frameOriginHeight;
            originGLZ = frameOriginWidth;
            // The X extent covers the gaps between frames, so it is frameCount - 1 steps. For
            // example, 400 frames with a step of 0.5 and factor 1 give 199.5. A single frame gives
            // 0, and no frames give a negative size.
            sizeGLX = frameStep * encoderFactor * (frameCount - 1);
            sizeGLY = frameSizeHeight;
            sizeGLZ = frameSizeWidth;
            // Samples are read as 16-bit words but treated as 12 significant bits.
            dataBitCount = 12;

            return true;
        }

        /// <summary>
        /// Метод читает файл настроек исследования
        /// </summary>
        /// <param name="frameOriginWidth">Начало области сканирования по оси z (горизонтали исследования)</param>
        /// <param name="frameOriginHeight">Начало области сканирования по оси y (вертикали исследования)</param>
        /// <param name="frameSizeWidth">Длина области сканирования по оси z (горизонтали исследования)</param>
        /// <param name="frameSizeHeight">Длина области сканирования по оси y (вертикали исследования)</param>
        /// <param name="frameStep">Шаг сканирования по оси x (продольная ось исследования)</param>
        /// <returns>Возвращает признак успешного выполнения метода</returns>
        private Boolean ParseParametersFile(out float frameOriginWidth, out float frameOriginHeight, out float frameSizeWidth, out float frameSizeHeight, out float frameStep)
        {
            // Parameters missing from the file stay 0, and so does any value that TryParse
            // rejects.
            frameOriginWidth = frameOriginHeight = frameSizeWidth = frameSizeHeight = frameStep = 0;
            string fileNameViewer = Path.Combine(Path.GetDirectoryName(fileName), "viewer.cfg");
            if (!File.Exists(fileNameViewer))
            {
                return false;
            }
            StreamReader file = File.OpenText(fileNameViewer);
            while (!file.EndOfStream)
            {
                string line = file.ReadLine();
                // Every line must contain ':'. A line without one, including an empty line, makes
                // Substring throw because p is -1.
                int p = line.IndexOf(':');
                string paramName = line.Substring(0, p);
                string paramValue = line.Substring(p + 1);
                // Only the text between the first and second ':' is taken as the value; anything
                // after a second ':' is dropped.
                p = paramValue.IndexOf(':');
                if (p != -1)
                {
                    paramValue = paramValue.Substring(0, p);
                }
                if (paramName == "FieldLeft")
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out frameOriginWidth);
                }
                if (paramName == "FieldTop")
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out frameOriginHeight);
                }
                if (paramName == "FieldWidth")
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out frameSizeWidth);
                }
                if (paramName == "FieldHeight")
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out frameSizeHeight);
                }
                if (paramName == "ScanStep")
                {
                    float.TryParse(paramValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out frameStep);
                }
            }
            file.Close();
            return true;
        }

        /// <summary>
        /// Метод читает из файла сканмапа признак чётности прохода и смещение для выбранного элемента сканирования
        /// </summary>
        /// <param name="odd">Признак чётности прохода</param>
        /// <param name="offset">Смещение прохода</param>
        /// <returns>Возвращает признак успешного выполнения метода</returns>
        protected Boolean ParseScanmapFile(out bool odd, out float offset)
        {
            odd = false;
            offset = 0.0f;
            if (!File.Exists(fileName))
            {
                return false;
            }
            StreamReader file = File.OpenText(fileName);
            while (!file.EndOfStream)
            {
                string line = file.ReadLine();
                // Only lines with exactly four space-separated fields are used. If several lines
                // match the scan item, the last one wins.
                string[] sections = line.Split(' ');
                if (sections.Length != 4)
                {
                    continue;
                }
                // The first field must be at least as long as _scanItem, or Substring throws. A
                // field that only begins with the scan item also matches.
                if (_scanItem.CompareTo(sections[0].Substring(0, _scanItem.Length)) != 0)
                {
                    continue;
                }
                string parameterString = sections[2];
                int pos = parameterString.IndexOf(':');
                parameterString = parameterString.Substring(pos + 1);
                // Field 3 has the form "name:value", and the pass counts as odd only when the
                // value is exactly "0".
                odd = parameterString == "0";
                parameterString = sections[3];
                pos = parameterString.IndexOf(':');
                parameterString = parameterString.Substring(pos + 1);
                // Field 4 is an integer in tenths, so "125" gives an offset of 12.5. A non-integer
                // value throws.
                offset = int.Parse(parameterString) / 10.0f;
            }
            file.Close();
            // Returns true even when no line matched, and then odd is false and offset is 0.
            return true;
        }

        /// <summary>
        /// Метод проверяет, вмещаются ли объемы данных в выделенную память, и в случае необходимости сжимает их
        /// </summary>
        private void CheckSize()
        {
            dimensionGLX = frameCount;
            dimensionGLY = frameHeight;
            dimensionGLZ = frameWidth;

            int MaxDimCubes = 64;  // максимальная размерность куба визуализации

            int cubeFrameHeightLimit = 40;  // лимит сжатой высоты для визуализации
            int cubeFrameCountLimit = 40;   // лимит сжатого количества кадров для визуализации

            // сжатие размерности ширины кадра
            if (frameWidth > MaxDimCubes)
            {
                // Dividing by the ratio brings the width back to the limit, so the limit becomes
                // MaxDimCubes within floating error. For width 256 the ratio is 4, giving 64 cells
                // with a scale of 4.
                double tmp = (double)frameWidth / MaxDimCubes;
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
                // For a height of 160 the ratio is 4, giving 40 cells with a scale of 4.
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
                double tmp = (double)frameCount / cubeFrameCountLimit;
                // For 400 frames the ratio is 10, giving 40 cells with a scale of 10. Floating
                // error can make Floor return 39, and the scale then adjusts to match.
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

            string fileNameData = fileName.Replace("Scanmap.scm", _scanItem + ".scn");
            string fileNameIndex = fileName.Replace("Scanmap.scm", _scanItem + ".idx");
            BinaryReader reader = new BinaryReader(File.Open(fileNameData, FileMode.Open, FileAccess.Read));
            BinaryReader indexReader = new BinaryReader(File.Open(fileNameIndex, FileMode.Open, FileAccess.Read));
            // Frames are read in index order. Each index entry gives the slot of that frame in the
            // scn file, so frames can be stored out of order.
            for (int n = 0; n < frameCount; n++)
            {
                // чтение позиции кадра
                int framePos = indexReader.ReadInt16();
                // An index entry of -1 marks a frame with no data. Its dataSet and cubesSet cells
                // stay 0, and the scn file is not read for it.
                if (framePos != -1)
                {
                    // перемещение указателя в массиве на данные n-го кадра
                    long dataPos = (long)framePos * frameWidth * frameHeight * 2;
                    reader.BaseStream.Seek(dataPos, SeekOrigin.Begin);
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
                            // The mirrored column is used for both the full-resolution array and
                            // the cube array, so the two stay aligned.
                            int cubesW0 = reverseX ? w : (frameWidth - w - 1);
                            // высчитывается номер ближайшего w-го кадра в массиве cubes
                            int cubesW = (int)Math.Floor((((float)cubesW0 / cubesScaleWidth) + 0.5));
                            if (cubesW >= cubesFrameWidthLimit)
                            {
                                cubesW = cubesFrameWidthLimit - 1;
                            }
                            // аппликация данных
                            ushort pixEdge = reader.ReadUInt16();
                            // The layout is X (frame number) fastest, then Y (row), then Z
                            // (column), which matches the dimensionGL X/Y/Z order.
                            int index = cubesW0 * frameHeight * frameCount + h * frameCount + n;
                            dataSet[index] = pixEdge;
                            // добавление данных
                            int cubesIndex = cubesW * cubesFrameHeightLimit * cubesFrameCountLimit + cubesH * cubesFrameCountLimit + cubesN;
                            // Several source voxels fall into one cube cell and the last one
                            // written wins; no maximum or average is taken.
                            cubesSet[cubesIndex] = pixEdge;
                        }
                    }
                }
                // Progress never reaches 100 inside the loop; the final event below reports
                // completion.
                int loaded = n * 100 / frameCount;
                if (loaded > percentLoaded)
                {
                    RaiseEvent(loaded, "");
                }
                percentLoaded = loaded;
            }
            reader.Close();
            indexReader.Close();

            RaiseEvent(100, "");
        }
    }
}
