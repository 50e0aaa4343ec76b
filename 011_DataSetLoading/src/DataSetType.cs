namespace DataSetLoading
{
    /// <summary>
    /// Тип исследования
    /// </summary>
    public enum DataSetType
    {
        /// <summary>
        /// Тип исследования для аппарата Jalbetor
        /// </summary>
        JALBETOR_LBV,
        /// <summary>
        /// Тип исследования для аппарата Miralite
        /// </summary>
        MIRALITE_MLC,
        /// <summary>
        /// Тип исследования для аппарата Jalbetor7
        /// </summary>
        MIRANEO_M3D,
        /// <summary>
        /// Тип исследования для аппарата Монолит в классическом режиме
        /// </summary>
        MONOLITH_CFG_CLASSIC,
        /// <summary>
        /// Тип исследования для аппарата Монолит в расширенном режиме
        /// </summary>
        MONOLITH_CFG_ADVANCED,
        /// <summary>
        /// Тип исследования для аппарата Интроскоп.
        /// Стандартное исследование.
        /// </summary>
        INTROVISOR_SGR,
        /// <summary>
        /// Тип исследования для аппарата Интроскоп.
        /// Сканмап - сборк кадров исследования в единый VLM-объем.
        /// </summary>
        INTROVISOR_SCM,
        /// <summary>
        /// Простое исследование
        /// </summary>
        SIMPLE_VOLUME,
        /// <summary>
        /// Monolith data set of .ascan files (TcfRaw and TcfSaft readers).
        /// </summary>
        MONOLITH_TCF,
        /// <summary>
        /// Data set of *_*.bin A-scan files (LieSaft reader).
        /// </summary>
        LAUS_LIE,
        /// <summary>
        /// Data set without a volume (017 marks its DataSetInfo IsNoVolume); no reader sets it yet.
        /// </summary>
        Ivision
    }
}
