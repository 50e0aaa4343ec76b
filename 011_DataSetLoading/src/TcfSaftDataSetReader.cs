/*
 * Reads a numbered series of ".ascan" trace files, takes the acquisition parameters from a 64-byte
 * binary header in the chosen file, reconstructs with MonolithShaderLibrary and packs the result
 * into two 16-bit display volumes. Read runs CheckForData, ReadHeader, ReadData,
 * PerformReconstructionShader and CompressVolume in that order, each filling fields the next one
 * reads. The user confirms velocity and depth in dialogs during the header step. The results go
 * into inherited fields: sizes, dimensions, origins, DataType and dataBitCount.
 */
using System.IO;
using System.Linq;
using MonolithShaderLibrary;

namespace DataSetLoading
{
    public class TcfSaftDataSetReader : DataSetReader
    {
        // Внутренние параметры
        protected int firstHorizPosition;
        protected int lastHorizPosition;
        /// <summary>
        /// max − min + 1 of the numbered ".ascan" files, gaps included.
        /// </summary>
        protected int fileCountHoriz;   // количество файлов ascan-формата
        protected int pixelHorizFromFile;  // до сжатия
        /// <summary>
        /// Samples read per trace; the user's depth choice sets it, capped at the count in the
        /// header.
        /// </summary>
        protected int pixelDepthFromFile;  // до сжатия
        /// <summary>
        /// One header byte, so only whole values 0–255; used for both reconstruction steps.
        /// </summary>
        protected float stepHorizFromFile;
        protected float stepDepthFromFile;
        protected float materialVelocity;
        protected float adcFrequency;
        protected float signalFrequency;
        protected bool filterBW;
        /// <summary>
        /// True only for positions whose file gave a full trace.
        /// </summary>
        protected bool[] inputMap;
        /// <summary>
        /// Trace h occupies h × pixelDepthFromFile onward; absent positions stay zero.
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
        /// Maps the largest reconstructed value to 65535.
        /// </summary>
        protected float outputScale;

        // Прочее для внутреннего пользования
        enum InternalErrorEnum
        {
            /// <summary>
            /// ReadHeader here returns OK or FileNotFound; a bad format mark also comes back as
            /// FileNotFound.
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
            // Localized GPU error text followed by the code in brackets.
            return DictionaryAdv.Languages.GuiResource.MessageGpuSystemError + " (" + DictionaryAdv.Languages.GuiResource.ErrorCode + " " + errorNumber.ToString() + ")";
        }

        /// <summary>
        /// Only passes the texture limits, file name and isFull to DataSetReader; the loading
        /// itself happens in Read.
        /// </summary>
        public TcfSaftDataSetReader(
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
                // Needs fileCountHoriz, which CheckForData set above.
                case InternalErrorEnum.FileNotFound:
                    return LoadingErrorEnum.FileNotFound;
                case InternalErrorEnum.NoReport:
                    return LoadingErrorEnum.NoReport;
                default:
                    break;
            }
            // Always completes; unreadable positions remain zero in inputData.
            ReadData();

            // Обработка данных
            if (!PerformReconstructionShader())
                return LoadingErrorEnum.NoReport;

            // Depends on the dimensions and scale set by the reconstruction.
            CompressVolume();
            return LoadingErrorEnum.OK;
        }

