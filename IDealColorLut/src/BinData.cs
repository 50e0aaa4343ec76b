using System;

namespace IDealColorLut
{
    /// <summary>
    /// One entry of a colour table: a colour and where it stands on the range.
    /// </summary>
    public class BinData
    {
        /// <summary>
        /// The colour as ARGB (Color.ToArgb).
        /// </summary>
        public int ColorVal;

        /// <summary>
        /// The entry's position on the range, in percent (0..100).
        /// </summary>
        public int BinRange;
    }
}
