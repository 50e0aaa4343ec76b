using System;
using GUiDictionary;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ViewerControls
{
    /// <summary>
    /// Reads only the stored language, without a SettingsHandler and without changing any loaded
    /// settings.
    /// </summary>
    public static class SettingsReader
    {
        /// <summary>
        /// Reads the language file for the Concrete mode.
        /// </summary>
        /// <returns>The stored language.</returns>
        public static ActualLanguage ReadLanguageConcrete()
        {
            return ReadLanguage(ExternalDataHelper.RegistryFileConcrete);
        }

        /// <summary>
        /// Reads the language file for the Metal mode.
        /// </summary>
        /// <returns>The stored language.</returns>
        public static ActualLanguage ReadLanguageMetal()
        {
            return ReadLanguage(ExternalDataHelper.RegistryFileMetal);
        }

        /// <summary>
        /// Reads the language file.
        /// </summary>
        /// <param name="filePath"> File path to read from. </param>
        /// <returns>The stored language.</returns>
        private static ActualLanguage ReadLanguage(String filePath)
        {
            // A missing file gives Default, matching the value CreateRegValues sets.
            if (!File.Exists(filePath))
                return ActualLanguage.Default;

            XmlSerializer xmlser = new XmlSerializer(typeof(RegistryValues));
            // Load xml into memory
            try
            {
                RegistryValues reg = null;
                using (TextReader reader = new StreamReader(filePath))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // loading config from the settings file
                    reg = xmlser.Deserialize(xmlReader) as RegistryValues;
                }

                // A null result throws here and, like any read or parse error, ends in the catch,
                // which returns Default.
                return reg.LANGUAGE;
            }
            catch 
            {
                return ActualLanguage.Default;
            }
        }
    }
}
