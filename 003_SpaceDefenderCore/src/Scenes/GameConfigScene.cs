/*
 * Shows options for mouse particles, background comets, fullscreen and overall volume, and writes
 * them into the GameSettings object passed to the constructor. BuildUI fills the controls from the
 * settings, and every Tick copies all four control values back, so changes apply at once with no
 * separate save step. The back button plays a click and returns to the main menu. Initialize must
 * run before LoadContent, because LoadContent reads the storage fetched there.
 */
namespace SpaceDefender.Core.Scenes {
    using Config;
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.Scene;
    using Sharpex2D.Framework.UI;
    using Sharpex2D.Framework.Media.Sound;
    using UI;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;

    public class GameConfigScene : Scene {

        private CheckBox _mouseParticlesCheckBox;

        private CheckBox _backgroundCometsCheckBox;

        private CheckBox _fullscreenCheckBox;

        /// <summary>
        /// Kept by reference from the constructor, so any other holder of the same object sees the
        /// changes made here.
        /// </summary>
        private readonly GameSettings _settings;

        private MainMenuButton _backButton;

        private PercentageSlider _volumeSlider;

        private Sound _buttonClick;

        private SoundManager _soundManager;

        private ContentStorage _storage;

        public GameConfigScene(GameSettings settings) {
            _settings = settings;
        }

        public override void Tick(float elapsed)
        {
            UIManager.Tick(elapsed);
            UpdateButtonState();
        }

        public override void Render(IRenderer renderer, float elapsed)
        {
            UIManager.Render(renderer, elapsed);
        }

        public override void Initialize() {
            _storage = SGL.Components.Get<ContentStorage>();
            _soundManager = SGL.Components.Get<SoundManager>();
            BuildUI();
        }

        public override void LoadContent(ContentManager content) {
            _buttonClick = (Sound)_storage.GetContent("ButtonClick");
        }

        private void UpdateButtonState()
        {
            _settings.IsMouseParticlesEnabled = _mouseParticlesCheckBox.Checked;
            _settings.IsBackgroundCometsEnabled = _backgroundCometsCheckBox.Checked;
            _settings.IsFullscreen = _fullscreenCheckBox.Checked;
            // The slider works in whole percent, while the setting is a fraction: 75 becomes 0.75.
            _settings.OverallVolume = _volumeSlider.Percentage / 100f;

            if (_backButton.IsMouseDown(MouseButtons.Left))
            {
                _soundManager.Play(_buttonClick);
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<MainMenuScene>());
            }
        }

        private void BuildUI()
        {

            _mouseParticlesCheckBox = new CheckBox(UIManager)
            {
                Position = new Vector2(30, 100), Visible = true, Text = "Maus Partikel", Checked = _settings.IsMouseParticlesEnabled
            };

            _backgroundCometsCheckBox = new CheckBox(UIManager)
            {
                Position = new Vector2(30, 140), Visible = true, Text = "Hintergrund Kometen", Checked = _settings.IsBackgroundCometsEnabled
            };

            _fullscreenCheckBox = new CheckBox(UIManager)
            {
                Position = new Vector2(30, 180), Visible = true, Text = "Vollbildmodus", Checked = _settings.IsFullscreen
            };

            _backButton = new MainMenuButton(UIManager)
            {
                Visible = true,
                Text = "Zurück",
                Position = new Vector2(190, 400),
                Size = new UISize(250, 30),
            };

            _volumeSlider = new PercentageSlider(UIManager)
            {
                Visible = true,
                Position = new Vector2(30, 240),
                Percentage = (int)(_settings.OverallVolume * 100),
                Text = "Gesamtlautstärke",
            };

        }
    }
}
