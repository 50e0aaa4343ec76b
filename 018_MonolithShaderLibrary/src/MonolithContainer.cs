/*
 * Exposes one MonolithConfig through every parameter interface that the processing stages read, so
 * a single object can be handed to the handler and to each stage. Each property reads the config
 * on every access and caches nothing. The stages copy the sizes they need in their constructors,
 * though, so config changes made after a stage is built do not reach that stage.
 */
namespace MonolithShaderLibrary {

    using MonolithShaderLibrary.Stages;
    using System;

    /// <summary>Контейнер, реализующий взаимный интерфейс данных для этапа ВРЭМ.</summary>
    public class MonolithContainer: IMonolithContainer,
        IInputDataParameters, IOutputDataParameters,
        IGaussScalarStageParameters,
        IRegularStageParameters,
        ISaftStageParameters {

        /// <summary>Конфигурация пересчета.</summary>
        protected MonolithConfig _config;

        /// <summary>Конструктор по конфигурации.</summary>
        public MonolithContainer(MonolithConfig config) {
            // Only the reference is kept. A null config is not caught here and fails on the first
            // property read.
            _config = config;
        }



        /// <summary>Шаг реконструкции.</summary>
        public Single RecStep { get { return _config.RecStep; } }



        /// <summary>Построение Гильбертовских огибающих.</summary>
        public Boolean DoHilbert { get { return _config.DoHilbert; } }



        // IInputDataParameters

        public Int32 SignalCountX { get { return _config.AscanCountX; } }
        public Int32 SignalCountY { get { return _config.AscanCountY; } }
        public Int32 SignalLength { get { return _config.SampleCount; } }

        public Int32 DataCount { get { return _config.DataCount; } }



        // IOutputDataParameters

        public Int32 Nx { get { return (Int32)((_config.AscanStepX * _config.AscanCountX) / RecStep); } }
        /// <summary>
        /// Grid counts are scan extent divided by RecStep, truncated toward zero. For example, step
        /// 1.0, 100 signals and RecStep 5 give 100 / 5 = 20 cells along X.
        /// </summary>
        public Int32 Ny { get { return (Int32)((_config.AscanStepY * _config.AscanCountY) / RecStep); } }
        /// <summary>
        /// Depth is half the velocity over the ADC frequency times the last sample index, divided
        /// by RecStep. For example, velocity 6, ADC 100 and 1001 samples give 6 / 2 / 100 * 1000 =
        /// 30, and 30 / 5 = 6 cells.
        /// </summary>
        public Int32 Nz { get { return (Int32)((_config.Velocity / 2 / _config.ADCFrequency * (_config.SampleCount - 1)) / RecStep); } }



        /// <summary>IGaussScalarStageParameters</summary>
        public float GaussADCFreqency { get { return _config.ADCFrequency; } }
        public float GuassSignalFrequency { get { return _config.SignalFrequency; } }
        public bool GaussFilterBandwidth100pc { get { return _config.FilterBandwidth100pc; } }



        /// <summary>IRegularStageParameters</summary>
        public float RegularADCFreqency { get { return _config.ADCFrequency; } }



        /// <summary>ISaftStageParameters</summary>
        public float SaftReconstructionStep_mm { get { return RecStep; } }
        public float SaftSignalStepX_mm { get { return _config.AscanStepX; } }
        public float SaftSignalStepY_mm { get { return _config.AscanStepY; } }
        public float SaftSpeed { get { return _config.Velocity; } }
        /// <summary>
        /// The SAFT frequency is the ADC sampling rate, not SignalFrequency.
        /// </summary>
        public float SaftFrequency { get { return _config.ADCFrequency; } }

    }
}
