using System;
using Sharpex2D;

namespace Sharpex2dTestGame1 {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Hands control to the engine; Main does nothing else.
            SGL.Initialize();
        }
    }
}
