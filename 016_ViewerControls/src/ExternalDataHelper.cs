using System;
using System.IO;

namespace ViewerControls
{
    /// <summary>
    /// All paths sit under the current user's roaming application data folder and are rebuilt on
    /// every access.
    /// </summary>
    public static class ExternalDataHelper
    {
        #region RegValue File Location
        
        /// <summary>
        /// Gets path to system (Normally C:\Documents and Settings\&lt;User&gt;\Application Data).
        /// </summary>
        private static String SystemPathHide { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }

        /// <summary>
        /// Gets Sub path to RALNONO Solutions Application/ IntroView
        /// </summary>
        private static String ApplicationSubPath { get { return Path.Combine("RALNONO-Solutions", "IntroView"); } }

        /// <summary>
        /// Gets Path to RegValue directory.
        /// </summary>
        private static String RegValuesPath { get { return Path.Combine(Path.Combine(SystemPathHide, ApplicationSubPath), "Options"); } }

        /// <summary>
        /// Gets the ColorTable folder.
        /// </summary>
        public static String ColorTablePath { get { return Path.Combine(Path.Combine(SystemPathHide, ApplicationSubPath), "ColorTables"); } }

        /// <summary>
        /// Gets the registry file path for the Concrete mode.
        /// </summary>
        public static String RegistryFileConcrete { get { return Path.Combine(RegValuesPath, "concrete.xml"); } }

        /// <summary>
        /// Gets the registry file path for the Metal mode.
        /// </summary>
        public static String RegistryFileMetal { get { return Path.Combine(RegValuesPath, "metal.xml"); } }
        #endregion
        /// <summary>
        /// Checks if the RegValues directory is present within the systems Application Data Folder and creates it if not.
        /// </summary>
        public static void CheckRegValuesPath()
        {
            // CreateDirectory also creates missing parent folders. This must run before settings
            // are stored, because StoreRegValues ignores a failed write.
            if (!Directory.Exists(RegValuesPath))
                Directory.CreateDirectory(RegValuesPath);
        }

        /// <summary>
        /// WriteCLT does not create folders, so this must run before a colour table is saved here.
        /// </summary>
        public static void CheckColorTablePath()
        {
            if (!Directory.Exists(ColorTablePath))
                Directory.CreateDirectory(ColorTablePath);
        }
    }
}
