using System;
using System.Globalization;

namespace IntroView_JALBETOR
{
    /// <summary>
    /// Reads the dates of the licence file.
    /// </summary>
    public static class DateConverter
    {
        /// <summary>
        /// Reads a date written culture-independently, such as "2020-01-31".
        /// </summary>
        public static DateTime StringToDate(string date)
        {
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        }
    }
}
