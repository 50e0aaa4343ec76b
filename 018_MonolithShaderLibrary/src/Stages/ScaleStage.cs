/*
 * Adapts the shared scaling stage by flattening the X by Y grid into one signal count.
 */
namespace MonolithShaderLibrary.Stages {
    using FundamentalFunctionShaderLabrary.Scale;


    /// <summary>Этап масштабирования данных.</summary>
    public class ScaleStage : Scale2dStage {
        public ScaleStage(IInputDataParameters parameters) : base(parameters.SignalCountX * parameters.SignalCountY, parameters.SignalLength) { }
    }
}
