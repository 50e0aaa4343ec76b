namespace MonolithShaderLibrary.Stages {

    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;
    using System.Linq;


    /// <summary>Гауссовская фильтрация сигналов.
    /// инициализация параметров фильтра.
    /// инструментирование.
    /// фильтрация сигнала.</summary>
    public class GaussFilterStage: StageBase {

        /// <summary>Длинна фильтрующей функции.</summary>
        protected const Int32 FILTER_LENGTH = 128;

        /// <summary>Буфер для фильтрующей функции.</summary>
        protected StorageBufferObject _gptfBuffer;


        /// <summary>Временный буфер.</summary>
        protected StorageBufferObject _tmpBuffer;

        /// <summary>Буфер стандарта.</summary>
        protected StorageBufferObject _stdBuffer;


        /// <summary>Конвейер вычислений стандартов.</summary>
        protected ComputeShaderProgram _program1;

        /// <summary>Конвейер вычислений стандартов.</summary>
        protected ComputeShaderProgram _program2;

        /// <summary>Конвейер вычислений.</summary>
        protected ComputeShaderProgram _program3;


        /// <summary>Рабочая группа.</summary>
        protected ProcessingWorkGroup2D _pwg;


        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCount;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalLength;


        /// <summary>Конструктор.</summary>
        public GaussFilterStage(IInputDataParameters parameters) {
            // One shader row per signal over the whole grid; the map buffer decides how each row
            // is treated.
            _signalCount = parameters.SignalCountX * parameters.SignalCountY;
            _signalLength = parameters.SignalLength;
        }





        /// <summary>Инициализация.</summary>
        public override void Init() {
            // базовая инициализация
            base.Init();

            // создает буферы данных
            // буфер для хранения фильтра
            _gptfBuffer?.Dispose();
            // 128 taps, independent of the signal length.
            _gptfBuffer = StorageBufferObject.CreateFloat(FILTER_LENGTH);

            // временный буфер
            _tmpBuffer?.Dispose();
            // Filtered copy of the data, which the third pass combines back into the input buffer.
            _tmpBuffer = StorageBufferObject.CreateFloat(_signalCount * _signalLength);

            // буфер стандарта
            _stdBuffer?.Dispose();
            // One value per signal, filled by the second pass.
            _stdBuffer = StorageBufferObject.CreateFloat(_signalCount);


            // определяет рабочую группу
            _pwg = new ProcessingWorkGroup2D(_signalLength, _signalCount);
            CalculateWorkGroup(_pwg);


            // создает программы 
            // общие данные
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var header = "";

            // программа для первого этапа
            // копирование данных, фильтрация, расчет среднего
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);
            header += string.Format("#define FILTER_LENGTH {0}\n", FILTER_LENGTH);
            // The centre offset matches the shift used to build the taps: t runs from -63 to 64,
            // so the centre tap is at index 63.
            header += string.Format("#define FILTER_SHIFT {0}\n", FILTER_LENGTH / 2 - 1);

            header += ShaderSource(assembly, "gauss_filter_1.comp");

            _program1?.Dispose();
            // The first and third passes run one thread per sample, using a 2D group of length by
            // signal count.
            _program1 = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);


            // программа для второго этапа
            // данные о стандарте на диск
            header = "";
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += ShaderSource(assembly, "gauss_filter_2.comp");

            _program2?.Dispose();
            // The local size equals the signal count in a single group, so the count must fit the
            // device's work-group size limit.
            _program2 = ComputeShaderProgram.Create(header, _signalCount, 1, 1);


            // программа для третьего этапа
            // расчет стандартного отклонения
            header = "";
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += ShaderSource(assembly, "gauss_filter_3.comp");

            _program3?.Dispose();
            _program3 = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);

        }




        /// <summary>Выполняет фильтрацию данных.</summary>
        public void Process(StorageBufferObject inputBuffer, StorageBufferObject mapBuffer,
            IGaussScalarStageParameters parameters) {

            // формирует фильтр
            var filter = CalculateTransferFunction(parameters);

            // загружает фильтр в буфер
            _gptfBuffer.Update(filter);


            // Первый этап расчетов - буфер C, буфер S, C/max(ABS(C)) ->
            // tmp: отфильтрованный сигнал
            _program1.Enable();

            inputBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            _gptfBuffer.EnableBinding(2);
            _tmpBuffer.EnableBinding(3);

            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);
            // Each barrier makes the SSBO writes visible to the next pass. Removing one lets the
            // following dispatch read stale data.
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program1.Disable();


            // Второй этап - StdVal ->
            // std: вычисление среднего стандартов
            _program2.Enable();

            _tmpBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            _stdBuffer.EnableBinding(2);

            // A single work group. Its local size is already the signal count.
            GL.DispatchCompute(1, 1, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program2.Disable();


            // Третий этап - StdVal, tmp ->
            // C: C = C - isValid * (C_filt - C)/std
            // Расчет стандартного отклонения
            _program3.Enable();

            _tmpBuffer.EnableBinding(0);
            _stdBuffer.EnableBinding(1);
            // The input buffer is the output here, so filtering overwrites the source data.
            inputBuffer.EnableBinding(2);

            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program3.Disable();
        }



        /// <summary>Вычисляет данные для передаточной функции фильтра.</summary>
        protected Single[] CalculateTransferFunction(IGaussScalarStageParameters parameters) {

            // массив параметров фильтра
            var timeFilt = new Single[FILTER_LENGTH];


            // расчет формы фильтрующей функции
            var w = parameters.GuassSignalFrequency / parameters.GaussADCFreqency;
            // The full-bandwidth flag doubles the Gaussian width parameter b.
            var b = parameters.GaussFilterBandwidth100pc ? 1.0f : 0.5f;

            // feel free to re-define this or add into configuration data
            // макс. значение амплитудной характеристики фильтра 
            var ampDb = -3f;
            // -3 dB gives about 0.7079 amplitude; alpha comes out positive because log(amp) is
            // negative.
            var amp = (Single)Math.Pow(10.0, ampDb / 20);
            var alpha = -b * b * w * w / (8 * (Single)Math.Log(amp));

            // The time-domain variance is the inverse of the frequency-domain Gaussian. A larger
            // alpha, meaning a wider band, gives a narrower time window.
            var sigmaSquared = 1.0f / (Single)(4 * Math.PI * Math.PI * alpha);

            var shift = -FILTER_LENGTH / 2 + 1;
            for(var i = 0; i < FILTER_LENGTH; ++i) {
                var t = shift + i;
                var gauss = (Single)Math.Exp(-(t * t / (2 * sigmaSquared)));
                // w is in cycles per sample, so t counts in samples. For example w = 0.1 gives one
                // period every 10 taps.
                var argument = 2 * (Single)Math.PI * w * t;

                // The cosine kernel is even around t = 0.
                timeFilt[i] = gauss * (Single)Math.Cos(argument);
            }

            // так как в шейдере при этом изменяется направление свертки, то параметры фильтра нужно развернуть
            timeFilt = timeFilt.Reverse().ToArray();

            return timeFilt;
        }


        /// <summary>Освобождает данные.</summary>
        public void Dispose() {
            _gptfBuffer?.Dispose();
            _tmpBuffer?.Dispose();
            _stdBuffer?.Dispose();

            _program1?.Dispose();
            _program2?.Dispose();
            _program3?.Dispose();
        }
    }
}
