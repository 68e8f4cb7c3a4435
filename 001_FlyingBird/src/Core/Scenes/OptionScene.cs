/*
 * Lets the player cycle the difficulty and writes the choice to the shared Option.Difficulty,
 * which PipeProvider.Reset reads. Escape or B returns to the title menu. The keyboard steps both
 * ways with Left and Right and wraps at either end, while a gamepad only steps forward with A.
 * Initialize must run before Tick, since it fetches the input manager. LoadContent picks DirectX
 * or GDI fonts to match Program.GDI.
 */
using Sharpex2D;
using Sharpex2D.Framework;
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
    public class OptionScene : IScene
    {
        private ITexture _background;
        private IFont _font,_footerFont;
        private readonly Rectangle _displayMain = new Rectangle(205,220,400,30);

        /// <summary>
        /// Seeded from Option.Difficulty when the scene object is built. It is held as an int so it
        /// can step and wrap through the enum values 0 to 2.
        /// </summary>
        private int _difficulty = (int) Option.Difficulty;
        private Rectangle _displayFooter;
        private InputManager _input;
        /// <summary>
        /// Time summed since the last accepted A press, used to ignore repeats that come sooner
        /// than 150.
        /// </summary>
        private float _blockInput;
        public void Tick(float elapsed)
        {
            if (!InputMode.IsGamePadSupported)
            {
                if (_input.Keyboard.IsKeyPressed(Keys.Left))
                {
                    _difficulty--;
                    // Stepping below Easy (0) wraps around to Hard (2).
                    if (_difficulty == -1)
                    {
                        _difficulty = 2;
                    }
                }

                if (_input.Keyboard.IsKeyPressed(Keys.Right))
                {
                    _difficulty++;
                    if (_difficulty == 3)
                    {
                        _difficulty = 0;
                    }
                }
            }
            else
            {
                // The timer grows on every tick. While A is held within 150 of the last step, the
                // early return also skips the write to Option and the B check for that tick.
                _blockInput += elapsed;
                if (InputMode.Controller.IsAPressed)
                {
                    if (_blockInput < 150) return;
                    _blockInput = 0;
                    _difficulty++;
                    if (_difficulty == 3)
                    {
                        _difficulty = 0;
                    }
                }
            }

            // Written on every tick, not only on change, so Option keeps matching the shown
            // choice.
            Option.Difficulty = (Difficulty) _difficulty;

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
            renderer.DrawTexture(_background, new Vector2(0,147),Color.White);
            
            renderer.DrawString("Schwierigkeit: <"+Option.Difficulty+">", _font, _displayMain, Color.Black);

            if (!InputMode.IsGamePadSupported)
            {
                // The footer is centered on x 320 using half the measured width of its first line.
                // A line measuring 300 wide starts at x 170.
                _displayFooter =
                    new Rectangle(
                        320 -
                        (renderer.MeasureString("   Drücke {Escape} um zurück zum Menü zu gelangen", _footerFont).X/2), 430,
                        400, 30);
                renderer.DrawString("    Drücke {Escape} um zurück zum Menü zu gelangen\n Drücke {Pfeiltaste} um den Schwierigkeitsgrad zu ändern", _footerFont, _displayFooter, Color.Black);
            }
            else
            {
                _displayFooter =
                   new Rectangle(
                       320 -
                       (renderer.MeasureString("   Drücke {B} um zurück zum Menü zu gelangen", _footerFont).X / 2), 430,
                       400, 30);
                renderer.DrawString("    Drücke {B} um zurück zum Menü zu gelangen\n Drücke {A} um den Schwierigkeitsgrad zu ändern", _footerFont, _displayFooter, Color.Black);
            }
        }
        public void Initialize()
        {
            _input = SGL.Components.Get<InputManager>();
        }

        public void LoadContent(ContentManager content)
        {
            _background = (ITexture)ContentStorage.GetContent("background");
            // Program.GDI picks the font class that matches the renderer Form1 starts.
            if (!Program.GDI)
            {
                _font = new DirectXFont(new Typeface {FamilyName = "Segoe UI", Size = 22});
                _footerFont = new DirectXFont(new Typeface {FamilyName = "Segoe UI", Size = 18});
            }
            else
            {
                _font = new GdiFont(new Typeface {FamilyName = "Segoe UI",Size = 22});
                _footerFont = new GdiFont(new Typeface {FamilyName = "Segoe UI", Size = 18});
            }
        }

        public EntityEnvironment EntityEnvironment { get; set; }
    }
}
