/*
 * A checkbox control. It draws a 20-px square frame, filled with a 13-px white square while
 * Checked, with its text 30 px to the right. The 250-by-20 control size covers both box and text,
 * and each Tick in which IsMouseDown(Left) holds flips Checked.
 */
namespace SpaceDefender.Core.UI {
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.UI;

    /// <summary>
    /// A box with its text beside it; a click on either checks or clears it.
    /// </summary>
    public class CheckBox : UIControl {
        private readonly DirectXPen _pen;
        private readonly DirectXFont _font;

        public CheckBox(UIManager manager) : base(manager) {
            _pen = new DirectXPen(Color.White, 1);
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            Size = new UISize(250, 20);
            Text = "";
        }

        public string Text { get; set; }

        public bool Checked { get; set; }

        public override void Tick(float elapsed) {
            if (IsMouseDown(MouseButtons.Left)) {
                Checked = !Checked;
            }
        }

        public override void Render(IRenderer renderer) {
            renderer.DrawRectangle(_pen, new Rectangle(Position.X, Position.Y, 20, 20));
            if (Checked) {
                // The fill sits 4 px inside the frame, from x + 4 to x + 17.
                renderer.FillRectangle(Color.White, new Rectangle(Position.X + 4, Position.Y + 4, 13, 13));
            }
            // The text starts 30 px to the right, leaving 10 px after the 20-px box.
            renderer.DrawString(Text, _font, new Vector2(Position.X + 30, Position.Y), Color.White);
        }
    }
}
