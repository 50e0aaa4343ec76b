// Stands in for the licence library (XMLLicensing), which can't be had here. The stand-in always
// refuses: no licence passes its check.
namespace XMLLicensing
{
    /// <summary>
    /// The two program types: concrete data sets and metal data sets.
    /// </summary>
    public enum SoftwareTypeEnum
    {
        Concrete,
        Metal
    }
}
