/*
 * Plain settings record written to and read from XML by XmlSerializer, used by SettingsHandler and
 * SettingsReader. It holds eight recent entries, FILEFORMAT, DATAFOLDER, LANGUAGE, FULLVIZ,
 * ZEROPOSITION and DEFECTSIZETH. Only public read/write properties are serialized, so a new
 * setting needs both accessors.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ViewerControls
{
    #region RegistryValues
    /// <summary>
    /// Class used for serialization of settings data.
    /// </summary>
    [Serializable]
    public class RegistryValues
    {
        #region Xml Tags for caching

        [XmlElement("")]
        public String RECENT1 { get; set; }

        [XmlElement("")]
        public String RECENT2 { get; set; }
        
        [XmlElement("")]
        public String RECENT3 { get; set; }

        [XmlElement("")]
        public String RECENT4 { get; set; }

        [XmlElement("")]
        public String RECENT5 { get; set; }

        [XmlElement("")]
        public String RECENT6 { get; set; }

        [XmlElement("")]
        public String RECENT7 { get; set; }

        [XmlElement("")]
        public String RECENT8 { get; set; }

        [XmlElement("")]
        public String FILEFORMAT { get; set; }

        [XmlElement("")]
        public String DATAFOLDER { get; set; }

        /// <summary>
        /// XmlSerializer stores the enum by member name, so renaming ActualLanguage members breaks
        /// existing files.
        /// </summary>
        [XmlElement("")]
        public GUiDictionary.ActualLanguage LANGUAGE { get; set; }

        [XmlElement("")]
        public bool FULLVIZ { get; set; }
        
        [XmlElement("")]
        public ZeroPosition ZEROPOSITION { get; set; }
        #endregion

        [XmlElement("")]
        public int DEFECTSIZETH { get; set; }
        
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor. Every property starts at its
        /// type default until set.
        /// </summary>
        public RegistryValues()
        {

        }

    }
    #endregion
}
