namespace GUiDictionary
{
    /// <summary>
    /// The language of the program's texts, kept in the settings file between runs.
    /// </summary>
    public enum ActualLanguage
    {
        /// <summary>
        /// No language chosen yet: the settings file's value before the first choice.
        /// </summary>
        Default,
        /// <summary>
        /// English texts (en-GB).
        /// </summary>
        English,
        /// <summary>
        /// German texts (de-DE).
        /// </summary>
        German,
        /// <summary>
        /// Russian texts (ru-RU).
        /// </summary>
        Russian
    }
}
