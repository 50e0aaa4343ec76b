using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using XMLLicensing;

namespace IntroView_JALBETOR
{
    static class Program
    {
        [DllImport("libX11.so.6")]
        private static extern int XInitThreads();

        /// <summary>
        /// Starts the program as the concrete type, or as the metal type when the first argument
        /// is "metal".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Forms open on several threads and the engine renders with GL on its own, so on X11
            // Xlib is made thread-safe before its first call.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                XInitThreads();
            }
            SoftwareTypeEnum type = SoftwareTypeEnum.Concrete;
            if (args.Length > 0 && args[0].Equals("metal", StringComparison.OrdinalIgnoreCase))
            {
                type = SoftwareTypeEnum.Metal;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new ViewerController(type);
        }
    }
}
