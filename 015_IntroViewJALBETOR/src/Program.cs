using System;
using System.Windows.Forms;
using XMLLicensing;

namespace IntroView_JALBETOR
{
    static class Program
    {
        /// <summary>
        /// Starts the program as the concrete type, or as the metal type when the first argument
        /// is "metal".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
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
