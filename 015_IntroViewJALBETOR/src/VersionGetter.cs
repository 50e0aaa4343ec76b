using System.Reflection;

namespace IntroView_JALBETOR
{
    /// <summary>
    /// The program's version as the title bar shows it.
    /// </summary>
    public static class VersionGetter
    {
        /// <summary>
        /// Major and minor number of the program's assembly, e.g. "1.0".
        /// </summary>
        public static string VersionMain()
        {
            System.Version version = Assembly.GetExecutingAssembly().GetName().Version;
            return version.Major + "." + version.Minor;
        }
    }
}
