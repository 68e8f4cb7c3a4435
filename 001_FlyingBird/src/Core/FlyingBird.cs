using FlyingBird.Core.Scenes;
using Sharpex2D;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Game;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Rendering;

namespace FlyingBird.Core
{
    /// <summary>
    /// The game Form1 starts: puts the textures into the ContentStorage, registers the scenes and
    /// shows the title menu.
    /// </summary>
    public class FlyingBird : Game
    {
        public override void OnTick(float elapsed)
        {
            SceneManager.Tick(elapsed);
        }

        public override void OnRendering(IRenderer renderer, float elapsed)
        {
            renderer.Begin();
            SceneManager.Render(renderer, elapsed);
            renderer.Close();
        }

        /// <summary>
        /// The scenes read the textures by these names, so they are added before the scenes.
        /// </summary>
        public override void OnLoadContent()
        {
            foreach (var name in new[] {"background", "arrow", "bird", "birdup", "birddown", "pipe", "pipetop", "pipebot"})
            {
                ContentStorage.Add(name, Content.Load<ITexture>(name + ".png"));
            }

            SceneManager.AddScene(new TitleMenu {Input = SGL.Components.Get<InputManager>()});
            SceneManager.AddScene(new OptionScene());
            SceneManager.AddScene(new CreditScene());
            SceneManager.AddScene(new MainScene());
            SceneManager.SetScene(SceneManager.Get<TitleMenu>());
        }
    }
}
