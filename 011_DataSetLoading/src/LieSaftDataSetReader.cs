/*
 * Loads a row of per-position binary trace files from the folder of a text header, reconstructs
 * them with MonolithShaderLibrary and packs the result into two 16-bit display volumes. Read runs
 * a fixed chain in which each step fills fields that the next step reads: CheckForData finds the
 * position range, ReadHeader parses the header and asks the user for velocity and depth, ReadData
 * fills inputData and inputMap, PerformReconstructionShader produces outputData and outputScale,
 * and CompressVolume writes dataSet and cubesSet. The results go into inherited fields: sizes,
 * dimensions, origins, DataType and dataBitCount.
 */
using System.IO;
using System.Linq;
using MonolithShaderLibrary;

namespace DataSetLoading
{
    public class LieSaftDataSetReader : DataSetReader
    {
        // Внутренние параметры
        protected int firstHorizPosition;
        protected int lastHorizPosition;
        /// <summary>
        /// Width of the position range, max − min + 1, gaps included, so it can be larger than the
        /// number of files that really exist.
        /// </summary>
        protected int fileCountHoriz;   // количество файлов данных
        /// <summary>
        /// Set equal to fileCountHoriz in ReadHeader: one pixel per position.
        /// </summary>
        protected int pixelHorizFromFile;  // до сжатия
        /// <summary>
        /// Samples read per trace, taken from the user's depth choice and never more than the
        /// header's vectorLength.
        /// </summary>
        protected int pixelDepthFromFile;  // до сжатия
        /// <summary>
        /// Header "step" value, passed to the reconstruction as both AscanStepX and AscanStepY.
        /// </summary>
        protected float stepHorizFromFile;
        /// <summary>
        /// materialVelocity / (2 × adcFrequency): the depth step of one sample.
        /// </summary>
        protected float stepDepthFromFile;
        /// <summary>
        /// Header or user velocity divided by 1000.
        /// </summary>
        protected float materialVelocity;
        protected float adcFrequency;
        protected float signalFrequency;
        protected bool filterBW;
        /// <summary>
        /// One flag per position; true only when that file gave all pixelDepthFromFile samples.
        /// </summary>
        protected bool[] inputMap;
        /// <summary>
        /// Position-major: sample i of position h sits at h × pixelDepthFromFile + i, and positions
        /// with no file stay zero.
        /// </summary>
        protected short[] inputData;
        /// <summary>
        /// Величина (px) данных по горизонтальным координатам в нормальных размерах — после SAFT
        /// </summary>
        private int pixelHorizFromSaft;
        /// <summary>
        /// Величина (px) данных по вертикальным координатам в нормальных размерах — после SAFT
        /// </summary>
        private int pixelVertFromSaft;
        /// <summary>
        /// Величина (px) данных по координате изображения в нормальных размерах — после SAFT
        /// </summary>
        private int pixelDepthFromSaft;
        /// <summary>
        /// Массив данных после SAFT
        /// </summary>
        protected float[] outputData;
        /// <summary>
        /// Factor that maps the largest reconstructed value to 65535.
        /// </summary>
        protected float outputScale;

        // Прочее для внутреннего пользования
        enum InternalErrorEnum
        {
            /// <summary>
            /// ReadHeader here only returns OK or FileNotFound, and Read turns each into the
            /// LoadingErrorEnum of the same name.
            /// </summary>
            OK = 0,
            FileNotFound = 1,
            NoReport = 2
        }
        /// <summary>
        /// Интерпретация кода возвращённой ошибки
        /// </summary>
        private string GetGpuErrorMessage(int errorNumber)
        {
            // Localized GPU error text with the code in brackets, for example code 3 gives "<error
            // text> (<code label> 3)".
            return DictionaryAdv.Languages.GuiResource.MessageGpuSystemError + " (" + DictionaryAdv.Languages.GuiResource.ErrorCode + " " + errorNumber.ToString() + ")";
        }

