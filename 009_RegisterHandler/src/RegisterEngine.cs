/*
 * Tracks how often a product is started each day by keeping three values under a per-product
 * subkey of HKEY_CURRENT_USER\SOFTWARE, each passed through Encryption before it is stored. A
 * caller runs AccessToRegistry first, which opens the registry, chooses between creating and
 * reading the subkey, and leaves RegKey on the product subkey. UpdateRegistry then writes the
 * first-start flag, today's date and the count back through that key. Each registry step runs
 * inside LogExecution, so an exception becomes trace output and a RegistryResultEnum value instead
 * of propagating.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using XMLLicensing;

namespace RegisterHandler
{
    /// <summary>
    /// The first four values report a failed step, and the rest classify the stored start data
    /// relative to today.
    /// </summary>
    public enum RegistryResultEnum
    {
        CouldNotAccessRegister,
        CouldNotCreateRegister,
        CouldNotReadRegister,
        CouldNotDecrypt,
        FirstTime,
        NextDay,
        TimeGoesBack,
        CurrentDay,
        TooManyPerDay
    }

    public class RegisterEngine
    {
        /// <summary>
        /// Starts as the SOFTWARE key and is replaced by the product subkey once CreateRegistry or
        /// ReadRegistry runs; UpdateRegistry writes through it.
        /// </summary>
        private RegistryKey RegKey;
        /// <summary>
        /// The count UpdateRegistry writes by default; it stays 1 unless ReadRegistry reaches the
        /// same-day branch.
        /// </summary>
        private int _count = 1;

        public RegistryResultEnum AccessToRegistry(SoftwareTypeEnum type)
        {
            // loads registry and sets registry key
            if (
            !LogExecution(() =>
                {
                    RegKey = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                },"1"))
            {
                return RegistryResultEnum.CouldNotAccessRegister;
            }

            // is not first time application opens => read registry
            bool isFirst = true;
            if (
            !LogExecution(()=>
            {
                // The return inside the lambda only ends this loop. A type that IWname rejects
                // throws here, which yields CouldNotAccessRegister.
                foreach (string subkeyName in RegKey.GetSubKeyNames())
                {
                    if (string.Equals(subkeyName, RegisterHandler.IWtranslator.IWname(type), StringComparison.OrdinalIgnoreCase))
                    {
                        isFirst = false;
                        return;
                    }
                }
            }, "2"))
            {
                return RegistryResultEnum.CouldNotAccessRegister;
            }

            RegistryResultEnum result = RegistryResultEnum.CouldNotAccessRegister;
            if (isFirst)
            {
                if (
                !LogExecution(()=>
                    {
                        result = CreateRegistry(type);
                    }, "3.1"))
                {
                    return RegistryResultEnum.CouldNotCreateRegister;
                }
            }
            else
            {
                if (
                !LogExecution(()=>
                    {
                        result = ReadRegistry(type);
                    },"3.2"))
                {
                    return RegistryResultEnum.CouldNotReadRegister;
                }
            }

            return result;
        }

        private RegistryResultEnum CreateRegistry(SoftwareTypeEnum type)
        {
            RegKey.CreateSubKey(IWtranslator.IWname(type), RegistryKeyPermissionCheck.ReadWriteSubTree);
            // The key returned by CreateSubKey is discarded and the subkey is reopened writable,
            // so RegKey now points at the product key for the writes below and for UpdateRegistry.
            RegKey = RegKey.OpenSubKey(IWtranslator.IWname(type), true);

            RegKey.CreateSubKey(IWtranslator.IW_FS);
            RegKey.CreateSubKey(IWtranslator.IW_LS);
            RegKey.CreateSubKey(IWtranslator.IW_SN);

            // An encrypted "1" marks the first start, while the date and count stay empty until
            // UpdateRegistry fills them.
            RegKey.SetValue(IWtranslator.IW_FS, Encryption.EncryptString("1"));
            RegKey.SetValue(IWtranslator.IW_LS, "");
            RegKey.SetValue(IWtranslator.IW_SN, "");

            return RegistryResultEnum.FirstTime;
        }

        private RegistryResultEnum ReadRegistry(SoftwareTypeEnum type)
        {
            RegKey = RegKey.OpenSubKey(IWtranslator.IWname(type), true);

            string firststartCrypt = (string)RegKey.GetValue(IWtranslator.IW_FS);
            string laststartCrypt = (string)RegKey.GetValue(IWtranslator.IW_LS);
            string startnumberCrypt = (string)RegKey.GetValue(IWtranslator.IW_SN);

            int firststart=1;
            if (
            !LogExecution(()=>
                {
                    string value = Encryption.DecryptString(firststartCrypt);
                    firststart = Int32.Parse(value);
                },"3.2.1"))
            {
                return RegistryResultEnum.CouldNotDecrypt;
            }

            // While the flag is still 1, the date and count are not read, since CreateRegistry
            // left them empty; the flag changes only when UpdateRegistry writes "0".
            if (firststart == 1)
            {
                return RegistryResultEnum.FirstTime;
            }

            DateTime laststart=DateTime.Now;
            if (
            !LogExecution(()=>
                {
                    string value = Encryption.DecryptString(laststartCrypt);
                    // Parses with the current culture, matching the ToShortDateString format
                    // written by UpdateRegistry; a decryption or parse exception yields
                    // CouldNotDecrypt.
                    laststart = DateTime.Parse(value);
                },"3.2.2"))
            {
                return RegistryResultEnum.CouldNotDecrypt;
            }

            // Only the date parts are compared, so a start yesterday at 23:59 counts as NextDay,
            // and a stored date later than today gives TimeGoesBack.
            if (laststart.Date < DateTime.Now.Date)
            {
                return RegistryResultEnum.NextDay;
            }

            if (laststart.Date > DateTime.Now.Date)
            {
                return RegistryResultEnum.TimeGoesBack;
            }

            int startnumber=IWtranslator.MAX_SN;
            if (
            !LogExecution(()=>
                {
                    string value = Encryption.DecryptString(startnumberCrypt);
                    startnumber = Int32.Parse(value);
                },"3.2.3"))
            {
                return RegistryResultEnum.CouldNotDecrypt;
            }
            // For a stored 99, _count becomes 100 and 99 < MAX_SN gives CurrentDay, while a stored
            // 100 gives TooManyPerDay.
            _count = startnumber + 1;

            if (startnumber < IWtranslator.MAX_SN)
            {
                return RegistryResultEnum.CurrentDay;
            }

            return RegistryResultEnum.TooManyPerDay;
        }

        /// <summary>
        /// Meant to run after AccessToRegistry. A count of 0 falls back to _count, so the stored
        /// number becomes 1 after a FirstTime or NextDay result.
        /// </summary>
        public void UpdateRegistry(int count=0)
        {
            if (RegKey == null)
            {
                return;
            }

            if (count == 0)
            {
                count = _count;
            }

            DateTime timeOfDay = DateTime.Now;
            string todaysDate = timeOfDay.Date.ToShortDateString();

            // Writing "0" clears the first-start flag, so later ReadRegistry calls go on to
            // compare the date and count.
            RegKey.SetValue(IWtranslator.IW_FS, Encryption.EncryptString("0"));
            RegKey.SetValue(IWtranslator.IW_LS, Encryption.EncryptString(todaysDate));
            RegKey.SetValue(IWtranslator.IW_SN, Encryption.EncryptString(count.ToString()));
        }

        /// <summary>
        /// Traces a numbered check point before and after running the action and reports success as
        /// a bool, catching any exception after tracing it with TraceError.
        /// </summary>
        private bool LogExecution(Action trycode, string checkPoint)
        {
            checkPoint = "Check Point " + checkPoint;
            Trace.WriteLine(checkPoint + " ...");
            checkPoint += ": ";
            try
            {
                trycode();
                Trace.WriteLine(checkPoint + "done");
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(checkPoint + "failed");
                Trace.TraceError(e.ToString());
                return false;
            }
        }
    }
}
