using System;

namespace IntroView_JALBETOR
{
    /// <summary>
    /// Settings fixed with a release of the program.
    /// </summary>
    public static class SetupSettings
    {
        /// <summary>
        /// The Russian release starts in Russian, offers no other language and takes the licence as
        /// endless.
        /// </summary>
        public static bool IsRussianRelease
        {
            get { return false; }
        }

        /// <summary>
        /// The day of this release: a licence whose support ends before it does not run the program.
        /// </summary>
        public static DateTime ReleaseDate
        {
            get { return new DateTime(2018, 1, 1); }
        }

        /// <summary>
        /// Fewer days of support left than this bring up the support warning at the start.
        /// </summary>
        public static int EnoughDaysForSupport
        {
            get { return 30; }
        }
    }
}
