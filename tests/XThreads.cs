using System;
using System.Runtime.InteropServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks the method the runtime calls when the test assembly is loaded.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    /// <summary>
    /// The program opens forms on several threads and renders with GL on its engine thread, so
    /// Xlib must be made thread-safe before its first call, as Program.Main does for the program.
    /// </summary>
    internal static class XThreads
    {
        [DllImport("libX11.so.6")]
        private static extern int XInitThreads();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                XInitThreads();
            }
        }
    }
}
