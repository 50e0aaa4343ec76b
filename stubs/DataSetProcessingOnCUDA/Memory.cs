// Stands in for the CUDA device library's Memory (a device library that can't be had here): the
// reconstruction runs in compute shaders on the GL device, which here shares the machine's memory.
using System;
using System.IO;
using System.Linq;

namespace DataSetProcessingOnCUDA
{
    /// <summary>
    /// The memory of the device the reconstruction runs on.
    /// </summary>
    public static class Memory
    {
        /// <summary>
        /// The device's memory, bytes: the machine's total memory where /proc/meminfo tells it,
        /// otherwise no limit.
        /// </summary>
        public static ulong GetMemorySize()
        {
            if (!File.Exists("/proc/meminfo")) return ulong.MaxValue;
            // The line reads "MemTotal:  16318480 kB".
            string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
            return ulong.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
        }
    }
}
