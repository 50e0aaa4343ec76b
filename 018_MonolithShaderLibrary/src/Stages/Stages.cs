namespace MonolithShaderLibrary.Stages {

    using System;

    /// <summary>Интерфейс этапа фильтрации гауссовским фильтром.</summary>
    public interface IGaussScalarStageParameters {
        /// <summary>
        /// Used only as the divisor of the signal frequency, giving cycles per sample, so it must
        /// be non-zero.
        /// </summary>
        Single GaussADCFreqency { get; }
        Single GuassSignalFrequency { get; }
        Boolean GaussFilterBandwidth100pc { get; }
    }



    /// <summary>Интерфейс параметров обработки регулярных помех.</summary>
    public interface IRegularStageParameters {
        Single RegularADCFreqency { get; }
    }


}