        #region Проверка данных на существование
        /// <summary>
        /// Files must be named by a bare integer, such as "17.ascan"; other names are skipped.
        /// Range 3..9 gives fileCountHoriz 7 even if some numbers are missing, and with no valid
        /// name the range is negative and rejected.
        /// </summary>
        private bool CheckForData()
        {
            string fileName = Path.GetFileName(this.fileName);
            string path = Path.GetDirectoryName(this.fileName);
            string[] files = Directory.GetFiles(path, "*.ascan");
            if (files.Length == 0) return false;

            int horizontalMin = int.MaxValue;
            int horizontalMax = -1;
            for (int i = 0; i < files.Length; i++)
            {
                // Drops the folder prefix and either case of ".ascan", leaving only the number
                // text.
                files[i] = files[i].Replace(path + "\\", "");
                files[i] = files[i].Replace(".ascan", "");
                files[i] = files[i].Replace(".ASCAN", "");
                int horizontal;
                if (int.TryParse(files[i], out horizontal))
                {
                    if (horizontal < horizontalMin)
                        horizontalMin = horizontal;
                    if (horizontal > horizontalMax)
                        horizontalMax = horizontal;
                }
            }
            fileCountHoriz = horizontalMax - horizontalMin + 1;
            // At least two positions are needed.
            if (fileCountHoriz <= 1) return false;
            firstHorizPosition = horizontalMin;
            lastHorizPosition = horizontalMax;
            return fileCountHoriz >= 2;
        }
        #endregion Проверка данных на существование
        #region Чтение заголовков
        /// <summary>
        /// Reads the first 64 bytes, checks a 4-byte mark at offsets 2–5 and takes fixed-offset
        /// fields. Velocity and depth then pass through user dialogs before the sample count is
        /// settled.
        /// </summary>
        private InternalErrorEnum ReadHeader()
        {
            if (!File.Exists(fileName))
                return InternalErrorEnum.FileNotFound;
            const int headerLength = 64;
            byte[] buf = new byte[headerLength];

            // Чтение одного файла
            BinaryReader reader = new BinaryReader(File.OpenRead(fileName));
            int bytesRead = reader.Read(buf, 0, headerLength);
            reader.Close();
            // Zero bytes read counts as a missing file. A shorter file passes, and its unread
            // header bytes stay 0.
            if (bytesRead <= 0) return InternalErrorEnum.FileNotFound;

            // Проверка метки формата
            if (buf[2] != 'A' || buf[3] != '1' || buf[4] != '2' || buf[5] != '2')
                return InternalErrorEnum.FileNotFound;
            DataType = DataSetType.MONOLITH_TCF;
            pixelHorizFromFile = fileCountHoriz;
            // Fixed offsets: 32 step; 36–37 sample count; 38–39 velocity; 40 ADC frequency; 41
            // signal frequency; 42 filter flag.
            stepHorizFromFile = buf[32];
            int pxFromFileDepth = Decipher2ushort(buf[36], buf[37]);
            int materialVelocity = Decipher2ushort(buf[38], buf[39]);
            ushort adcFrequencyInt = buf[40];
            ushort signalFrequencyInt = buf[41];
            ushort filterBWInt = buf[42];


            // Запрашиваем скорость
            EnterVelocityForm enterVelocityForm = new EnterVelocityForm
            {
                Velocity = materialVelocity
            };
            // The dialog's final value is used; the header value only pre-fills it.
            enterVelocityForm.ShowDialog();
            materialVelocity = enterVelocityForm.Velocity;
            enterVelocityForm.Dispose();

            this.materialVelocity = materialVelocity / 1000.0f;
            // Unlike the text header, the ADC byte is in tenths, so 250 gives 25.0; the signal
            // byte is divided by 1000 and the velocity by 1000.
            this.adcFrequency = adcFrequencyInt / 10.0f;
            this.signalFrequency = signalFrequencyInt / 1000.0f;
            // Only a byte equal to 1 turns the filter on.
            filterBW = filterBWInt == 1;
            // Считаем отсюда шаг
            stepDepthFromFile = this.materialVelocity / (2 * adcFrequency);
            // Depth step = velocity / (2 × ADC frequency). No upper cap on maxDepth here, unlike
            // the 10000 in the bin reader.
            int maxDepth = (int)(stepDepthFromFile * pxFromFileDepth);

            // Запрашиваем глубину
            EnterDepthForm enterDepthForm = new EnterDepthForm
            {
                Depth = maxDepth
            };
            // The depth entered replaces maxDepth.
            enterDepthForm.ShowDialog();
            enterDepthForm.Dispose();
            maxDepth = enterDepthForm.Depth;

            // Принимаем глубину
            pixelDepthFromFile = (int)System.Math.Round(maxDepth / stepDepthFromFile) + 1;
            // Исключаем зашкаливание одного при округлении
            if (pixelDepthFromFile > pxFromFileDepth) pixelDepthFromFile = pxFromFileDepth;
            // The volume is always at the origin.
            originGLX = 0.0f;
            originGLY = 0.0f;
            originGLZ = 0.0f;
            return InternalErrorEnum.OK;
        }

        /// <summary>
        /// Little-endian 16-bit value from two bytes: 0xE8, 0x03 gives 232 + 768 = 1000.
        /// </summary>
        private static ushort Decipher2ushort(byte b0, byte b1)
        {
            return (ushort)((b0) + ((b1 << 8) & 0xFF00));
        }
        #endregion Чтение заголовков
        #region Чтение данных
        /// <summary>
        /// Первоначальное чтение данных в переменные inputData и inputMap
        /// </summary>
        public void ReadData()
        {
            string path = Path.GetDirectoryName(fileName);

            // Sized from ReadHeader's results, so the header must be read first.
            inputMap = new bool[pixelHorizFromFile];
            inputData = new short[pixelHorizFromFile * pixelDepthFromFile];

            for (int i = 0; i < pixelHorizFromFile; i++)
            {
                string position = System.Convert.ToString(firstHorizPosition + i);
                // Position firstHorizPosition + i is read from "<number>.ascan" into slot i.
                string actFileName = Path.Combine(path, position + ".ascan");
                if (File.Exists(actFileName))
                    ReadOneFile(actFileName, i);
                // Reports 0–50 percent, firing only when the integer percentage rises.
                int actPercent = (i + 1) * 50 / fileCountHoriz;
                if (actPercent > percentLoaded)
                    RaiseEvent(actPercent, DictionaryAdv.Languages.GuiResource.DataLoading);
                percentLoaded = actPercent;
            }
        }
        /// <summary>
        /// Reads Int16 samples from offset 0 of the file into trace horizInd. A short file stops at
        /// the exception: the samples read stay and the map entry stays false.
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
            RaiseEvent(50, DictionaryAdv.Languages.GuiResource.DataReconstruction);

