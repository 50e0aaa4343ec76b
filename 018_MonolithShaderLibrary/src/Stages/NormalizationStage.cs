namespace MonolithShaderLibrary.Stages {

    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;

    /// <summary>Этап нормализации сигнала. 
    /// В данных поиск максимума. 
    /// Заполнение буфера стандартных отклонений вне ОК.
    /// Вычитание максимума.
    /// Нормализация на максимум.
    /// </summary>
    public class NormalizationStage: StageBase {


        /// <summary>Буфер для хранения минимальных стандартов.</summary>
        private StorageBufferObject _stdBuffer;



        /// <summary>Конвейер для пункта 1.</summary>
        protected ComputeShaderProgram _program1;

        /// <summary>Конвейер для пункта 2.</summary>
        protected ComputeShaderProgram _program2;

        /// <summary>Конвейер для пункта 3.</summary>
        protected ComputeShaderProgram _program3;


        /// <summary>Рабочая группа.</summary>
        protected ProcessingWorkGroup2D _pwg;


        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCount;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalLength;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _dataCount;




        /// <summary>Конструктор.</summary>
        public NormalizationStage(IInputDataParameters parameters) {
            _signalCount = parameters.SignalCountX * parameters.SignalCountY;
            _signalLength = parameters.SignalLength;
            _dataCount = parameters.DataCount;
        }




        /// <summary>Выполнение начальной инициализации.</summary>
        public override void Init() {
            base.Init();

            // буфер для хранения стандартов 
            _stdBuffer?.Dispose();
            // Element 0 receives the accumulated total that is read back; elements 1 and up hold
            // one value per signal.
            _stdBuffer = StorageBufferObject.CreateFloat(1 + _signalCount);

            // определяет рабочую группу
            _pwg = new ProcessingWorkGroup2D(_signalLength, _signalCount);
            CalculateWorkGroup(_pwg);


            // программа для одной из стадий обработки
            // 1 нахождение максимума и стандартов для посигнальной нормализации
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var header = "";

            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += ShaderSource(assembly, "normalization_1.comp");

            _program1?.Dispose();
            // The first pass runs one group whose local size is the signal count, so it has the
            // same device limit as the filter's second pass.
            _program1 = ComputeShaderProgram.Create(header, _signalCount, 1, 1);



            // программа для одной из стадий обработки
            // 2 посигнальная нормализация
            header = "";
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += ShaderSource(assembly, "normalization_2.comp");

            _program2?.Dispose();
            _program2 = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);


            // программа для одной из стадий обработки
            // 3 нахождение среднего значения  стандартов
            header = "";
            header += string.Format("#define SIGNAL_COUNT {0}\n", _signalCount);

            header += ShaderSource(assembly, "normalization_3.comp");

            _program3?.Dispose();
            // A single thread reduces across all signals.
            _program3 = ComputeShaderProgram.Create(header, 1, 1, 1);
        }


        /// <summary>Выполняет алгоритм нормализации.</summary>
        public void Process(StorageBufferObject dataBuffer, StorageBufferObject mapBuffer, out Single stdMean) {

            // 1 нахождение максимума и стандартов для посигнальной нормализации
            _program1.Enable();

            dataBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            _stdBuffer.EnableBinding(2);

            GL.DispatchCompute(1, 1, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program1.Disable();



            // 2 посигнальная нормализация
            _program2.Enable();

            _stdBuffer.EnableBinding(0);
            dataBuffer.EnableBinding(1);

            // There is no barrier between passes 2 and 3. Pass 3 reads only the standard deviation
            // buffer that pass 1 already finished, and the barrier after pass 3 covers both.
            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);

            // 3 нахождение среднего значения  стандартов
            _program3.Enable();
            _stdBuffer.EnableBinding(0);

            GL.DispatchCompute(1, 1, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);
            _program2.Disable();
            _program3.Disable();


            // чтение данных из памяти GPU в общую память
            var data = _stdBuffer.ReadFloats(0, 1);
            // This is a blocking readback of one float, so the CPU waits for the GPU here. The
            // total is divided by DataCount, not by the signal count.
            stdMean = data[0] / _dataCount;

        }


        /// <summary>Освобождает данные.</summary>
        public void Dispose() {

            _stdBuffer?.Dispose();

            _program1?.Dispose();
            _program2?.Dispose();
            _program3?.Dispose();
        }
    }
}
