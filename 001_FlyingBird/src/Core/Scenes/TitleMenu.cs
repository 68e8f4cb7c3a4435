/*
 * Shows the title menu, moves a selection arrow over four entries and runs the chosen one: a reset
 * new game, options, credits or exit. A blend plays for 500 after LoadContent. While it runs, Tick
 * ignores all input and Render draws the blend over the menu. _menuPos is the only selection
 * state; it wraps within 0 to 3, and Tick turns it into the arrow's y position. Input must be set
 * on the scene before the keyboard path of Tick runs.
 */
using Sharpex2D;
using Sharpex2D.Framework;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX.Font;
using Sharpex2D.Framework.Rendering.Effects;
using Sharpex2D.Framework.Rendering.Font;
using Sharpex2D.Framework.Rendering.GDI;
using Sharpex2D.Framework.Rendering.Scene;

namespace FlyingBird.Core.Scenes
{
    public class TitleMenu : IScene
    {
        /// <summary>
        /// The entry rectangles are 30 apart vertically, matching the arrow y values 145 to 235
        /// that Tick sets.
        /// </summary>
        private readonly Rectangle _newGameDisplay = new Rectangle(230,150,400,100);
        private readonly Rectangle _optionDisplay = new Rectangle(260, 180, 400, 100);
        private readonly Rectangle _creditsDisplay = new Rectangle(265, 210, 400, 100);
        private readonly Rectangle _closeDisplay = new Rectangle(280, 240, 400, 100);
        private readonly Rectangle _authorDisplay = new Rectangle(5, 460, 300, 100);
        private IFont _menuFont,_authorFont;
        /// <summary>
        /// Selected entry: 0 new game, 1 options, 2 credits, 3 exit. It is not reset when another
        /// scene opens, so coming back shows the same selection.
        /// </summary>
        private int _menuPos;
        private ITexture _arrow;
        private Vector2 _arrowPos;
        private float _blockInput;
        private Blend _blend;

        public void Tick(float elapsed)
        {
            // Input is ignored until the blend completes, so an Enter pressed during the fade does
            // nothing.
            if (!_blend.Completed)
            {
                _blend.Tick(elapsed);
                return;
            }

            if (!InputMode.IsGamePadSupported)
            {
                if (Input.Keyboard.IsKeyPressed(Keys.Down))
                {
                    _menuPos++;
                    if (_menuPos == 4)
                    {
                        _menuPos = 0;
                    }
                }
                if (Input.Keyboard.IsKeyPressed(Keys.Up))
                {
                    _menuPos--;
                    if (_menuPos == -1)
                    {
                        _menuPos = 3;
                    }
                }

                if (Input.Keyboard.IsKeyPressed(Keys.Enter))
                {
                   ApplyMenuCommand();
                }
            }
            else
            {
                // Gamepad polling is throttled. Buttons are read only once more than 65 has built
                // up, and the timer then resets whether or not a button was down. A held D-pad
                // therefore steps about once per 65 instead of on every tick.
                _blockInput += elapsed;

                if (_blockInput > 65)
                {
                    if (InputMode.Controller.IsDPadDownPressed)
                    {
                        _menuPos++;
                        if (_menuPos == 4)
                        {
                            _menuPos = 0;
                        }
                    }
                    if (InputMode.Controller.IsDPadUpPressed)
                    {
                        _menuPos--;
                        if (_menuPos == -1)
                        {
                            _menuPos = 3;
                        }
                    }

                    if (InputMode.Controller.IsAPressed)
                    {
                        ApplyMenuCommand();
                    }

                    _blockInput = 0;
                }
            }

            // Each arrow y sits 5 above its entry's text rectangle (150 becomes 145). The arrow's
            // x stays at the 450 set in Initialize.
            switch (_menuPos)
            {
                case 0:
                    _arrowPos.Y = 145;
                    break;
                case 1:
                    _arrowPos.Y = 175;
                    break;
                case 2:
                    _arrowPos.Y = 205;
                    break;
                case 3:
                    _arrowPos.Y = 235;
                    break;
            }
        }

        /// <summary>
        /// The new-game entry calls ResetAll on MainScene before switching to it. The other entries
        /// switch scenes or exit without resetting anything.
        /// </summary>
        private void ApplyMenuCommand()
        {
            switch (_menuPos)
            {
                case 0:
                    var scene = SGL.Components.Get<SceneManager>().Get<MainScene>();
                    scene.ResetAll();
                    SGL.Components.Get<SceneManager>().SetScene(scene);
                    break;
                case 1:
                    SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<OptionScene>());
                    break;
                case 2:
                    SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<CreditScene>
                        ());
                    break;
                case 3:
                    SGL.Components.Get<FlyingBird>().ExitGame();
                    break;
            }
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            // The background is looked up in ContentStorage on every frame rather than kept in a
            // field.
            renderer.DrawTexture((ITexture)ContentStorage.GetContent("background"), new Vector2(0, 147), Color.White);
            renderer.DrawString("Neues Spiel starten", _menuFont, _newGameDisplay, Color.Black);
            renderer.DrawString("Einstellungen", _menuFont, _optionDisplay, Color.Black);
            renderer.DrawString("Mitwirkende", _menuFont, _creditsDisplay, Color.Black);
            renderer.DrawString("Beenden", _menuFont, _closeDisplay, Color.Black);
            renderer.DrawString("©CalveRo", _authorFont, _authorDisplay, Color.Black);

            renderer.DrawTexture(_arrow, _arrowPos, Color.White);

            // The help text and its x position depend on input mode. The gamepad text is shorter,
            // so it starts further right.
            if (!InputMode.IsGamePadSupported)
            {
                renderer.DrawString("Navigation: Pfeiltasten | Bestätigen: Enter", _authorFont,
                    new Rectangle(360, 460, 300, 30), Color.Black);
            }
            else
            {
                renderer.DrawString("Navigation: D-Pad | Bestätigen: A", _authorFont,
                new Rectangle(410, 460, 300, 30), Color.Black);

            }



            // Drawn after everything else, so the blend lies over the whole menu while it runs.
            if (!_blend.Completed)
            {
                _blend.Render(renderer,elapsed);
                return;
            }
        }
        public void Initialize()
        {
            // Sets the arrow's x to 450 and its first y to match entry 0.
            _arrowPos = new Vector2(450,145);
        }

        public void LoadContent(ContentManager content)
        {
            if (!Program.GDI)
            {
                _menuFont = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 22 });
                _authorFont = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            }
            else
            {
               _menuFont = new GdiFont(new Typeface {FamilyName = "Segoe UI",Size = 22});
                _authorFont = new GdiFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            }
            _arrow = (ITexture)ContentStorage.GetContent("arrow");

            // A new blend is made and started each time LoadContent runs.
            _blend = new Blend {Duration = 500};
            _blend.Start();
        }

        public EntityEnvironment EntityEnvironment { get; set; }
        public InputManager Input { get; set; }
    }
}