            float[] dataToGpu = ConvertShortToFloat(inputData);
            int[] mapToGpu = ConvertBoolToInt(inputMap);

            // One line of traces (AscanCountY 1), the same step on both axes; DataCount is the
            // number of traces really read.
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
            // These counts define outputData's layout, (v × Nx + x) × Nz + y, used by
            // CompressVolume.
            pixelHorizFromSaft = conteiner.Nx;
            pixelDepthFromSaft = conteiner.Nz;
            pixelVertFromSaft = conteiner.Ny;

            bool isInternalError = false;
            try
            {
                // Всё происходит тут!!!
                MonolithProcessingHandler handler = new MonolithProcessingHandler(conteiner);
                // Handler calls must follow this order: init, upload samples, upload map, run,
                // fetch result, dispose.
                handler.Init();
                handler.LoadSignalData(dataToGpu);
                handler.LoadMapData(mapToGpu);
                handler.Do();
                outputData = handler.ReadData();
                handler.Dispose();
            }
            catch (System.Exception E)
            {
                System.Diagnostics.Trace.TraceError(E.ToString());
                isInternalError = true;
            }
            // An exception or null result shows the GPU error message and makes Read return
            // NoReport.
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

            // Physical extents: (count − 1) × RecStep, with GL X from Ny, Y from depth and Z from
            // the position axis.
            sizeGLX = step * (pixelVertFromSaft - 1);
            sizeGLY = step * (pixelDepthFromSaft - 1);
            sizeGLZ = step * (pixelHorizFromSaft - 1);

            // Starting at 0 means only positive peaks set the scale.
            float tempMax = 0;
            for (int i = 0; i < pixelVertFromSaft * pixelHorizFromSaft * pixelDepthFromSaft; i++)
                if (tempMax < outputData[i]) tempMax = outputData[i];
            outputScale = (float)65535.0 / tempMax;

            // Matches the ushort cells of the output volumes.
            dataBitCount = 16;

            RaiseEvent(90, "");
            return true;
        }

        /// <summary>
        /// Plain widening copy with no rescaling.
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
        /// Flags become 1 or 0 for the GPU map.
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
            // Display volume: horizontal and depth are each divided by sqrt(points / budget),
            // vertical is untouched, and each axis limit is also capped at maxTextureDimSize. For
            // example, 4e7 points with a 1e7 budget halve both axes.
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

            // Over the limit, the axis shrinks to about the limit with step Nx / Lx; otherwise it
            // keeps step 1.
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

            dimensionGLX = pixelVertFromSaft;
            dimensionGLY = Ly;
            dimensionGLZ = Lx;

            // Coarser cubes volume sized for about 1e5 points, with no texture cap.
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
            // Zero-filled at creation, which the max-per-cell rule below relies on.
            dataSet = new ushort[dataSetLength];
            int cubesSetLength = cubesDimensionGLZ * pixelVertFromSaft * cubesDimensionGLY;
            cubesSet = new ushort[cubesSetLength];

            for (int v = 0; v < pixelVertFromSaft; v++)
            {
                int vd = v;
                int vc = v;
                for (int x = 0; x < pixelHorizFromSaft; x++)
                {
                    // Rounded to the nearest target cell and clamped so the last x cannot run past
                    // Lx − 1.
                    int Ix = (int)System.Math.Min(System.Math.Floor((double)x / stepLx + 0.5), Lx - 1);
                    int cubesIx = (int)System.Math.Min(System.Math.Floor((double)x / cubesStepLx + 0.5), cubesDimensionGLZ - 1);
                    for (int y = 0; y < pixelDepthFromSaft; y++)
                    {
                        // Индексы точек в уменьшеннии. При этом вертикальный остается прежний.
                        int Iy = (int)System.Math.Min(System.Math.Floor((double)y / stepLy + 0.5), Ly - 1);
                        int cubesIy = (int)System.Math.Min(System.Math.Floor((double)y / cubesStepLy + 0.5), cubesDimensionGLY - 1);

                        // Выбранное значение функции
                        float val = (float)outputData[(v * pixelHorizFromSaft + x) * pixelDepthFromSaft + y] * outputScale;
                        // Guards against float rounding lifting the peak just above the ushort
                        // range.
                        if (val > 65535)
                            val = 65535;

                        // Компоновка в матрицу для отображения
                        int d = Ix * Ly * pixelVertFromSaft + Iy * pixelVertFromSaft + vd;
                        // Each cell keeps the largest value mapped onto it; negative values never
                        // replace the initial 0.
                        if (dataSet[d] < val)
                            dataSet[d] = (ushort)val;
                        // The cubes index uses the same vertical-fastest layout with the coarser
                        // depth and horizontal counts.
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
