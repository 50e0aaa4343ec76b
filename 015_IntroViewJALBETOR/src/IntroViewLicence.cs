/*
 * Enumerations of scan view kinds and of the application's run modes.
 */
namespace IntroView_JALBETOR
{
    public enum ActualScanEnum
    {
        Volume,
        BScan,
        CScan,
        DScan,
        BCDScan
    }

    public enum AppRunModeEnum
    {
        NotRun,
        DemoRun,
        FullRun
    }
}
