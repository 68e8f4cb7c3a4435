// Stand-in for the Sharpex2D engine (namespace Sharpex2D), which no registry serves: the engine's
// entry points and its component registry, written from what the three games call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Sharpex2D.Framework;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Media;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;
using Sharpex2D.Framework.Rendering.Scene;
using Sharpex2D.Framework.Surface;

namespace Sharpex2D
{
    /// <summary>
    /// The engine's components; Get returns the first one of the asked type.
    /// </summary>
    public class ComponentManager
    {
        private readonly List<object> _components = new List<object>();

        internal void Add(object component)
        {
            _components.Add(component);
        }

        public T Get<T>()
        {
            return _components.OfType<T>().First();
        }
    }

    public class SGLInitializer
    {
        internal Framework.Game.Game Game { get; private set; }

        public static SGLInitializer Default(Framework.Game.Game game)
        {
            return new SGLInitializer {Game = game};
        }
    }

    public static class SGL
    {
        private static Framework.Game.Game _game;
        private static IRenderer _renderer;
        private static Form _window;

        public static ComponentManager Components { get; private set; }

        /// <summary>
        /// The older API: creates the one game of the entry assembly, initializes it and shows an
        /// engine window until it is closed.
        /// </summary>
        public static void Initialize()
        {
            Type type = Assembly.GetEntryAssembly().GetTypes()
                .Single(t => t.IsSubclassOf(typeof(GameService.Game)) && !t.IsAbstract);
            var game = (GameService.Game) Activator.CreateInstance(type);
            GameService.EngineConfiguration configuration = game.OnInitialize(new GameService.LaunchParameters());
            game.OnLoadContent();
            Application.Run(new Form
            {
                Text = "Sharpex2D - " + configuration.Graphics.GetType().Name,
                ClientSize = new Size(640, 480)
            });
        }

        public static void Initialize(SGLInitializer initializer)
        {
            _game = initializer.Game;
            Components = new ComponentManager();
            Components.Add(_game);
            Components.Add(new InputManager());
            Components.Add(new SceneManager(_game.Content));
            Components.Add(new ContentStorage());
        }

        /// <summary>
        /// Runs the game about 60 times a second until its window closes or it calls ExitGame.
        /// </summary>
        public static void Run(IRenderer renderer, MediaInitializer media)
        {
            Prepare(renderer, media);
            _window.Show();
            Stopwatch clock = Stopwatch.StartNew();
            float last = 0;
            while (true)
            {
                Application.DoEvents();
                if (_game.IsExiting || !_window.Visible)
                {
                    break;
                }

                var now = (float) clock.Elapsed.TotalMilliseconds;
                Tick(now - last);
                last = now;
                Thread.Sleep(Math.Max(0, (int) (last + 16 - clock.Elapsed.TotalMilliseconds)));
            }

            _game.OnUnload();
            _game.OnClose();
            _window.Close();
        }

        /// <summary>
        /// Everything Run does before its loop: the window (the open form, else a new one), the
        /// components and the game's initialization and content.
        /// </summary>
        internal static void Prepare(IRenderer renderer, MediaInitializer media)
        {
            _renderer = renderer;
            _window = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : new Form();
            _window.ClientSize = new Size(640, 480);
            // Closing the window ends the loop first; the window closes after OnClose.
            _window.FormClosing += (sender, e) =>
            {
                if (!_game.IsExiting)
                {
                    e.Cancel = true;
                    _game.ExitGame();
                }
            };
            var device = new GraphicsDevice();
            ((DirectXRenderer) renderer).Attach(_window, device);
            Components.Get<InputManager>().Attach(_window, device);
            Components.Add(renderer);
            Components.Add(device);
            Components.Add(new RenderTarget(_window));
            Components.Add(media.SoundManager);
            _game.OnInitialize();
            _game.OnLoadContent();
        }

        /// <summary>
        /// One step of the loop, elapsed in milliseconds.
        /// </summary>
        internal static void Tick(float elapsed)
        {
            Components.Get<InputManager>().Update();
            _game.OnTick(elapsed);
            _game.OnRendering(_renderer, elapsed);
        }
    }
}
