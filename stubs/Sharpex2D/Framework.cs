// Stand-in for the Sharpex2D engine (Sharpex2D.Framework and its game, content, math, entity,
// surface and media namespaces), which no registry serves. There is no sound output here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Media.Sound;
using Sharpex2D.Framework.Media.Sound.Wave;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;
using Sharpex2D.Framework.Rendering.Scene;

namespace Sharpex2D.Framework
{
    public class GraphicsDevice
    {
        public GraphicsDevice()
        {
            DisplayMode = new DisplayMode();
        }

        public DisplayMode DisplayMode { get; private set; }
    }

    public class DisplayMode
    {
        /// <summary>
        /// When true, the back buffer is stretched to the window.
        /// </summary>
        public bool Scaling { get; set; }
    }
}

namespace Sharpex2D.Framework.Game
{
    public abstract class Game
    {
        protected Game()
        {
            Content = new ContentManager();
        }

        public ContentManager Content { get; private set; }

        public SceneManager SceneManager { get { return SGL.Components.Get<SceneManager>(); } }

        internal bool IsExiting { get; private set; }

        public void ExitGame()
        {
            IsExiting = true;
        }

        public abstract void OnTick(float elapsed);

        public abstract void OnRendering(IRenderer renderer, float elapsed);

        public virtual void OnInitialize()
        {
        }

        public abstract void OnLoadContent();

        public virtual void OnUnload()
        {
        }

        public virtual void OnClose()
        {
        }
    }
}

namespace Sharpex2D.Framework.Content
{
    /// <summary>
    /// Loads files from the Content folder beside the exe: Sound from a wave file, a texture from
    /// any other.
    /// </summary>
    public class ContentManager
    {
        public T Load<T>(string file)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", file);
            if (typeof(T) == typeof(Sound))
            {
                return (T) (object) new Sound(File.ReadAllBytes(path));
            }

            return (T) (object) new DirectXTexture(new System.Drawing.Bitmap(path));
        }
    }
}

namespace Sharpex2D.Framework.Content.Storage
{
    public class ContentStorage
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public void Add(string name, object item)
        {
            _items.Add(name, item);
        }

        public object GetContent(string name)
        {
            return _items[name];
        }
    }
}

namespace Sharpex2D.Framework.Common.Randomization
{
    public class GameRandom
    {
        private static readonly Random Seeds = new Random();
        private readonly Random _random = new Random(Seeds.Next());

        /// <summary>
        /// max is exclusive.
        /// </summary>
        public int Next(int min, int max)
        {
            return _random.Next(min, max);
        }

        public bool NextBoolean(float probability)
        {
            return _random.NextDouble() < probability;
        }
    }
}

namespace Sharpex2D.Framework.Math
{
    /// <summary>
    /// A class, not a struct: callers change X and Y through properties and shared references.
    /// </summary>
    public class Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }
    }

    public struct Rectangle
    {
        public Rectangle(float x, float y, float width, float height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Rectangle(Vector2 position, Vector2 size) : this(position.X, position.Y, size.X, size.Y)
        {
        }

        public float X { get; private set; }
        public float Y { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }

        public bool Intersects(Rectangle other)
        {
            return X < other.X + other.Width && other.X < X + Width &&
                   Y < other.Y + other.Height && other.Y < Y + Height;
        }
    }

    public static class MathHelper
    {
        public static float Abs(float value)
        {
            return System.Math.Abs(value);
        }
    }
}

namespace Sharpex2D.Framework.Entities
{
    public class Entity
    {
        public Entity()
        {
            Position = new Vector2(0, 0);
        }

        public Vector2 Position { get; set; }

        public bool RaiseEvents { get; set; }

        public virtual void Tick(float elapsed)
        {
        }

        public virtual void Render(IRenderer renderer, float elapsed)
        {
        }
    }

    public class EntityEnvironment
    {
    }
}

namespace Sharpex2D.Framework.Surface
{
    public enum SurfaceStyle
    {
        NormalResizeable,
        None
    }

    public class RenderTarget
    {
        internal RenderTarget(Form window)
        {
            SurfaceControl = new SurfaceControl(window);
        }

        public SurfaceControl SurfaceControl { get; private set; }
    }

    public class SurfaceControl
    {
        private readonly Form _window;

        internal SurfaceControl(Form window)
        {
            _window = window;
        }

        public void SetWindowStyle(SurfaceStyle style)
        {
            _window.FormBorderStyle = style == SurfaceStyle.None ? FormBorderStyle.None : FormBorderStyle.Sizable;
        }
    }
}

namespace Sharpex2D.Framework.Media
{
    public class MediaInitializer
    {
        /// <summary>
        /// The wave initializer argument is ignored in this stub, so no wave output is set up
        /// behind the SoundManager.
        /// </summary>
        public MediaInitializer(WaveSoundInitializer soundInitializer)
        {
            SoundManager = new SoundManager();
        }

        internal SoundManager SoundManager { get; private set; }
    }
}

namespace Sharpex2D.Framework.Media.Sound
{
    public class Sound
    {
        internal Sound(byte[] data)
        {
            Data = data;
        }

        internal byte[] Data { get; private set; }
    }

    /// <summary>
    /// There is no sound device here: Play gives no sound, and Volume is only kept.
    /// </summary>
    public class SoundManager
    {
        public static float Volume { get; set; }

        public void Play(Sound sound)
        {
        }
    }
}

namespace Sharpex2D.Framework.Media.Sound.Wave
{
    public class WaveSoundInitializer
    {
    }
}
