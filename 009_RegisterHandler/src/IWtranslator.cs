/*
 * Supplies the fixed registry names RegisterEngine uses: IWname maps a SoftwareTypeEnum to the
 * product subkey name, IW_FS, IW_LS and IW_SN name the three values stored under that subkey, and
 * MAX_SN caps the daily start count.
 */
using System;
using XMLLicensing;

namespace RegisterHandler
{
    public static class IWtranslator
    {
        private static string IWCname
        {
            get
            {
                return "Drive In";
            }
        }

        private static string IWMname
        {
            get
            {
                return "Drive Out";
            }
        }
        /// <summary>
        /// Only Concrete and Metal are mapped, and any other value throws, which RegisterEngine's
        /// LogExecution turns into a failure result.
        /// </summary>
        public static string IWname(SoftwareTypeEnum type)
        {
            switch (type)
            {
                case SoftwareTypeEnum.Concrete:
                    return IWCname;
                case SoftwareTypeEnum.Metal:
                    return IWMname;
                default:
                    throw new Exception("Registry Software Enum Extend");
            }
        }

        public static string IW_FS
        {
            get
            {
                return "Status";
            }
        }

        public static string IW_LS
        {
            get
            {
                return "Active";
            }
        }

        public static string IW_SN
        {
            get
            {
                return "Version";
            }
        }
        public const int MAX_SN = 100;
    }
}
