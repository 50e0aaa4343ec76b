namespace MonolithShaderLibrary.Stages
{
    /// <summary>
    /// Read-only contract for the SAFT stage: reconstruction grid step and scan steps are in
    /// millimetres, while speed is in m/s and frequency in Hz, so implementers must keep these
    /// units distinct when deriving wavelength or delays.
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
        /// в однородной среде (м/с).
        /// </summary>
        float SaftSpeed { get; }

        /// <summary>
        /// Получает частоту ультразвуковых колебаний (Гц).
        /// </summary>
        float SaftFrequency { get; }
        #endregion    
    }
}