        /// <summary>
        /// The constructor does no work; it passes the texture limits, file name and isFull to
        /// DataSetReader, and everything else waits for Read.
        /// </summary>
        public LieSaftDataSetReader(
            int maxTextureAllSize,
            int maxTextureDimSize,
            string dataFileName,
            bool isFull
        ) : base(
            maxTextureAllSize,
            maxTextureDimSize,
            dataFileName,
            isFull
        ) { }
        // Внешний метод для чтения и обработки данных
        public override LoadingErrorEnum Read()
        {
            // Проверка одного файла на существование всех
            if (!CheckForData())
                return LoadingErrorEnum.FileNotFound;

            // Чтение заголовка. Много неясного.
            switch (ReadHeader())
            {
                // CheckForData has already run here, because ReadHeader needs fileCountHoriz.
                case InternalErrorEnum.FileNotFound:
                    return LoadingErrorEnum.FileNotFound;
                case InternalErrorEnum.NoReport:
                    return LoadingErrorEnum.NoReport;
                default:
                    break;
            }
            // ReadData has no failure result: a missing or short file only leaves zeros and a
            // false map entry.
            ReadData();

            // Обработка данных
            if (!PerformReconstructionShader())
                return LoadingErrorEnum.NoReport;

            // Uses the post-reconstruction dimensions, outputData and outputScale, so it must
            // follow a successful reconstruction.
            CompressVolume();
            return LoadingErrorEnum.OK;
        }

