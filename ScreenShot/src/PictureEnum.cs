namespace ScreenShot
{
    /// <summary>
    /// The view a screenshot was taken of.
    /// </summary>
    public enum PictureEnum
    {
        Volume,
        BScan,
        CScan,
        DScan,
        BCDScan
    }
}
