namespace MonolithShaderLibrary {

    using System;

    /// <summary>
    /// Raw acquisition and reconstruction settings. MonolithContainer turns them into the parameter
    /// interfaces. Frequencies and Velocity should be in units that match each other; see the Nz
    /// formula in the container.
    /// </summary>
    public class MonolithConfig {

        /// <summary>Количество сигналов</summary>
        public Int32 AscanCountX;

        /// <summary>Количество сигналов</summary>
        public Int32 AscanCountY;
        /// <summary>Количество отсчетов сигнала</summary>
        public Int32 SampleCount;

        /// <summary>Шаг между сигналами</summary>
        public Single AscanStepX;

        /// <summary>Шаг между сигналами</summary>
        public Single AscanStepY;

        /// <summary>Частота АЦП</summary>
        public Single ADCFrequency;

        /// <summary>Частота сигнала</summary>
        public Single SignalFrequency;

        /// <summary>Количество отсчетов по координатам.</summary>
        public Int32 DataCount;

        /// <summary>Шаг реконструкции.</summary>
        public Single RecStep = 5f;


        /// <summary>Скорость звука.</summary>
        public Single Velocity;

        /// <summary>Флаг полной ширины фильтра.</summary>
        public Boolean FilterBandwidth100pc;

        /// <summary>Построение Гильбертовских огибающих.</summary>
        public Boolean DoHilbert;
    }
}
