/*
 * Builds a complex Gaussian-windowed kernel on the CPU and runs one compute shader that writes
 * envelope data for every signal. Init must run before Process. It sizes the kernel buffer,
 * prepends size defines to the embedded shader source and compiles it for a 2D work group of
 * sample index by signal index. Each Process call recomputes the kernel from the current
 * parameters, uploads it, binds the input, map, kernel and output buffers to slots 0 to 3, and
 * dispatches once.
 */
namespace MonolithShaderLibrary.Stages {
    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;

    /// <summary>Этап построения Гауссовских огибающих.</summary>
    public class GaussEnvelopeStage: StageBase {
        /// <summary>
        /// This is the number of complex taps. The buffer holds interleaved real and imaginary
        /// pairs, so it needs 2 * FILTER_LENGTH floats.
        /// </summary>
        private const Int32 FILTER_LENGTH = 128;

        private StorageBufferObject _gptfBuffer;

        private ComputeShaderProgram _program;


        /// <summary>Рабочая группа.</summary>
        protected ProcessingWorkGroup2D _pwg;


        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCount;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalLength;



        /// <summary>Конструктор.</summary>
        public GaussEnvelopeStage(IInputDataParameters parameters) {
            // The X by Y grid is flattened into one signal count, which becomes the second
            // work-group dimension.
            _signalCount = parameters.SignalCountX * parameters.SignalCountY;
            _signalLength = parameters.SignalLength;
        }



        /// <summary>Выполнение начальной инициализации.</summary>
        public override void Init() {
            base.Init();

            // буфер для хранения фильтра
            _gptfBuffer?.Dispose();
            _gptfBuffer = StorageBufferObject.CreateFloat(2 * FILTER_LENGTH);

            // составляет код
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var header = "";

            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += string.Format("#define FILTER_LENGTH {0}\n", FILTER_LENGTH);
            // With 128 taps this emits FILTER_SHIFT -62. It changes along with FILTER_LENGTH.
            header += string.Format("#define FILTER_SHIFT {0}\n", -(FILTER_LENGTH / 2 - 2));

            header += ShaderSource(assembly, "gauss_envelope.comp");


            // определяет рабочую группу 
            _pwg = new ProcessingWorkGroup2D(_signalLength, _signalCount);
            // Group sizes are computed before compiling because the program is created with them
            // as its local size.
            CalculateWorkGroup(_pwg);

            _program?.Dispose();
            _program = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);

        }


        /// <summary>Выполняет алгоритм обработки.</summary>
        public void Process(StorageBufferObject inputBuffer, StorageBufferObject mapBuffer,
            StorageBufferObject outputBuffer, IGaussScalarStageParameters parameters) {

            // формирует фильтр
            Single[] filter = CalculateTransferFunction(parameters);

            // загружает фильтр в буфер
            _gptfBuffer.Update(filter);

            _program.Enable();

            inputBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            _gptfBuffer.EnableBinding(2);
            outputBuffer.EnableBinding(3);

            // The dispatch covers CountX by CountY groups. The barrier makes the output writes
            // visible to later shader storage reads.
            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program.Disable();
        }




        /// <summary>Вычисляет данные для передаточной функции фильтра.</summary>
        protected Single[ ] CalculateTransferFunction(IGaussScalarStageParameters parameters) {

            // массив параметров фильтра
            Single[] gptf = new Single[2 * FILTER_LENGTH];


            // расчет формы фильтрующей функции
            var w = parameters.GuassSignalFrequency / parameters.GaussADCFreqency;
            var b = parameters.GaussFilterBandwidth100pc ? 1.0f : 0.5f;

            // feel free to re-define this or add into configuration data
            // макс. значение амплитудной характеристики фильтра 
            var       ampDb = -3f;
            // At -3 dB, amp = 10^(-0.15) ≈ 0.708 and ln(amp) ≈ -0.345, so alpha comes out
            // positive.
            var       amp = (Single)Math.Pow(10.0, ampDb / 20);
            // Example: with w = 0.05 (signal 5 at ADC 100) and b = 0.5, alpha = -0.000625 / (8 *
            // -0.345) ≈ 0.000226.
            var       alpha = -b * b * w * w / (8 * (Single)Math.Log(amp));

            // Continuing the example, sigmaSquared = 1 / (39.48 * 0.000226) ≈ 112, a window
            // deviation of about 10.6 samples. If w is zero, alpha is zero, sigmaSquared becomes
            // infinity and every window value is 1.
            var sigmaSquared = 1.0f / (Single)(4 * Math.PI * Math.PI * alpha);

            // For 128 taps, t runs from -63 to 64, so t = 0 sits at index 63.
            var shift = -FILTER_LENGTH / 2 + 1;
            for(var i = 0; i < FILTER_LENGTH; ++i) {
                var t = shift + i;
                var gauss = (Single)Math.Exp(-(t * t) / (2 * sigmaSquared));
                var argument = 2 * (Single)Math.PI * w * t;

                // Index 2i holds the cosine term and 2i+1 the sine term, giving a complex
                // exponential at frequency w under the Gaussian window.
                gptf[2 * i + 0] = gauss * (Single)Math.Cos(argument);
                gptf[2 * i + 1] = gauss * (Single)Math.Sin(argument);
            }

            return gptf;
        }



        /// <summary>Освобождает данные.</summary>
        public void Dispose() {
            // The null checks let Dispose run even if Init never ran.
            _gptfBuffer?.Dispose();
            _program?.Dispose();
        }
    }
}
