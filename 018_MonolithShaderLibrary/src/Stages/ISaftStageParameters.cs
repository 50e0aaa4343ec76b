namespace MonolithShaderLibrary.Stages
{
    /// <summary>
    /// Read-only contract for the SAFT stage: reconstruction grid step and scan steps are in
    /// millimetres, speed in mm/us and the ADC frequency in MHz, as the readers pass them: the
    /// shader takes speed over frequency as the echo path per sample in mm.
    /// </summary>
    public interface ISaftStageParameters
    {
        #region SAFT Reconstruction

        /// <summary>
        /// Получает шаг пространственной дискретизации
        /// рекострируемых данных в плоскости сканирования (мм).
        /// </summary>
        float SaftReconstructionStep_mm { get; }

        #endregion

        #region SAFT Signal

        /// <summary>
        /// Получает шаг сканирования по оси X.
        /// </summary>
        float SaftSignalStepX_mm { get; }

        /// <summary>
        /// Получает шаг сканирования по оси Y.
        /// </summary>
        float SaftSignalStepY_mm { get; }

        #endregion

        #region SAFT

        /// <summary>
        /// Получает скорость распространения ультразвуковых колебаний
        /// в однородной среде (мм/мкс).
        /// </summary>
        float SaftSpeed { get; }

        /// <summary>
        /// Получает частоту дискретизации АЦП (МГц).
        /// </summary>
        float SaftFrequency { get; }
        #endregion    
    }
}
