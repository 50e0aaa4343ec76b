/*
 * Runs one compute shader that builds the reconstructed volume from the envelope data and the map.
 * The grid and volume sizes are fixed at construction and baked into the shader as defines during
 * Init, so other sizes need a new stage instance. Per-call geometry (reconstruction step, signal
 * steps, speed and sampling rate) is passed as uniforms in Process. The dispatch covers X and Y
 * with a 2D work group and uses Nz groups along Z.
 */
namespace MonolithShaderLibrary.Stages {

    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;

    /// <summary>Этап построения изображений методом SAFT.</summary>
    public class SaftStage: StageBase {

        /// <summary>Выступ для предотвращения ошибок доступа.</summary>
        private const Int32 Z_ADD = 200;

        /// <summary>Косинус максимального угла</summary>
        private const Single COS_DIR = 0.9848f;
        /// <summary>
        /// The shader gets COS_DIR as this literal text rather than the formatted float, so the
        /// decimal separator cannot change with culture. Keep both constants equal.
        /// </summary>
        private const String COS_DIR_str = "0.9848";

        /// <summary>Часть результата, связанная со временем задержки.</summary>
        private const Int32 TDEL = 12;



        /// <summary>Программа для обработки.</summary>
        protected ComputeShaderProgram _program;


        /// <summary>Для запуска шейдера.</summary>
        protected ProcessingWorkGroup2D _pwg;


        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCountX;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalCountY;

        /// <summary>Данные об обработке сигнала.</summary>
        protected Int32 _signalLength;


        /// <summary>Данные результата.</summary>
        protected Int32 _Nx;

        /// <summary>Данные результата.</summary>
        protected Int32 _Ny;

        /// <summary>Данные результата.</summary>
        protected Int32 _Nz;


        /// <summary>Конструктор.</summary>
        public SaftStage(IInputDataParameters parametersIn, IOutputDataParameters parametersOut) {
            _signalCountX = parametersIn.SignalCountX;
            _signalCountY = parametersIn.SignalCountY;
            _signalLength = parametersIn.SignalLength;

            // The output sizes are copied here, so later RecStep changes do not reach this stage.
            _Nx = parametersOut.Nx;
            _Ny = parametersOut.Ny;
            _Nz = parametersOut.Nz;
        }



        /// <summary>Выполняет начальную инициализацию.</summary>
        public override void Init() {

            base.Init();

            // определяет рабочую группу
            _pwg = new ProcessingWorkGroup2D(_Nx, _Ny);
            // The work group spans Nx by Ny voxels. Z is covered by the dispatch count, not the
            // local size.
            CalculateWorkGroup(_pwg);


            // создает код
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var header = "";


            header += string.Format("#define SIGNAL_COUNT_X {0}\n", _signalCountX);
            header += string.Format("#define SIGNAL_COUNT_Y {0}\n", _signalCountY);
            header += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);

            header += string.Format("#define NX {0}\n", _Nx);
            header += string.Format("#define NY {0}\n", _Ny);
            header += string.Format("#define NZ {0}\n", _Nz);
            // Z_ADD, COS_DIR and TDEL are compile-time constants, not uniforms, so changing them
            // requires recompiling through Init.
            header += string.Format("#define Z_ADD {0}\n", Z_ADD);
            header += string.Format("#define COS_DIR {0}\n", COS_DIR_str);
            header += string.Format("#define TDEL {0}\n", TDEL);

            header += ShaderSource(assembly, "saft.comp");


            _program?.Dispose();
            _program = ComputeShaderProgram.Create(header, _pwg.SizeX, _pwg.SizeY, 1);
        }


        /// <summary>Выполняет SAFT реконструкцию сигнала.</summary>
        public void Process(StorageBufferObject inputBuffer, StorageBufferObject mapBuffer,
            StorageBufferObject outputBuffer, ISaftStageParameters parameters) {

            _program.Enable();

            // Slots 0 to 2 must match the shader's buffer layout. The handler passes the complex
            // envelope buffer as input.
            inputBuffer.EnableBinding(0);
            mapBuffer.EnableBinding(1);
            outputBuffer.EnableBinding(2);

            // The handler's container supplies RecStep, AscanStepX/Y, Velocity and the ADC
            // frequency for these uniforms.
            _program.SetUniform("u_recStep", parameters.SaftReconstructionStep_mm);
            _program.SetUniform("u_signalStepX", parameters.SaftSignalStepX_mm);
            _program.SetUniform("u_signalStepY", parameters.SaftSignalStepY_mm);
            _program.SetUniform("u_speed", parameters.SaftSpeed);
            _program.SetUniform("u_frequency", parameters.SaftFrequency);

            // признак OTZ => ETA
            _program.SetUniform("u_dummy", 0);

            // Nz groups along Z with a local Z size of 1 give one invocation layer per depth
            // slice. For example, Nz = 6 gives six layers.
            GL.DispatchCompute(_pwg.CountX, _pwg.CountY, _Nz);
            GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

            _program.Disable();
        }



        /// <summary>Освобождает данные.</summary>
        public void Dispose() {

            // Only the program is owned here. The input, map and output buffers belong to the
            // caller.
            _program?.Dispose();
        }
    }
}
