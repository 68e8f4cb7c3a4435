/*
 * Shows a credit screen and waits for the player to go back. Each Tick reads Escape on the
 * keyboard, or B on a connected gamepad, and then switches the SceneManager to the TitleMenu.
 * Render draws the background and three horizontally centred lines. Initialize fetches the
 * InputManager that Tick reads. LoadContent takes the background texture that FlyingBird stored
 * under "background" and makes the two fonts for the renderer in use.
 */
using Sharpex2D;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX.Font;
using Sharpex2D.Framework.Rendering.Font;
using Sharpex2D.Framework.Rendering.GDI;
using Sharpex2D.Framework.Rendering.Scene;

namespace FlyingBird.Core.Scenes
{
    /// <summary>
    /// Shows the game's version and its author until the player returns to the title menu.
    /// </summary>
    public class CreditScene : IScene
    {
        private ITexture _background;
        private IFont _font, _footerFont;
        private InputManager _input;

        public void Tick(float elapsed)
        {
            // Once a gamepad is connected it replaces the keyboard entirely, so Escape does
            // nothing while a pad is attached.
            if (!InputMode.IsGamePadSupported)
            {
                if (_input.Keyboard.IsKeyPressed(Keys.Escape))
                {
                    SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<TitleMenu>());
                }
            }
            else
            {
                if (InputMode.Controller.IsBPressed)
                {
                    SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<TitleMenu>());
                }
            }
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            renderer.DrawTexture(_background, new Vector2(0, 147), Color.White);

            DrawCentered(renderer, "Flying Bird 1.1.300", _font, 180);
            DrawCentered(renderer, "©CalveRo", _font, 220);
            DrawCentered(renderer,
                !InputMode.IsGamePadSupported
                    ? "Drücke {Escape} um zurück zum Menü zu gelangen"
                    : "Drücke {B} um zurück zum Menü zu gelangen", _footerFont, 430);
        }

        /// <summary>
        /// Centres the text on x = 320: a line measured 200 px wide starts at 320 - 100 = 220.
        /// </summary>
        private static void DrawCentered(IRenderer renderer, string text, IFont font, float y)
        {
            renderer.DrawString(text, font, new Vector2(320 - renderer.MeasureString(text, font).X/2, y), Color.Black);
        }

        public void Initialize()
        {
            _input = SGL.Components.Get<InputManager>();
        }

        public void LoadContent(ContentManager content)
        {
            _background = (ITexture) ContentStorage.GetContent("background");
            // Program.GDI picks fonts of the same kind as the renderer: GDI fonts when started
            // with -gdi, DirectX fonts otherwise.
            if (!Program.GDI)
            {
                _font = new DirectXFont(new Typeface {FamilyName = "Segoe UI", Size = 22});
                _footerFont = new DirectXFont(new Typeface {FamilyName = "Segoe UI", Size = 18});
            }
            else
            {
                _font = new GdiFont(new Typeface {FamilyName = "Segoe UI", Size = 22});
                _footerFont = new GdiFont(new Typeface {FamilyName = "Segoe UI", Size = 18});
            }
        }

        public EntityEnvironment EntityEnvironment { get; set; }
    }
}
