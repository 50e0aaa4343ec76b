/*
 * Checks RegisterEngine's per-user start counting under the current user's SOFTWARE registry key.
 * AccessToRegistry classifies a start from the values stored under the product's key, and
 * UpdateRegistry writes the new count and date back, encrypted. StoreLastStart writes those values
 * directly so each result can be reached. Both tests clear the Concrete and Metal keys before and
 * after, so neither sees the other's values.
 */
using System;
using Microsoft.Win32;
using RegisterHandler;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start counter 009 keeps per user in HKCU\SOFTWARE (file-backed under Mono); each test
    /// removes the product keys before and after.
    /// </summary>
    public class RegisterHandlerTests
    {
        private static void Clear()
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("SOFTWARE", true))
            {
                // The false argument makes a missing key no error, so Clear also works on a
                // registry without the product keys.
                software.DeleteSubKeyTree(IWtranslator.IWname(SoftwareTypeEnum.Concrete), false);
                software.DeleteSubKeyTree(IWtranslator.IWname(SoftwareTypeEnum.Metal), false);
            }
        }

        /// <summary>
        /// OpenSubKey returns null for a missing key, so this is only used after a RegisterEngine
        /// has run for that product.
        /// </summary>
        private static RegistryKey ProductKey(SoftwareTypeEnum type) =>
            Registry.CurrentUser.OpenSubKey(@"SOFTWARE\" + IWtranslator.IWname(type), true);

        private static string Stored(SoftwareTypeEnum type, string name)
        {
            // Returns the stored string as it is, still encrypted.
            using (RegistryKey key = ProductKey(type))
                return (string)key.GetValue(name);
        }

        /// <summary>
        /// Writes a later start's values (encrypted) as if the last start was that many days from
        /// today, with that count.
        /// </summary>
        private static void StoreLastStart(int days, int count)
        {
            using (RegistryKey key = ProductKey(SoftwareTypeEnum.Metal))
            {
                key.SetValue(IWtranslator.IW_FS, Encryption.EncryptString("0"));
                // ToShortDateString uses the current culture, the same form the other test
                // compares the decrypted date against.
                key.SetValue(IWtranslator.IW_LS, Encryption.EncryptString(DateTime.Now.Date.AddDays(days).ToShortDateString()));
                key.SetValue(IWtranslator.IW_SN, Encryption.EncryptString(count.ToString()));
            }
        }

        [Fact]
        public void StartsOfADayAreCountedEncrypted()
        {
            Clear();
            try
            {
                var first = new RegisterEngine();
                // With no product key the first engine reports FirstTime; after its update a
                // second start the same day reports CurrentDay and the stored count becomes 2.
                Assert.Equal(RegistryResultEnum.FirstTime, first.AccessToRegistry(SoftwareTypeEnum.Concrete));
                first.UpdateRegistry();
                var second = new RegisterEngine();
                Assert.Equal(RegistryResultEnum.CurrentDay, second.AccessToRegistry(SoftwareTypeEnum.Concrete));
                second.UpdateRegistry();

                string count = Stored(SoftwareTypeEnum.Concrete, IWtranslator.IW_SN);
                // The stored count is not the plain "2" but decrypts to it, so the value is kept
                // encrypted.
                Assert.NotEqual("2", count);
                Assert.Equal("2", Encryption.DecryptString(count));
                Assert.Equal(DateTime.Now.Date.ToShortDateString(), Encryption.DecryptString(Stored(SoftwareTypeEnum.Concrete, IWtranslator.IW_LS)));
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void TheLastStartsDateAndCountDecideTheResult()
        {
            Clear();
            try
            {
                Assert.Equal(RegistryResultEnum.FirstTime, new RegisterEngine().AccessToRegistry(SoftwareTypeEnum.Metal));

                // At MAX_SN - 1 starts today, one more is allowed (CurrentDay); at MAX_SN the
                // day's limit is reached (TooManyPerDay).
                StoreLastStart(0, IWtranslator.MAX_SN - 1);
                Assert.Equal(RegistryResultEnum.CurrentDay, new RegisterEngine().AccessToRegistry(SoftwareTypeEnum.Metal));
                StoreLastStart(0, IWtranslator.MAX_SN);
                Assert.Equal(RegistryResultEnum.TooManyPerDay, new RegisterEngine().AccessToRegistry(SoftwareTypeEnum.Metal));
                // A last start dated tomorrow lies ahead of the clock, which gives TimeGoesBack.
                StoreLastStart(1, 1);
                Assert.Equal(RegistryResultEnum.TimeGoesBack, new RegisterEngine().AccessToRegistry(SoftwareTypeEnum.Metal));

                // A new day starts the count again.
                StoreLastStart(-1, IWtranslator.MAX_SN);
                // Yesterday's date with the count at the limit still gives NextDay, and the update
                // resets the count to 1.
                var nextDay = new RegisterEngine();
                Assert.Equal(RegistryResultEnum.NextDay, nextDay.AccessToRegistry(SoftwareTypeEnum.Metal));
                nextDay.UpdateRegistry();
                Assert.Equal("1", Encryption.DecryptString(Stored(SoftwareTypeEnum.Metal, IWtranslator.IW_SN)));

                // A plain "1" that DecryptString cannot read makes AccessToRegistry report
                // CouldNotDecrypt.
                using (RegistryKey key = ProductKey(SoftwareTypeEnum.Metal))
                    key.SetValue(IWtranslator.IW_SN, "1");
                Assert.Equal(RegistryResultEnum.CouldNotDecrypt, new RegisterEngine().AccessToRegistry(SoftwareTypeEnum.Metal));
            }
            finally
            {
                Clear();
            }
        }
    }
}
