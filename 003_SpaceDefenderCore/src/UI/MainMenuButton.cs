/*
 * A framed button control: the frame follows Size, and Text is measured each frame and centred
 * inside it. Clicks are left to the scenes, which test IsMouseDown.
 */
namespace SpaceDefender.Core.UI {
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.UI;

    /// <summary>
    /// A white frame with its text centred in it.
    /// </summary>
    public class MainMenuButton : UIControl {
        private readonly DirectXPen _pen;
        private readonly DirectXFont _font;

        public MainMenuButton(UIManager manager) : base(manager) {
            _pen = new DirectXPen(Color.White, 1);
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            Text = "";
        }

        public string Text { get; set; }

        public override void Render(IRenderer renderer) {
            // The text is measured on each Render, so a changed Text is recentred at once.
            Vector2 textSize = renderer.MeasureString(Text, _font);
            renderer.DrawRectangle(_pen, new Rectangle(Position, new Vector2(Size.Width, Size.Height)));
            // Centring example: in a 250-by-30 button, text of 100 by 20 px starts 75 px in and 5
            // px down.
            renderer.DrawString(Text, _font,
                new Vector2(Position.X + (Size.Width - textSize.X) / 2, Position.Y + (Size.Height - textSize.Y) / 2),
                Color.White);
        }
    }
}
