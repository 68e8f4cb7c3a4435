using System;
using System.Linq;
using System.Windows.Forms;

namespace FlyingBird
{
    public static class Program
    {
        /// <summary>
        /// True when started with -gdi: the GDI renderer and fonts are used in place of DirectX.
        /// </summary>
        public static bool GDI;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            GDI = args.Contains("-gdi");
            Application.Run(new Form1());
        }
    }
}
