/*
 * A slider control. Render draws a framed bar, fills it in blue to Percentage and prints Text with
 * the value beside it. Tick, while the left button is down on it, turns the mouse's x offset into
 * a percentage.
 */
namespace SpaceDefender.Core.UI {
    using System;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.UI;

    /// <summary>
    /// A 200-px bar filled to Percentage (0 to 100), with its text and value beside it; a click on
    /// the bar sets the percentage there.
    /// </summary>
    public class PercentageSlider : UIControl {
        private readonly DirectXPen _pen;
        private readonly DirectXFont _font;

        public PercentageSlider(UIManager manager) : base(manager) {
            _pen = new DirectXPen(Color.White, 1);
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            Size = new UISize(200, 20);
            Text = "";
        }

        public string Text { get; set; }

        public int Percentage { get; set; }

        public override void Tick(float elapsed) {
            if (IsMouseDown(MouseButtons.Left)) {
                float x = SGL.Components.Get<InputManager>().Mouse.Position.X - Position.X;
                // The offset is divided by the width and rounded: a click 50 px into the 200-px
                // bar gives round(25.0) = 25.
                Percentage = (int)Math.Round(x * 100 / Size.Width);
            }
        }

        public override void Render(IRenderer renderer) {
            renderer.DrawRectangle(_pen, new Rectangle(Position, new Vector2(Size.Width, Size.Height)));
            // The fill sits 1 px inside the frame, and its width is Percentage of the 198 inner
            // px, a quarter of them at 25 %.
            renderer.FillRectangle(Color.Blue,
                new Rectangle(Position.X + 1, Position.Y + 1, (Size.Width - 2) * Percentage / 100, Size.Height - 2));
            // The label starts 10 px past the bar's right end.
            renderer.DrawString(Text + ": " + Percentage + " %", _font,
                new Vector2(Position.X + Size.Width + 10, Position.Y), Color.White);
        }
    }
}
