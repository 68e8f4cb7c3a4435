// Stand-in for the Sharpex2D engine's rendering (Sharpex2D.Framework.Rendering and below), which no
// registry serves. There is no DirectX here: both renderers draw with System.Drawing into a 640x480
// back buffer that Close shows in the window.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering.DirectX.Font;
using Sharpex2D.Framework.Rendering.Font;
using Drawing = System.Drawing;

namespace Sharpex2D.Framework.Rendering
{
    public interface IRenderer
    {
        void Begin();
        void Close();
        void DrawTexture(ITexture texture, Vector2 position, Color color);
        void DrawTexture(ITexture texture, Rectangle destination, Color color);
        void DrawString(string text, IFont font, Vector2 position, Color color);
        void DrawString(string text, IFont font, Rectangle destination, Color color);
        Vector2 MeasureString(string text, IFont font);
        void DrawRectangle(IPen pen, Rectangle rectangle);
        void FillRectangle(Color color, Rectangle rectangle);
        void DrawEllipse(IPen pen, Rectangle rectangle);
    }

    public interface ITexture
    {
    }

    public interface IPen
    {
    }

    public struct Color
    {
        internal Drawing.Color Value { get; private set; }

        public static Color White { get { return FromArgb(255, 255, 255, 255); } }
        public static Color Black { get { return FromArgb(255, 0, 0, 0); } }
        public static Color Red { get { return FromArgb(255, 255, 0, 0); } }
        public static Color Yellow { get { return FromArgb(255, 255, 255, 0); } }
        public static Color Blue { get { return FromArgb(255, 0, 0, 255); } }

        public static Color FromArgb(int a, int r, int g, int b)
        {
            return new Color {Value = Drawing.Color.FromArgb(a, r, g, b)};
        }
    }
}

namespace Sharpex2D.Framework.Rendering.Font
{
    public interface IFont
    {
    }

    public class Typeface
    {
        public string FamilyName { get; set; }
        public float Size { get; set; }
    }
}

namespace Sharpex2D.Framework.Rendering.DirectX
{
    public class DirectXTexture : ITexture
    {
        internal DirectXTexture(Drawing.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        internal Drawing.Bitmap Bitmap { get; private set; }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }
    }

    public class DirectXPen : IPen
    {
        public DirectXPen(Color color, float width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }

        internal float Width { get; private set; }
    }

    public class DirectXRenderer : IRenderer
    {
        private readonly Drawing.Bitmap _buffer = new Drawing.Bitmap(640, 480);
        private readonly Drawing.Graphics _graphics;
        private readonly Drawing.StringFormat _format =
            new Drawing.StringFormat(Drawing.StringFormatFlags.NoWrap | Drawing.StringFormatFlags.NoClip);
        private Control _window;
        private GraphicsDevice _device;

        public DirectXRenderer()
        {
            _graphics = Drawing.Graphics.FromImage(_buffer);
        }

        internal void Attach(Control window, GraphicsDevice device)
        {
            _window = window;
            _device = device;
        }

        public void Begin()
        {
            _graphics.Clear(Drawing.Color.Black);
        }

        public void Close()
        {
            if (_window == null || _window.IsDisposed || !_window.Visible)
            {
                return;
            }

            using (Drawing.Graphics graphics = _window.CreateGraphics())
            {
                if (_device.DisplayMode.Scaling)
                {
                    graphics.DrawImage(_buffer, _window.ClientRectangle);
                }
                else
                {
                    graphics.DrawImage(_buffer, 0, 0, 640, 480);
                }
            }
        }

        /// <summary>
        /// The color argument is ignored in this stub, so the bitmap is drawn untinted at its own
        /// size, unlike the engine's DirectX renderer, which tints the texture by that color.
        /// </summary>
        public void DrawTexture(ITexture texture, Vector2 position, Color color)
        {
            Drawing.Bitmap bitmap = ((DirectXTexture) texture).Bitmap;
            _graphics.DrawImage(bitmap, position.X, position.Y, bitmap.Width, bitmap.Height);
        }

        /// <summary>
        /// Here too the color is ignored, unlike the engine's renderer, which tints by it; only the
        /// bitmap is scaled into the destination.
        /// </summary>
        public void DrawTexture(ITexture texture, Rectangle destination, Color color)
        {
            _graphics.DrawImage(((DirectXTexture) texture).Bitmap, destination.X, destination.Y,
                destination.Width, destination.Height);
        }

        public void DrawString(string text, IFont font, Vector2 position, Color color)
        {
            using (var brush = new Drawing.SolidBrush(color.Value))
            {
                _graphics.DrawString(text, ((DirectXFont) font).Font, brush, position.X, position.Y, _format);
            }
        }

