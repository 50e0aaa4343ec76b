namespace MonolithShaderLibrary.Stages {

    using FundamentalFunctionShaderLabrary.HilbertEnvelope;


    /// <summary>Этап построения Гильбертовских огибающих.</summary>
    public class HilbertEnvelopeStage: HilbertStage {

        /// <summary>Конструктор.</summary>
        public HilbertEnvelopeStage(IInputDataParameters parameters) : 
            base(parameters.SignalCountX * parameters.SignalCountY, parameters.SignalLength, false) { }
    }
}
