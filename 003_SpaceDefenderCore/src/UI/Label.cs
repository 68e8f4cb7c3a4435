/*
 * A text-only control: its Text is drawn in white 15-size Segoe UI with its top-left at Position,
 * without measuring the text or using Size.
 */
namespace SpaceDefender.Core.UI {
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.UI;

    public class Label : UIControl {
        private readonly DirectXFont _font;

        public Label(UIManager manager) : base(manager) {
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 15 });
            Text = "";
        }

        public string Text { get; set; }

        public override void Render(IRenderer renderer) {
            renderer.DrawString(Text, _font, Position, Color.White);
        }
    }
}
