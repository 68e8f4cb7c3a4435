/*
 * Runs one round. Each Tick first handles the flap input, then advances the world, the player and
 * the pipes in that order, and ends the round when the pipes report a collision or the bird leaves
 * the view. After that, Tick only waits for Escape or B to return to the TitleMenu, and Render
 * draws the score plus a centred result and hint. The player, pipes and world are made once and
 * reused: ResetAll clears them for a new run, and LoadContent has them acquire their resources.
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
    /// The game itself: the bird flies until it hits a pipe or leaves the view, then the score is
    /// shown until the player returns to the title menu.
    /// </summary>
    public class MainScene : IScene
    {
        private readonly Player _player;
        private readonly PipeProvider _pipeProvider;
        private readonly WorldEnvironment _world;
        private IFont _font, _footerFont;
        private InputManager _input;
        /// <summary>
        /// Set once the run ends; it freezes the game and switches Tick to waiting for the way
        /// back.
        /// </summary>
        private bool _gameOver;

        public MainScene()
        {
            _player = new Player();
            // The pipe provider is handed this same player instance, so both work on the one bird.
            _pipeProvider = new PipeProvider(_player);
            _world = new WorldEnvironment();
        }

        /// <summary>
        /// Starts a new run; the pipes reload Option.Difficulty.
        /// </summary>
        public void ResetAll()
        {
            _player.Reset();
            _pipeProvider.Reset();
            _gameOver = false;
        }

        public void Tick(float elapsed)
        {
            // While the game is over nothing moves: the return below skips the flap input and all
            // three updates, so the last frame stays on screen with the final score.
            if (_gameOver)
            {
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
                return;
            }

            // Flap input is read before the updates, so a press takes effect in this same tick's
            // player update.
            if (!InputMode.IsGamePadSupported)
            {
                if (_input.Keyboard.IsKeyPressed(Keys.Space))
                {
                    _player.Up();
                }
            }
            else
            {
                if (InputMode.Controller.IsAPressed)
                {
                    _player.Up();
                }
            }

            // The world, the player and the pipes advance in this order before the end check below
            // reads IsCollided and the bird's new position.
            _world.Tick(elapsed);
            _player.Tick(elapsed);
            _pipeProvider.Tick(elapsed);

            // The run ends on a pipe, or once the 33-px bird has left the 480-px view.
            if (_pipeProvider.IsCollided || _player.Position.Y < -33 || _player.Position.Y > 480)
            {
                _gameOver = true;
            }
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            _world.Render(renderer);
            _pipeProvider.Render(renderer);
            _player.Render(renderer);
            // The running score is drawn every frame, both during play and after it.
            renderer.DrawString("Punkte: " + _pipeProvider.Score, _font, new Vector2(10, 10), Color.White);

            // Both lines are centred on x = 320: a result 180 px wide starts at 230.
            if (_gameOver)
            {
                string result = "Spiel vorbei! Punkte: " + _pipeProvider.Score;
                renderer.DrawString(result, _font,
                    new Vector2(320 - renderer.MeasureString(result, _font).X/2, 220), Color.Black);

                string footer = !InputMode.IsGamePadSupported
                    ? "Drücke {Escape} um zurück zum Menü zu gelangen"
                    : "Drücke {B} um zurück zum Menü zu gelangen";
                renderer.DrawString(footer, _footerFont,
                    new Vector2(320 - renderer.MeasureString(footer, _footerFont).X/2, 430), Color.Black);
            }
        }

        public void Initialize()
        {
            _input = SGL.Components.Get<InputManager>();
        }

        public void LoadContent(ContentManager content)
        {
            // Each part acquires its own resources here, and the fonts follow the renderer kind
            // set by Program.GDI.
            _world.Acquire();
            _player.Acquire();
            _pipeProvider.Acquire();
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