        #region Проверка данных на существование
        /// <summary>
        /// Finds the lowest and highest position among files named "H_V.bin" in the header's
        /// folder. For example, 5_5.bin, 6_6.bin and 8_8.bin give range 5..8 and fileCountHoriz 4.
        /// </summary>
        private bool CheckForData()
        {
            // Получаем строку, содержащую путь
            string path = Path.GetDirectoryName(fileName);
            // Массив с именами файлов данных
            string[] files = Directory.GetFiles(path, "*_*.bin");

            // Файлов нет
            if (files.Length == 0)
                return false;

            // Ищем номер
            int horizontalMin = int.MaxValue;
            // The first match sets both limits. With no match, fileCountHoriz becomes -1 −
            // int.MaxValue + 1 = -2147483647 and the check below rejects it.
            int horizontalMax = -1;
            for (int i = 0; i < files.Length; i++)
            {
                // Removes the folder prefix with its backslash and either case of the extension,
                // so only "H_V" is left.
                files[i] = files[i].Replace(path + "\\", "");
                files[i] = files[i].Replace(".bin", "");
                files[i] = files[i].Replace(".BIN", "");

                // Splits at the last underscore: "12_12" has footTrace 2, with "12" on each side.
                int footTrace = files[i].LastIndexOf("_");
                int horizontal;
                bool isHorizontal = int.TryParse(files[i].Remove(footTrace), out horizontal);
                int vertical;
                bool isVertical = int.TryParse(files[i].Remove(0, footTrace + 1), out vertical);
                
                // Only names whose two numbers are equal count as positions: "12_12.bin" is used
                // and "12_13.bin" is skipped.
                if (isHorizontal && isVertical && horizontal == vertical)
                {
                    if (horizontal < horizontalMin)
                        horizontalMin = horizontal;
                    if (horizontal > horizontalMax)
                        horizontalMax = horizontal;
                }
            }

            // Конвертируем количесто найденных файлов
            fileCountHoriz = horizontalMax - horizontalMin + 1;
            // A range narrower than two positions counts as no data.
            if (fileCountHoriz <= 1)
                return false;
            // Сохраняем нужные значения
            firstHorizPosition = horizontalMin;
            lastHorizPosition = horizontalMax;
            return fileCountHoriz >= 2;
        }
        #endregion Проверка данных на существование
        #region Чтение заголовков
        /// <summary>
        /// Treats the header as text, pulls integer keys from it, and lets the user confirm
        /// velocity and depth. The chosen depth sets how many samples per trace ReadData reads.
        /// </summary>
        private InternalErrorEnum ReadHeader()
        {
            if (!File.Exists(fileName))
                return InternalErrorEnum.FileNotFound;
            DataType = DataSetType.LAUS_LIE;
            // Считываем файл целиком
            string headerFile = File.ReadAllText(fileName);

            pixelHorizFromFile = fileCountHoriz;
            // A key that is missing or not a whole number comes back as -1 from ParseIntParameter.
            stepHorizFromFile = ParseIntParameter(headerFile, "step");
            int pxFromFileDepth = ParseIntParameter(headerFile, "vectorLength");
            int materialVelocity = ParseIntParameter(headerFile, "materialVelocity");
            adcFrequency = ParseIntParameter(headerFile, "adcFrequency");
            int signalFrequencyInt = ParseIntParameter(headerFile, "probeFrequency");
            // This header gives no filter flag, so filterBW always ends false.
            int filterBWInt = 0;


            // Запрашиваем скорость
            EnterVelocityForm enterVelocityForm = new EnterVelocityForm
            {
                Velocity = materialVelocity
            };
            // The value left in the dialog is taken whatever the dialog result; the header value
            // is only its starting value.
            enterVelocityForm.ShowDialog();
            materialVelocity = enterVelocityForm.Velocity;
            enterVelocityForm.Dispose();

            // Divided by 1000, so 5900 becomes 5.9.
            this.materialVelocity = materialVelocity / 1000.0f;
            signalFrequency = signalFrequencyInt / 1000.0f;
            filterBW = filterBWInt == 1;

            // Считаем отсюда шаг
            stepDepthFromFile = this.materialVelocity / (2 * adcFrequency);
            // Example: velocity 5.9 and adcFrequency 100 give stepDepthFromFile 0.0295. With
            // vectorLength 1000, maxDepth = (int)29.5 = 29, and it is capped at 10000.
            int maxDepth = (int)(stepDepthFromFile * pxFromFileDepth);
            if (maxDepth > 10000) maxDepth = 10000;

            // Запрашиваем глубину
            EnterDepthForm enterDepthForm = new EnterDepthForm
            {
                Depth = maxDepth
            };
            // The dialog starts at maxDepth, and the depth entered replaces it.
            enterDepthForm.ShowDialog();
            enterDepthForm.Dispose();
            maxDepth = enterDepthForm.Depth;

            // Принимаем глубину
            pixelDepthFromFile = (int)System.Math.Round(maxDepth / stepDepthFromFile) + 1;
            // Исключаем зашкаливание одного при округлении
            if (pixelDepthFromFile > pxFromFileDepth) pixelDepthFromFile = pxFromFileDepth;
            // This reader always puts the volume at the origin.
            originGLX = 0.0f;
            originGLY = 0.0f;
            originGLZ = 0.0f;
            return InternalErrorEnum.OK;
        }
        /// <summary>
        /// Returns -1 for a missing key, an empty value or text that is not an integer, such as
        /// "2.5".
        /// </summary>
        private int ParseIntParameter(string content, string parKey)
        {
            content = GetParameterString(content, parKey);
            if (string.IsNullOrEmpty(content)) return -1;
            int result;
            if (int.TryParse(content, out result))
                return result;
            else
                return -1;
        }
        /// <summary>
        /// Takes the first occurrence of the key, strips all key text from there on, skips two
        /// characters and returns the text up to the next ',' or '}'. For example,
        /// {"step":2,"vectorLength":1000} with "step" gives ":2,… then 2,… and then "2". If
        /// anything other than exactly two characters sits between key and value, the result
        /// shifts.
        /// </summary>
        private string GetParameterString(string content, string parKey)
        {
            int parameterHeader = content.IndexOf(parKey);
            if (parameterHeader == -1) return "";
            content = content.Substring(parameterHeader);
            content = content.Replace(parKey, "");
            content = content.Substring(2);
            parameterHeader = content.IndexOfAny(new char[] { ',', '}' });
            if (parameterHeader == -1) return "";
            return content.Substring(0, parameterHeader);
        }
        #endregion Чтение заголовков
        #region Чтение данных
        /// <summary>
        /// Первоначальное чтение данных в переменные inputData и inputMap
        /// </summary>
        public void ReadData()
        {
            string path = Path.GetDirectoryName(fileName);

            // Sized from values set by ReadHeader, so ReadHeader must come first.
            inputMap = new bool[pixelHorizFromFile];
            inputData = new short[pixelHorizFromFile * pixelDepthFromFile];

            for (int i = 0; i < pixelHorizFromFile; i++)
            {
                // Index i is position firstHorizPosition + i; with range 5..8, "7_7.bin" goes to i
                // = 2.
                string position = System.Convert.ToString(firstHorizPosition + i);
                string actFileName = Path.Combine(path, position + "_" + position + ".bin");
                // A gap in the range keeps zero samples and a false map entry.
                if (File.Exists(actFileName))
                    ReadOneFile(actFileName, i);
                // Loading covers 0–50 percent. With 200 positions, i = 3 gives 4 × 50 / 200 = 1,
                // and the event fires only when the value rises past percentLoaded.
                int actPercent = (i + 1) * 50 / fileCountHoriz;
                if (actPercent > percentLoaded)
                    RaiseEvent(actPercent, DictionaryAdv.Languages.GuiResource.DataLoading);
                percentLoaded = actPercent;
            }
        }
        /// <summary>
        /// Reads pixelDepthFromFile little-endian Int16 samples from the start of the file into
        /// trace horizInd. If the file ends early, ReadInt16 throws, the catch stops the loop, the
        /// samples already read stay and the map entry stays false.
        /// </summary>
        private void ReadOneFile(string actFileName, int horizInd)
        {
            BinaryReader reader = new BinaryReader(File.Open(actFileName, FileMode.Open, FileAccess.Read));
            try
            {
                for (int i = 0; i < pixelDepthFromFile; i++)
                    inputData[horizInd * pixelDepthFromFile + i] = reader.ReadInt16();
                inputMap[horizInd] = true;
            }
            catch { }
            reader.Close();
        }
        #endregion Чтение данных

