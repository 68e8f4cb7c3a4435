using Sharpex2D;
using Sharpex2D.Framework.Input;

namespace FlyingBird.Core
{
    /// <summary>
    /// The scenes read the gamepad while one is connected, else the keyboard.
    /// </summary>
    public static class InputMode
    {
        public static bool IsGamePadSupported
        {
            get { return Controller.IsConnected; }
        }

        public static Gamepad Controller
        {
            get { return SGL.Components.Get<InputManager>().Gamepad; }
        }
    }
}
