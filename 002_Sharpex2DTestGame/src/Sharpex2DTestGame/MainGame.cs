using Sharpex2D;
using System.Collections.Generic;
using System.Windows.Forms;
using Sharpex2D.GameService;
using Sharpex2D.Rendering;
using Sharpex2D.Rendering.GDI;
using Sharpex2D.Rendering.OpenGL;

namespace Sharpex2DTestGame
{
    public class MainGame : Game
    {
        /// <summary>
        /// Initializes a new instance of the MainGame class.
        /// </summary>
        public MainGame()
        {
        }

        /// <summary>
        /// Invoked when the Engine is initialized.
        /// </summary>
        /// <param name="launchParameters">The launch parameters.</param>
        /// <returns>The engine configuration.</returns>
        public override EngineConfiguration OnInitialize(LaunchParameters launchParameters)
        {
            // Put backends in the order they should be tried, since only the first supported one
            // is used.
            List<GraphicsManager> graphics = new List<GraphicsManager>
            {
                new GDIGraphicsManager(),
                new OpenGLGraphicsManager(),
                new Sharpex2D.Rendering.DirectX9.DirectXGraphicsManager(),
                new Sharpex2D.Rendering.DirectX10.DirectXGraphicsManager(),
                new Sharpex2D.Rendering.DirectX11.DirectXGraphicsManager()
            };

            // The list order is the preference order: Find returns the first manager whose
            // IsSupported is true, so GDI wins whenever it is supported. If none is supported,
            // Find returns null and the next line throws.
            GraphicsManager graphic = graphics.Find(x => x.IsSupported);
            MessageBox.Show(graphic.ToString());
            EngineConfiguration configuration = new EngineConfiguration(graphic);
            return configuration;
        }

        /// <summary>
        /// Invoked when the content is being loaded.
        /// </summary>
        public override void OnLoadContent()
        {
        }
    }
}
