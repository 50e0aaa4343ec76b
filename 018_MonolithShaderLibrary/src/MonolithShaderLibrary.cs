/*
 * Declares the parameter views cut from one configuration: input signal grid sizes, output volume
 * sizes, and a combined container interface that also carries every stage parameter set and the
 * Hilbert switch.
 */
namespace MonolithShaderLibrary {

    using MonolithShaderLibrary.Stages;
    using System;

    /// <summary>Интерфейс входных данных.</summary>
    public interface IInputDataParameters {
        Int32 SignalCountX { get; }
        Int32 SignalCountY { get; }
        Int32 SignalLength { get; }
        Int32 DataCount { get; }
    }


    /// <summary>Интерфейс общих параметров обработки.</summary>
    public interface IMonolithContainer: IInputDataParameters, IOutputDataParameters,
        IGaussScalarStageParameters, IRegularStageParameters, ISaftStageParameters {
        Boolean DoHilbert { get; }
    }


    /// <summary>Интерфейс выходных данных</summary>
    public interface IOutputDataParameters {
        Int32 Nx { get; }
        Int32 Ny { get; }
        Int32 Nz { get; }
    }
}