        #region Обработка данных — реконструкция и сжатие
        /// <summary>
        /// Обработка данных
        /// </summary>
        private bool PerformReconstructionShader()
        {
            // Reconstruction begins at 50 percent, where loading stopped.
            RaiseEvent(50, DictionaryAdv.Languages.GuiResource.DataReconstruction);

            float[] dataToGpu = ConvertShortToFloat(inputData);
            int[] mapToGpu = ConvertBoolToInt(inputMap);

            // A single line of traces: AscanCountY is 1 and the X step is reused for Y. DataCount
            // counts positions actually read, not the width of the range.
            MonolithContainer conteiner = new MonolithContainer(new MonolithConfig
            {
                AscanCountX = pixelHorizFromFile,
                AscanCountY = 1,
                AscanStepX = stepHorizFromFile,
                AscanStepY = stepHorizFromFile,
                SampleCount = pixelDepthFromFile,
                DataCount = inputMap.Where(x => x).Count(),
                Velocity = materialVelocity,
                ADCFrequency = adcFrequency,
                SignalFrequency = signalFrequency,
                FilterBandwidth100pc = filterBW,
                DoHilbert = true
            });
            // The container's Nx, Ny and Nz set the outputData layout: value (v, x, y) is at (v ×
            // Nx + x) × Nz + y, as CompressVolume reads it.
            pixelHorizFromSaft = conteiner.Nx;
            pixelDepthFromSaft = conteiner.Nz;
            pixelVertFromSaft = conteiner.Ny;

            bool isInternalError = false;
            try
            {
                // Всё происходит тут!!!
                MonolithProcessingHandler handler = new MonolithProcessingHandler(conteiner);
                // The handler is used in this order: init, load samples, load map, process, read
                // the result, dispose.
                handler.Init();
                handler.LoadSignalData(dataToGpu);
                handler.LoadMapData(mapToGpu);
                handler.Do();
                outputData = handler.ReadData();
                handler.Dispose();
            }
            catch (System.Exception E)
            {
                // Any exception is logged through Trace and sent down the failure path below; it
                // is not rethrown.
                System.Diagnostics.Trace.TraceError(E.ToString());
                isInternalError = true;
            }
            // A null result is handled like an exception: the user gets a message, and Read
            // returns NoReport.
            if (isInternalError || outputData == null)
            {
                MessageForm message = new MessageForm
                {
                    MessageText = DictionaryAdv.Languages.GuiResource.MessageGpuSystemError
                };
                message.ShowDialog();
                message.Dispose();
                return false;
            }

            float step = conteiner.RecStep;

            // Each size is (count − 1) × RecStep: GL X comes from Ny, Y from Nz (depth) and Z from
            // Nx (positions). For example, RecStep 0.5 and Nz 401 give sizeGLY 200.
            sizeGLX = step * (pixelVertFromSaft - 1);
            sizeGLY = step * (pixelDepthFromSaft - 1);
            sizeGLZ = step * (pixelHorizFromSaft - 1);

            // tempMax starts at 0, so negative values never set the scale.
            float tempMax = 0;
            for (int i = 0; i < pixelVertFromSaft * pixelHorizFromSaft * pixelDepthFromSaft; i++)
                if (tempMax < outputData[i]) tempMax = outputData[i];
            // For example, a maximum of 2.0 gives a scale of 32767.5, so that value maps to 65535.
            outputScale = (float)65535.0 / tempMax;

            // 16 bits match the ushort cells of dataSet and cubesSet.
            dataBitCount = 16;

            // Compression that follows sends no further progress from this class.
            RaiseEvent(90, "");
            return true;
        }

