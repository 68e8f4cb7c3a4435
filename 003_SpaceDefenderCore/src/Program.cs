/*
 * Starts the game: SGL is set up with the default initializer around a new MainGame, then run with
 * a DirectX renderer and wave sound through the media initializer.
 */
namespace SpaceDefender.Core {
    using System;
    using Sharpex2D;
    using Sharpex2D.Framework.Media;
    using Sharpex2D.Framework.Media.Sound.Wave;
    using Sharpex2D.Framework.Rendering.DirectX;

    internal static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main() {
            SGL.Initialize(SGLInitializer.Default(new MainGame()));
            SGL.Run(new DirectXRenderer(), new MediaInitializer(new WaveSoundInitializer()));
        }
    }
}
