/*
 * Holds a 16-bit sample array and reports how many bits its values need, computing this lazily on
 * first read and then caching it.
 */
using System;

namespace RenderingDataBaseLibrary
{
    public class DataContainer
    {
        public ushort[] Data { get; set; }

        /// <summary>
        /// -1 means not yet computed. Assigning DataBitCount overrides the value, and the cached
        /// value is not refreshed when Data changes.
        /// </summary>
        protected int _bitCount = -1;

        public int DataBitCount
        {
            set { _bitCount = value; }
            get
            {
                if (_bitCount == -1) ComputeDataBitCount();
                return _bitCount;
            }
        }

        /// <summary>
        /// Returns the maximum plus one, capped at 0xFFFF; an empty array gives 1.
        /// </summary>
        protected ushort MaxValue()
        {
            ushort maxVal = 0;
            for (int i = 0; i < Data.Length; i++)
            {
                if (maxVal < Data[i]) maxVal = Data[i];
            }
            if (maxVal >= 0xFFFF) return 0xFFFF;
            return (ushort)(maxVal + 1);
        }

        protected void ComputeDataBitCount()
        {
            ushort maxVal = MaxValue();
            int i;
            // Finds the smallest i from 4 up with maxVal at most 2^i. Example: a maximum of 1000
            // gives 1001, which fits in 2^10, so the result is 10; all zeros give 4. Because
            // maxVal is at most 65535, the loop always stops by 16.
            for (i = 4; i <= 16; i++)
            {
                if (maxVal <= Math.Pow(2, i)) break;
            }
            _bitCount = i;
        }
    }
}