        /// <summary>
        /// Copies the values unchanged into float, the form LoadSignalData takes here.
        /// </summary>
        private float[] ConvertShortToFloat(short[] input)
        {
            int length = input.Length;
            float[] answer = new float[length];
            for (int i = 0; i < length; i++)
            {
                answer[i] = input[i];
            }
            return answer;
        }

        /// <summary>
        /// true becomes 1 and false becomes 0, the form passed to LoadMapData.
        /// </summary>
        private int[] ConvertBoolToInt(bool[] input)
        {
            int length = input.Length;
            int[] answer = new int[length];
            for (int i = 0; i < length; i++)
            {
                answer[i] = input[i] ? 1 : 0;
            }
            return answer;
        }

        /// <summary>
        /// Компресируем данные для отображения
        /// </summary>
        private void CompressVolume()
        {
            // Downsamples horizontal and depth by the same factor, sqrt(points / budget), and
            // leaves the vertical axis whole. The budget is maxTextureAllSize when isFull and 1e7
            // otherwise. Example: Nx 2000, Ny 1 and Nz 10000 give 2e7 points; not full, the factor
            // is sqrt(2) ≈ 1.414, giving limits of about 1414 and 7071, each capped by
            // maxTextureDimSize.
            int dataPointCount = pixelHorizFromSaft * pixelVertFromSaft * pixelDepthFromSaft;
            double parameter = dataPointCount / (isFull ? maxTextureAllSize : 1e7);
            parameter = System.Math.Pow(parameter, 0.5);
            int dimensionGLXMax = System.Math.Min(maxTextureDimSize, (int)(pixelHorizFromSaft / parameter));
            int dimensionYMax = System.Math.Min(maxTextureDimSize, (int)(pixelDepthFromSaft / parameter));

            int Lx;
            int Ly;
            double stepLx;
            double stepLy;
            int cubesDimensionGLY;
            int cubesDimensionGLZ;
            double cubesStepLx;
            double cubesStepLy;

            // When the axis is over its limit, Lx comes out at the limit (give or take floating
            // rounding) and stepLx = Nx / Lx, about 1.414 in the example. Otherwise, including the
            // case where the factor is below 1, the axis is kept at step 1.
            if (pixelHorizFromSaft > dimensionGLXMax)
            {
                double scale = (double)pixelHorizFromSaft / (double)dimensionGLXMax;
                Lx = (int)System.Math.Floor(pixelHorizFromSaft / scale);
                stepLx = (double)pixelHorizFromSaft / (double)Lx;
            }
            else
            {
                Lx = pixelHorizFromSaft;
                stepLx = 1.0;
            }
            if (pixelDepthFromSaft > dimensionYMax)
            {
                double scale = (double)pixelDepthFromSaft / (double)dimensionYMax;
                Ly = (int)System.Math.Floor(pixelDepthFromSaft / scale);
                stepLy = (double)pixelDepthFromSaft / (double)Ly;
            }
            else
            {
                Ly = pixelDepthFromSaft;
                stepLy = 1.0;
            }

            // The vertical axis keeps its full Ny.
            dimensionGLX = pixelVertFromSaft;
            dimensionGLY = Ly;
            dimensionGLZ = Lx;

            // A second, coarser volume for cubesSet with a budget of 1e5 points and no per-axis
            // texture cap. With 2e7 points the factor is sqrt(200) ≈ 14.14, giving limits of about
            // 141 and 707.
            parameter = dataPointCount / 1e5;
            parameter = System.Math.Pow(parameter, 0.5);
            int cubesDimensionGLXMax = (int)(pixelHorizFromSaft / parameter);
            int cubesDimensionYMax = (int)(pixelDepthFromSaft / parameter);

            if (pixelHorizFromSaft > cubesDimensionGLXMax)
            {
                double scale = (double)pixelHorizFromSaft / (double)cubesDimensionGLXMax;
                cubesDimensionGLZ = (int)System.Math.Floor(pixelHorizFromSaft / scale);
                cubesStepLx = (double)pixelHorizFromSaft / (double)cubesDimensionGLZ;
            }
            else
            {
                cubesDimensionGLZ = pixelHorizFromSaft;
                cubesStepLx = 1.0;
            }
            if (pixelDepthFromSaft > cubesDimensionYMax)
            {
                double scale = (double)pixelDepthFromSaft / (double)cubesDimensionYMax;
                cubesDimensionGLY = (int)System.Math.Floor(pixelDepthFromSaft / scale);
                cubesStepLy = (double)pixelDepthFromSaft / (double)cubesDimensionGLY;
            }
            else
            {
                cubesDimensionGLY = pixelDepthFromSaft;
                cubesStepLy = 1.0;
            }

            dimensionCubesX = pixelVertFromSaft;
            dimensionCubesY = cubesDimensionGLY;
            dimensionCubesZ = cubesDimensionGLZ;

            // Теперь непосредственно это
            int dataSetLength = Lx * pixelVertFromSaft * Ly;
            // New arrays start at zero, so a cell only takes values above 0 and negative scaled
            // values never get stored.
            dataSet = new ushort[dataSetLength];
            int cubesSetLength = cubesDimensionGLZ * pixelVertFromSaft * cubesDimensionGLY;
            cubesSet = new ushort[cubesSetLength];

            for (int v = 0; v < pixelVertFromSaft; v++)
            {
                int vd = v;
                int vc = v;
                for (int x = 0; x < pixelHorizFromSaft; x++)
                {
                    // Nearest target cell, clamped to the last one: with stepLx 1.414, x = 1999
                    // gives floor(1413.7 + 0.5) = 1414, clamped to 1413.
                    int Ix = (int)System.Math.Min(System.Math.Floor((double)x / stepLx + 0.5), Lx - 1);
                    int cubesIx = (int)System.Math.Min(System.Math.Floor((double)x / cubesStepLx + 0.5), cubesDimensionGLZ - 1);
                    for (int y = 0; y < pixelDepthFromSaft; y++)
                    {
                        // Индексы точек в уменьшеннии. При этом вертикальный остается прежний.
                        int Iy = (int)System.Math.Min(System.Math.Floor((double)y / stepLy + 0.5), Ly - 1);
                        int cubesIy = (int)System.Math.Min(System.Math.Floor((double)y / cubesStepLy + 0.5), cubesDimensionGLY - 1);

                        // Выбранное значение функции
                        float val = (float)outputData[(v * pixelHorizFromSaft + x) * pixelDepthFromSaft + y] * outputScale;
                        // Clamped because float rounding of max × outputScale can land just above
                        // 65535.
                        if (val > 65535)
                            val = 65535;

                        // Компоновка в матрицу для отображения
                        int d = Ix * Ly * pixelVertFromSaft + Iy * pixelVertFromSaft + vd;
                        // Each cell keeps the largest value that falls into it. Layout is vertical
                        // fastest, then depth, then horizontal, which matches dimensionGLX, GLY
                        // and GLZ.
                        if (dataSet[d] < val)
                            dataSet[d] = (ushort)val;
                        // Same max-per-cell rule and layout for the coarser cubes volume.
                        int c = cubesIx * cubesDimensionGLY * pixelVertFromSaft + cubesIy * pixelVertFromSaft + vc;
                        if (cubesSet[c] < val)
                            cubesSet[c] = (ushort)val;
                    }
                }
            }
        }
        #endregion Обработка данных — реконструкция и сжатие
    }
}
