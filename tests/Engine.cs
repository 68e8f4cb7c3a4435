/*
 * Starts a game through SGL's Initialize and Prepare steps, then advances it in fixed 16 ms ticks
 * while writing keyboard and mouse input straight into the InputManager's key and button states.
 * Scene and IsExiting read back from SGL.Components, so Start must run before them and before any
 * input or tick helper. Drive takes a different path: it runs a real program's message loop and
 * injects scripted steps from a Forms timer. RecordingRenderer keeps draw calls so tests can check
 * strings, texture positions, stretched rectangles and ellipses instead of pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sharpex2D;
using Sharpex2D.Framework.Game;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Media;
using Sharpex2D.Framework.Media.Sound.Wave;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;
using Sharpex2D.Framework.Rendering.Font;
using Sharpex2D.Framework.Rendering.Scene;
using Keys = Sharpex2D.Framework.Input.Keys;
using MouseButtons = Sharpex2D.Framework.Input.MouseButtons;

namespace Games.Tests
{
    /// <summary>
    /// Drives a game through the engine stand-in: the setup of SGL.Run without its window loop,
    /// then one 16 ms step at a time.
    /// </summary>
    internal static class Engine
    {
        public static T Start<T>(T game) where T : Game
        {
            // Initialize takes the game's default setup first, then Prepare attaches the DirectX
            // renderer and the wave-sound media initializer. The same game object is returned so
            // callers keep its concrete type.
            SGL.Initialize(SGLInitializer.Default(game));
            SGL.Prepare(new DirectXRenderer(), new MediaInitializer(new WaveSoundInitializer()));
            return game;
        }

        public static IScene Scene
        {
            get { return SGL.Components.Get<SceneManager>().ActiveScene; }
        }

        /// <summary>
        /// Each pass is one 16 ms step, so Tick(40) advances 640 ms. A count of zero or less runs
        /// nothing.
        /// </summary>
        public static void Tick(int ticks = 1)
        {
            for (var i = 0; i < ticks; i++)
            {
                SGL.Tick(16);
            }
        }

        /// <summary>
        /// A key going down and up before the next tick.
        /// </summary>
        public static void Hit(Keys key)
        {
            // Hit never ticks by itself. Press adds one tick, while Drive steps leave the running
            // program's own loop to process the key.
            SGL.Components.Get<InputManager>().Keyboard.States.Press(key);
            SGL.Components.Get<InputManager>().Keyboard.States.Release(key);
        }

        public static void Press(Keys key)
        {
            Hit(key);
            Tick();
        }

        public static void Click(float x, float y)
        {
            // The position is set before the button goes down and up, so the click registers at
            // (x, y). One tick follows, as in Press.
            Mouse mouse = SGL.Components.Get<InputManager>().Mouse;
            mouse.Position = new Vector2(x, y);
            mouse.States.Press(MouseButtons.Left);
            mouse.States.Release(MouseButtons.Left);
            Tick();
        }

        public static bool IsExiting
        {
            get { return SGL.Components.Get<Game>().IsExiting; }
        }

        /// <summary>
        /// Runs a program's message loop while a timer does one step every 100 ms once the
        /// program's engine has started; after the last step it closes the open windows if the
        /// program has not ended within five seconds.
        /// </summary>
        public static void Drive(Action program, params Action[] steps)
        {
            // Counts timer ticks after start-up. Indices below steps.Length run a step, and once
            // next passes steps.Length + 50, each tick closes all open forms. With two steps, they
            // run at 0 and 1 and closing begins at 53, 5.2 s after the last step.
            var next = 0;
            // The program counts as started once SGL.Components refers to an instance other than
            // this snapshot. Until then ticks return early without advancing next.
            ComponentManager before = SGL.Components;
            using (var timer = new Timer {Interval = 100})
            {
                timer.Tick += (sender, e) =>
                {
                    if (SGL.Components == before)
                    {
                        return;
                    }
                    if (next < steps.Length)
                    {
                        steps[next]();
                    }
                    else if (next > steps.Length + 50)
                    {
                        // OpenForms is copied to a list first, since closing a form removes it
                        // from that collection during the enumeration.
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            form.Close();
                        }
                    }
                    next++;
                };
                // The timer starts before program() because program() blocks in its message loop,
                // and a Forms timer only fires from such a loop. When program() returns, the using
                // block disposes the timer.
                timer.Start();
                program();
            }
        }

        public static List<string> Texts(IScene scene)
        {
            var renderer = new RecordingRenderer();
            scene.Render(renderer, 16);
            return renderer.Texts;
        }
    }

    /// <summary>
    /// Keeps what is drawn: the strings, the textures with their places, and the ellipses.
    /// </summary>
    internal class RecordingRenderer : IRenderer
    {
        public readonly List<string> Texts = new List<string>();
        public readonly List<Rectangle> Stretched = new List<Rectangle>();
        public readonly List<KeyValuePair<ITexture, Vector2>> Drawn = new List<KeyValuePair<ITexture, Vector2>>();
        public readonly List<Rectangle> Ellipses = new List<Rectangle>();

        public void Begin()
        {
        }

        public void Close()
        {
        }

        public void DrawTexture(ITexture texture, Vector2 position, Color color)
        {
            Drawn.Add(new KeyValuePair<ITexture, Vector2>(texture, new Vector2(position.X, position.Y)));
        }

        public void DrawTexture(ITexture texture, Rectangle destination, Color color)
        {
            Stretched.Add(destination);
        }

        public void DrawString(string text, IFont font, Vector2 position, Color color)
        {
            Texts.Add(text);
        }

        public void DrawString(string text, IFont font, Rectangle destination, Color color)
        {
            Texts.Add(text);
        }

        /// <summary>
        /// A fixed 10 px per character by 20 px keeps text layout predictable: "Punkte: 0" measures
        /// 90 by 20. A null text throws on Length.
        /// </summary>
        public Vector2 MeasureString(string text, IFont font)
        {
            return new Vector2(10 * text.Length, 20);
        }

        public void DrawRectangle(IPen pen, Rectangle rectangle)
        {
        }

        public void FillRectangle(Color color, Rectangle rectangle)
        {
        }

        public void DrawEllipse(IPen pen, Rectangle rectangle)
        {
            Ellipses.Add(rectangle);
        }
    }
}
