// Stand-in for the Sharpex2D engine's older API (Sharpex2D.GameService, Sharpex2D.Rendering), which
// the test game calls. There is no DirectX or OpenGL here: only the GDI manager is supported.
using Sharpex2D.Rendering;

namespace Sharpex2D.GameService
{
    public abstract class Game
    {
        public abstract EngineConfiguration OnInitialize(LaunchParameters launchParameters);

        public abstract void OnLoadContent();
    }

    public class LaunchParameters
    {
    }

    public class EngineConfiguration
    {
        public EngineConfiguration(GraphicsManager graphics)
        {
            Graphics = graphics;
        }

        public GraphicsManager Graphics { get; private set; }
    }
}

namespace Sharpex2D.Rendering
{
    /// <summary>
    /// Only GDI is supported here; no manager of another backend is.
    /// </summary>
    public abstract class GraphicsManager
    {
        public virtual bool IsSupported { get { return false; } }
    }
}

namespace Sharpex2D.Rendering.GDI
{
    /// <summary>
    /// System.Drawing draws here, so GDI is supported.
    /// </summary>
    public class GDIGraphicsManager : GraphicsManager
    {
        public override bool IsSupported { get { return true; } }
    }
}

namespace Sharpex2D.Rendering.OpenGL
{
    public class OpenGLGraphicsManager : GraphicsManager
    {
    }
}

namespace Sharpex2D.Rendering.DirectX9
{
    public class DirectXGraphicsManager : GraphicsManager
    {
    }
}

namespace Sharpex2D.Rendering.DirectX10
{
    public class DirectXGraphicsManager : GraphicsManager
    {
    }
}

namespace Sharpex2D.Rendering.DirectX11
{
    public class DirectXGraphicsManager : GraphicsManager
    {
    }
}
