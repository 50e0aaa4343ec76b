// Stands in for the licence library (XMLLicensing), which can't be had here. The stand-in always
// refuses: no licence passes its check.
namespace XMLLicensing
{
    /// <summary>
    /// Result of a licence login; only Ok lets the program go on.
    /// </summary>
    public enum IntroViewLicenseStatus
    {
        NotFound,
        Corrupted,
        Invalid,
        Ok
    }
}
