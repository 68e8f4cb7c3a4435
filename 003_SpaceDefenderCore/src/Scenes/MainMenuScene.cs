/*
 * Shows the main menu: a title texture centred near the top, the assembly version in the lower
 * left, and three buttons stacked 50 px apart. Initialize fetches the storage and sound manager
 * and builds the buttons. LoadContent then reads the click sound, title texture and version font
 * from that storage, so Initialize must come first. Each Tick updates the UI and checks the
 * buttons in turn; a left click plays the click sound and then opens the LevelScene, opens the
 * GameConfigScene or ends the game.
 */
namespace SpaceDefender.Core.Scenes {
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Scene;
    using Sharpex2D.Framework.UI;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Media.Sound;
    using UI;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;

    public class MainMenuScene : Scene {
        private MainMenuButton _startButton;
        private MainMenuButton _settingsButton;
        private MainMenuButton _exitButton;

        private DirectXTexture _titleTexture;
        private DirectXFont _versionHintFont;

        private SoundManager _soundManager;
        private ContentStorage _storage;

        private Sound _buttonClick;

        /// <summary>
        /// All three buttons are checked in the same tick, after the UI update.
        /// </summary>
        public override void Tick(float elapsed) {
            UIManager.Tick(elapsed);
            if (_startButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<LevelScene>());
            }
            if (_settingsButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<GameConfigScene>());
            }
            if (_exitButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                // The game is ended through the MainGame registered as an SGL component.
                SGL.Components.Get<MainGame>().ExitGame();
            }
        }

        public override void Render(IRenderer renderer, float elapsed) {
            // Centred on x = 320: a title 300 px wide starts at 170.
            renderer.DrawTexture(_titleTexture, new Vector2(320 - _titleTexture.Width / 2, 60), Color.White);
            // The version is that of the assembly holding MainGame, in major.minor.build.revision
            // form.
            renderer.DrawString("Version " + typeof(MainGame).Assembly.GetName().Version, _versionHintFont,
                new Vector2(10, 455), Color.White);
            UIManager.Render(renderer, elapsed);
        }

        public override void Initialize() {
            _storage = SGL.Components.Get<ContentStorage>();
            _soundManager = SGL.Components.Get<SoundManager>();
            BuildUI();
        }

        public override void LoadContent(ContentManager content) {
            _buttonClick = (Sound) _storage.GetContent("ButtonClick");
            // These casts need entries of these types under these keys, or they throw.
            _titleTexture = (DirectXTexture) _storage.GetContent("MainMenuScene_TitleTexture");
            _versionHintFont = (DirectXFont) _storage.GetContent("MainMenuScene_VersionHintFont");
        }

        private void BuildUI() {
            _startButton = new MainMenuButton(UIManager) {
                Visible = true,
                Size = new UISize(250, 30),
                Position = new Vector2(195, 200),
                Text = "Spiel starten",
            };
            _settingsButton = new MainMenuButton(UIManager) {
                Visible = true,
                Size = new UISize(250, 30),
                Position = new Vector2(195, 250),
                Text = "Einstellungen",
            };
            _exitButton = new MainMenuButton(UIManager) {
                Visible = true,
                Size = new UISize(250, 30),
                Position = new Vector2(195, 300),
                Text = "Beenden",
            };
        }
    }
}