        /// <summary>
        /// Only the rectangle's top-left corner is used in this stub, and the text is neither
        /// wrapped nor clipped to its width and height, unlike an overload that lays text out
        /// within the rectangle.
        /// </summary>
        public void DrawString(string text, IFont font, Rectangle destination, Color color)
        {
            DrawString(text, font, new Vector2(destination.X, destination.Y), color);
        }

        public Vector2 MeasureString(string text, IFont font)
        {
            Drawing.SizeF size = _graphics.MeasureString(text, ((DirectXFont) font).Font);
            return new Vector2(size.Width, size.Height);
        }

        public void DrawRectangle(IPen pen, Rectangle rectangle)
        {
            using (Drawing.Pen drawingPen = ToDrawingPen(pen))
            {
                _graphics.DrawRectangle(drawingPen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }

        public void FillRectangle(Color color, Rectangle rectangle)
        {
            using (var brush = new Drawing.SolidBrush(color.Value))
            {
                _graphics.FillRectangle(brush, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }

        public void DrawEllipse(IPen pen, Rectangle rectangle)
        {
            using (Drawing.Pen drawingPen = ToDrawingPen(pen))
            {
                _graphics.DrawEllipse(drawingPen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }
        }

        private static Drawing.Pen ToDrawingPen(IPen pen)
        {
            var directXPen = (DirectXPen) pen;
            return new Drawing.Pen(directXPen.Color.Value, directXPen.Width);
        }
    }
}

namespace Sharpex2D.Framework.Rendering.DirectX.Font
{
    /// <summary>
    /// A System.Drawing font in pixels; a family that is not installed falls back to the default
    /// font.
    /// </summary>
    public class DirectXFont : IFont
    {
        public DirectXFont(Typeface typeface)
        {
            Font = new Drawing.Font(typeface.FamilyName, typeface.Size, Drawing.GraphicsUnit.Pixel);
        }

        internal Drawing.Font Font { get; private set; }
    }
}

namespace Sharpex2D.Framework.Rendering.GDI
{
    /// <summary>
    /// Draws with System.Drawing, as the DirectX renderer of this stand-in does.
    /// </summary>
    public class GdiRenderer : DirectX.DirectXRenderer
    {
    }

    public class GdiFont : DirectXFont
    {
        public GdiFont(Typeface typeface) : base(typeface)
        {
        }
    }
}

namespace Sharpex2D.Framework.Rendering.Effects
{
    /// <summary>
    /// A black overlay that fades out over Duration milliseconds once started.
    /// </summary>
    public class Blend
    {
        private float _time;

        public float Duration { get; set; }

        public bool Completed { get { return _time >= Duration; } }

        public void Start()
        {
            _time = 0;
        }

        public void Tick(float elapsed)
        {
            _time += elapsed;
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            var alpha = (int) (255 * System.Math.Max(0, 1 - _time / Duration));
            renderer.FillRectangle(Color.FromArgb(alpha, 0, 0, 0), new Rectangle(0, 0, 640, 480));
        }
    }
}

namespace Sharpex2D.Framework.Rendering.Scene
{
    public interface IScene
    {
        void Tick(float elapsed);
        void Render(IRenderer renderer, float elapsed);
        void Initialize();
        void LoadContent(ContentManager content);
        EntityEnvironment EntityEnvironment { get; set; }
    }

    public abstract class Scene : IScene
    {
        protected Scene()
        {
            UIManager = new UI.UIManager();
        }

        public UI.UIManager UIManager { get; private set; }

        public abstract void Tick(float elapsed);
        public abstract void Render(IRenderer renderer, float elapsed);
        public abstract void Initialize();
        public abstract void LoadContent(ContentManager content);
        public EntityEnvironment EntityEnvironment { get; set; }
    }

    public class SceneManager
    {
        private readonly List<IScene> _scenes = new List<IScene>();
        private readonly ContentManager _content;

        internal SceneManager(ContentManager content)
        {
            _content = content;
        }

        internal IScene ActiveScene { get; private set; }

        public void AddScene(IScene scene)
        {
            _scenes.Add(scene);
            scene.Initialize();
            scene.LoadContent(_content);
        }

        public void SetScene(IScene scene)
        {
            ActiveScene = scene;
        }

        public T Get<T>() where T : IScene
        {
            return _scenes.OfType<T>().First();
        }

        public void Tick(float elapsed)
        {
            if (ActiveScene != null)
            {
                ActiveScene.Tick(elapsed);
            }
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            if (ActiveScene != null)
            {
                ActiveScene.Render(renderer, elapsed);
            }
        }
    }
}
