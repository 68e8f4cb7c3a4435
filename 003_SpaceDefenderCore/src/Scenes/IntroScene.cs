/*
 * Opens the game. The name is drawn centred at y = 200, with the blend drawn after it. Tick moves
 * to the MainMenuScene once more than 4000 ms have passed or the left button is pressed.
 */
namespace SpaceDefender.Core.Scenes {
    using Sharpex2D;
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Effects;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Rendering.Scene;

    /// <summary>
    /// Fades the game's name in; after four seconds, or at once on a left click, the main menu
    /// follows.
    /// </summary>
    public class IntroScene : Scene {
        private InputManager _input;
        private DirectXFont _font;
        private Blend _blend;
        /// <summary>
        /// Milliseconds since the scene began ticking. It is never reset, so the 4000-ms limit
        /// counts from the first Tick.
        /// </summary>
        private float _elapsed;

        public override void Tick(float elapsed) {
            _elapsed += elapsed;
            _blend.Tick(elapsed);
            if (_elapsed > 4000 || _input.Mouse.IsButtonPressed(MouseButtons.Left)) {
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<MainMenuScene>());
            }
        }

        public override void Render(IRenderer renderer, float elapsed) {
            renderer.DrawString("Space Defender", _font,
                new Vector2(320 - renderer.MeasureString("Space Defender", _font).X / 2, 200), Color.White);
            _blend.Render(renderer, elapsed);
        }

        public override void Initialize() {
            _input = SGL.Components.Get<InputManager>();
        }

        public override void LoadContent(ContentManager content) {
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 40f });
            // The 2000-ms blend starts at load and covers half of the four seconds the intro
            // lasts.
            _blend = new Blend { Duration = 2000 };
            _blend.Start();
        }
    }
}
