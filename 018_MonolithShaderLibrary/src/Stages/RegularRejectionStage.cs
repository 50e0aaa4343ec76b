namespace MonolithShaderLibrary.Stages {

    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;

    /// <summary>Этап обработки сигналов помехи. Атомарные операции.
    /// Расчет и вычитание помехи.</summary>
    public class RegularRejectionStage: StageBase {

        /// <summary>Длинна области анализа (в микросекундах).</summary>
        private const Int32 RANGE_1MHz = 150;



        /// <summary>Буфер для временного хранения данных.</summary>
        private StorageBufferObject _sumBuffer;



        /// <summary>Этап вычисления.</summary>
        protected ComputeShaderProgram _program1;

        /// <summary>Этап вычисления.</summary>
        protected ComputeShaderProgram _program2;


        /// <summary>Рабочая группа.</summary>
        protected ProcessingWorkGroup1D _lengthPwg;


        /// <summary>Рабочая группа.</summary>
        protected ProcessingWorkGroup2D _pwg;


        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCount;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalLength;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _dataCount;


        /// <summary>Конструктор.</summary>
        public RegularRejectionStage(IInputDataParameters parameters) {
            _signalCount = parameters.SignalCountX * parameters.SignalCountY;
            _signalLength = parameters.SignalLength;
            _dataCount = parameters.DataCount;
        }



        /// <summary>Инициализация.</summary>
        public override void Init() {
            base.Init();

            // буфер для хранения суммы
            _sumBuffer?.Dispose();
            // One sum per sample index, averaged across signals.
            _sumBuffer = StorageBufferObject.CreateFloat(_signalLength);

            // определяет рабочую группу
            // используется для накопления сигнала
            _lengthPwg = new ProcessingWorkGroup1D(_signalLength);
            CalculateWorkGroup(_lengthPwg);

            // определяет рабочую группу
            // используется для обработки сигналов
            _pwg = new ProcessingWorkGroup2D(_signalLength, _signalCount);
            CalculateWorkGroup(_pwg);


            // создает программы для фаз
            // сумма начального участка
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var header = "";

            header += string.Format("#define SIGNAL_COUNT {0}\n", _signalCount);
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);
            header += string.Format("#define DATA_COUNT {0}\n", _dataCount);

            header += ShaderSource(assembly, "rejection_1.comp");

            _program1?.Dispose();
            // One thread per sample position, looping over signals, so there are no atomics over
            // the signal count.
            _program1 = ComputeShaderProgram.Create(header, _lengthPwg.Size, 1, 1);


            // программа для обработки сигналов
            header = "";
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += ShaderSource(assembly, "rejection_2.comp");

            _program2?.Dispose();
            _program2 = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);

        }



        /// <summary>Выполняет обработку сигнала.</summary>
        public void Process(StorageBufferObject dataBuffer, StorageBufferObject mapBuffer,
            IRegularStageParameters parameters) {

            // 1. Расчет суммы начальных отсчетов
            _program1.Enable();

            dataBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            _sumBuffer.EnableBinding(2);

            // The window length in samples is the window time multiplied by the ADC frequency. For
            // example 150 at 10 gives 1500 samples, assuming the frequency is in MHz.
            _program1.SetUniform("u_range", (Int32)(RANGE_1MHz * parameters.RegularADCFreqency));

            GL.DispatchCompute(_lengthPwg.Count, 1, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program1.Disable();


            // 2. Вычитание
            _program2.Enable();

            _sumBuffer.EnableBinding(0);
            dataBuffer.EnableBinding(1);

            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program2.Disable();

        }



        /// <summary>Освобождает данные.</summary>
        public void Dispose() {

            _sumBuffer?.Dispose();

            _program1?.Dispose();
            _program2?.Dispose();
        }
    }
}
