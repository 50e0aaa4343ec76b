using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using GUiDictionary;

namespace ViewerControls
{
    /// <summary>
    /// Holds one RegistryValues object, and every property reads or writes it directly. It is null
    /// until a Load method has run, so touching a property earlier throws NullReferenceException.
    /// </summary>
    public class SettingsHandler
    {
        private RegistryValues regValues;

          #region Attributes
         
        /// <summary>
        /// Gets or sets RECENT1.
        /// </summary>
        public String RECENT1
        {
            get { return regValues.RECENT1; }
            set { regValues.RECENT1 = value; }
        }
        
        /// <summary>
        /// Gets or sets RECENT2.
        /// </summary>
        public String RECENT2
        {
            get { return regValues.RECENT2; }
            set { regValues.RECENT2 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT3.
        /// </summary>
        public String RECENT3
        {
            get { return regValues.RECENT3; }
            set { regValues.RECENT3 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT4.
        /// </summary>
        public String RECENT4
        {
            get { return regValues.RECENT4; }
            set { regValues.RECENT4 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT5.
        /// </summary>
        public String RECENT5
        {
            get { return regValues.RECENT5; }
            set { regValues.RECENT5 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT6.
        /// </summary>
        public String RECENT6
        {
            get { return regValues.RECENT6; }
            set { regValues.RECENT6 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT7.
        /// </summary>
        public String RECENT7
        {
            get { return regValues.RECENT7; }
            set { regValues.RECENT7 = value; }
        }

        /// <summary>
        /// Gets or sets RECENT8.
        /// </summary>
        public String RECENT8
        {
            get { return regValues.RECENT8; }
            set { regValues.RECENT8 = value; }
        }

        /// <summary>
        /// Gets or sets FILEFORMAT.
        /// </summary>
        public String FILEFORMAT
        {
            get { return regValues.FILEFORMAT; }
            set { regValues.FILEFORMAT = value; }
        }

        /// <summary>
        /// Get or sets DATAFOLDER.
        /// </summary>
        public String DATAFOLDER
        {
            get { return regValues.DATAFOLDER; }
            set { regValues.DATAFOLDER = value; }
        }

        /// <summary>
        /// Gets or sets LANGUAGE.
        /// </summary>
        public ActualLanguage LANGUAGE
        {
            get { return regValues.LANGUAGE; }
            set { regValues.LANGUAGE = value; }
        }

        /// <summary>
        /// Gets or sets FULLVIZ.
        /// </summary>
        public bool FULLVIZ 
        {
            get { return regValues.FULLVIZ; }
            set { regValues.FULLVIZ = value; }
        }

        /// <summary>
        /// Gets or sets ZEROPOSITION.
        /// </summary>
        public ZeroPosition ZEROPOSITION
        {
            get { return regValues.ZEROPOSITION; }
            set { regValues.ZEROPOSITION = value; }
        }

        /// <summary>
        /// Gets or sets DEFECTSIZETH.
        /// </summary>
        public int DEFECTSIZETH
        {
            get 
            {
                return regValues.DEFECTSIZETH;
            }
            set 
            {
                
                // There is no range check; any int is kept and saved.
                regValues.DEFECTSIZETH = value; }
        }
        #endregion
        /// <summary>
        /// Performs initialization of the RegValues file with
        /// empty values.
        /// </summary>
        private void CreateRegValues()
        {
            // Defaults used when the file is missing or unreadable. They are held in memory only;
            // nothing is written until a Store method runs.
            regValues = new RegistryValues();
            regValues.RECENT1 = "";
            regValues.RECENT2 = "";
            regValues.RECENT3 = "";
            regValues.RECENT4 = "";
            regValues.RECENT5 = "";
            regValues.RECENT6 = "";
            regValues.RECENT7 = "";
            regValues.RECENT8 = "";
            regValues.FILEFORMAT = "";
            regValues.DATAFOLDER = "C:\\";
            regValues.LANGUAGE = ActualLanguage.Default;
            regValues.FULLVIZ = false;
            regValues.ZEROPOSITION = ZeroPosition.Object;
            // This goes through the property, so it relies on regValues having been replaced above
            // first.
            DEFECTSIZETH = 0;
        }

        /// <summary>
        /// Performs a deserializing of a saved RegValues.xml file. 
        /// </summary>
        /// <param name="filePath"> The path of the file where to the serialized settings are stored. </param>
        private void LoadRegValues(String filePath)
        {
            // A missing file yields defaults, not an error.
            if (!File.Exists(filePath))
            {
                CreateRegValues();
                return;
            }

            XmlSerializer xmlser = new XmlSerializer(typeof(RegistryValues));
            // Load xml into memory
            try
            {
                // Any read or parse failure lands in the catch and resets everything to defaults.
                // The file on disk stays as it is until the next store.
                using (TextReader reader = new StreamReader(filePath))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // Replaces the whole object, so values set before loading are discarded.
                    regValues = xmlser.Deserialize(xmlReader) as RegistryValues;
                }
            }
            catch (Exception)
            {
                // Create new and overwrite
                CreateRegValues();
            }
        }

        /// <summary>
        /// Performs a serializing of the RegValues settings object within a given RegValues.xml file.
        /// </summary>
        /// <param name="filePath"> The path given where to store the serialized settings. </param>
        private void StoreRegValues(String filePath)
        {
            // delete if there already exists such a file
            if (File.Exists(filePath))
                File.Delete(filePath);

            XmlSerializer xmlser = new XmlSerializer(typeof(RegistryValues));
            // Write errors are ignored, so the caller is not told when settings were not saved.
            // The Options folder must already exist.
            try
            {
                using (TextWriter writer = new StreamWriter(filePath))
                {
                    xmlser.Serialize(writer, regValues);
                }
            }
            catch { }
        }

        /// <summary>
        /// Performs a deserializing of a RegValues.xml for the Concrete mode.
        /// All registry values will be initialized from this file.
        /// </summary>
        public void LoadRegValuesConcrete()
        {
            // Concrete and metal modes use separate files. Loading one mode replaces all in-memory
            // values, so store the current mode before switching.
            LoadRegValues(ExternalDataHelper.RegistryFileConcrete);
        }

        /// <summary>
        /// Performs a serializing of the RegValues settings object within the RegValues.xml Concrete mode file.
        /// </summary>
        public void StoreRegValuesConcrete()
        {
            StoreRegValues(ExternalDataHelper.RegistryFileConcrete);
        }

        /// <summary>
        /// Performs a deserializing of a RegValues.xml for the Metal mode.
        /// All registry values will be initialized from this file.
        /// </summary>
        public void LoadRegValuesMetal()
        {
            LoadRegValues(ExternalDataHelper.RegistryFileMetal);
        }

        /// <summary>
        /// Performs a serializing of the RegValues settings object within the RegValues.xml Metal mode file.
        /// </summary>
        public void StoreRegValuesMetal()
        {
            StoreRegValues(ExternalDataHelper.RegistryFileMetal);
        }
    }
}
