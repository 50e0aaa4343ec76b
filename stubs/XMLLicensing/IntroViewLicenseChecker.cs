// Stands in for the licence library (XMLLicensing), which can't be had here. The stand-in always
// refuses: Login never returns Ok, whatever file, setting or date there is.
using System;
using System.IO;

namespace XMLLicensing
{
    /// <summary>
    /// Licence check. This stand-in refuses every licence.
    /// </summary>
    public static class IntroViewLicenseChecker
    {
        /// <summary>
        /// The licence file looked for, in the program's folder.
        /// </summary>
        public const string LicenseFileName = "License.xml";

        /// <summary>
        /// Returns NotFound when there is no licence file, Invalid otherwise; never Ok. The
        /// licence number and the start and finish dates stay empty.
        /// </summary>
        public static IntroViewLicenseStatus Login(SoftwareTypeEnum type, out string licenseNumber, out string start, out string finish)
        {
            licenseNumber = "";
            start = "";
            finish = "";

            if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LicenseFileName)))
            {
                return IntroViewLicenseStatus.NotFound;
            }

            return IntroViewLicenseStatus.Invalid;
        }
    }
}
