// Stand-in for the Sharpex2D engine's input (Sharpex2D.Framework.Input and Sharpex2D.Framework.UI),
// which no registry serves. The window's keyboard and mouse feed it; there is no gamepad here.
using System.Collections.Generic;
using System.Linq;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;

namespace Sharpex2D.Framework.Input
{
    using System.Windows.Forms;

    /// <summary>
    /// The values equal System.Windows.Forms.Keys.
    /// </summary>
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Space = 32,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        D1 = 49,
        D2 = 50
    }

    /// <summary>
    /// The values equal System.Windows.Forms.MouseButtons.
    /// </summary>
    public enum MouseButtons
    {
        Left = 0x100000
    }

    /// <summary>
    /// Buttons held now, and those that went down since the tick before: a press between two
    /// ticks counts once, on the next tick.
    /// </summary>
    internal class ButtonStates<T>
    {
        private readonly HashSet<T> _held = new HashSet<T>();
        private HashSet<T> _wentDown = new HashSet<T>();
        private HashSet<T> _pressed = new HashSet<T>();

        internal void Press(T button)
        {
            if (_held.Add(button))
            {
                _wentDown.Add(button);
            }
        }

        internal void Release(T button)
        {
            _held.Remove(button);
        }

        internal void Update()
        {
            _pressed = _wentDown;
            _wentDown = new HashSet<T>();
        }

        internal bool IsPressed(T button)
        {
            return _pressed.Contains(button);
        }

        internal bool IsDown(T button)
        {
            return _held.Contains(button) || _pressed.Contains(button);
        }
    }

    public class Keyboard
    {
        internal readonly ButtonStates<Keys> States = new ButtonStates<Keys>();

        /// <summary>
        /// True on the one tick the key went down.
        /// </summary>
        public bool IsKeyPressed(Keys key)
        {
            return States.IsPressed(key);
        }

        public bool IsKeyDown(Keys key)
        {
            return States.IsDown(key);
        }
    }

    public class Mouse
    {
        internal readonly ButtonStates<MouseButtons> States = new ButtonStates<MouseButtons>();

        public Mouse()
        {
            Position = new Vector2(0, 0);
        }

        /// <summary>
        /// In back-buffer coordinates; a new vector on every move.
        /// </summary>
        public Vector2 Position { get; internal set; }

        public bool IsButtonPressed(MouseButtons button)
        {
            return States.IsPressed(button);
        }
    }

    /// <summary>
    /// No gamepad is connected here.
    /// </summary>
    public class Gamepad
    {
        public bool IsConnected { get; internal set; }
        public bool IsAPressed { get; internal set; }
        public bool IsBPressed { get; internal set; }
        public bool IsDPadUpPressed { get; internal set; }
        public bool IsDPadDownPressed { get; internal set; }
    }

    public class InputManager
    {
        public InputManager()
        {
            Keyboard = new Keyboard();
            Mouse = new Mouse();
            Gamepad = new Gamepad();
        }

        public Keyboard Keyboard { get; private set; }
        public Mouse Mouse { get; private set; }
        public Gamepad Gamepad { get; private set; }

        internal void Attach(Control window, GraphicsDevice device)
        {
            window.KeyDown += (sender, e) => Keyboard.States.Press((Keys) e.KeyCode);
            window.KeyUp += (sender, e) => Keyboard.States.Release((Keys) e.KeyCode);
            window.MouseMove += (sender, e) => Mouse.Position = ToBuffer(window, device, e);
            window.MouseDown += (sender, e) =>
            {
                Mouse.Position = ToBuffer(window, device, e);
                Mouse.States.Press((MouseButtons) e.Button);
            };
            window.MouseUp += (sender, e) => Mouse.States.Release((MouseButtons) e.Button);
        }

        internal void Update()
        {
            Keyboard.States.Update();
            Mouse.States.Update();
        }

        private static Vector2 ToBuffer(Control window, GraphicsDevice device, MouseEventArgs e)
        {
            if (!device.DisplayMode.Scaling)
            {
                return new Vector2(e.X, e.Y);
            }

            return new Vector2(e.X * 640f / window.ClientSize.Width, e.Y * 480f / window.ClientSize.Height);
        }
    }
}

namespace Sharpex2D.Framework.UI
{
    public class UISize
    {
        public UISize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }
    }

    public class UIManager
    {
        private readonly List<UIControl> _controls = new List<UIControl>();

        internal void Add(UIControl control)
        {
            _controls.Add(control);
        }

        public void Tick(float elapsed)
        {
            foreach (UIControl control in _controls)
            {
                control.Tick(elapsed);
            }
        }

        public void Render(IRenderer renderer, float elapsed)
        {
            foreach (UIControl control in _controls.Where(c => c.Visible))
            {
                control.Render(renderer);
            }
        }
    }

    /// <summary>
    /// The base of the UI controls; it adds itself to the manager it is made for.
    /// </summary>
    public abstract class UIControl
    {
        protected UIControl(UIManager manager)
        {
            Position = new Vector2(0, 0);
            Size = new UISize(0, 0);
            manager.Add(this);
        }

        public Vector2 Position { get; set; }
        public UISize Size { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// True on the one tick the button went down over the control.
        /// </summary>
        public bool IsMouseDown(MouseButtons button)
        {
            Mouse mouse = SGL.Components.Get<InputManager>().Mouse;
            return mouse.IsButtonPressed(button) &&
                   mouse.Position.X >= Position.X && mouse.Position.X < Position.X + Size.Width &&
                   mouse.Position.Y >= Position.Y && mouse.Position.Y < Position.Y + Size.Height;
        }

        public virtual void Tick(float elapsed)
        {
        }

        public abstract void Render(IRenderer renderer);
    }
}
