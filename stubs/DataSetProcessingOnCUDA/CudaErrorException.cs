// Stands in for the CUDA device library's CudaErrorException (a device library that can't be had
// here): the error the reconstruction reports, with its number.
using System;

namespace DataSetProcessingOnCUDA
{
    /// <summary>
    /// An error of the device reconstruction, with its number.
    /// </summary>
    public class CudaErrorException : Exception
    {
        /// <summary>
        /// The error's number, shown to the user.
        /// </summary>
        public int ErrorNumber { get; private set; }

        /// <summary>
        /// Builds the error with its number.
        /// </summary>
        public CudaErrorException(int errorNumber)
            : base("Reconstruction error " + errorNumber)
        {
            ErrorNumber = errorNumber;
        }
    }
}
