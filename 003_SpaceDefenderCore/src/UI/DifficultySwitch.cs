namespace SpaceDefender.Core.UI {
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.UI;

    /// <summary>
    /// A button holding Difficulty 1 to 3, starting at 2; each click on it moves to the next one,
    /// from 3 back to 1.
    /// </summary>
    public class DifficultySwitch : MainMenuButton {
        public DifficultySwitch(UIManager manager) : base(manager) {
            Difficulty = 2;
        }

        public int Difficulty { get; set; }

        public override void Tick(float elapsed) {
            if (IsMouseDown(MouseButtons.Left)) {
                Difficulty = Difficulty % 3 + 1;
            }
        }

        public override void Render(IRenderer renderer) {
            Text = "Schwierigkeit: " + new[] { "Leicht", "Normal", "Schwer" }[Difficulty - 1];
            base.Render(renderer);
        }
    }
}
