/*
 * Lets the player pick a difficulty for a map chosen earlier, shows what that difficulty changes,
 * and then starts the game or goes back to the level list. Initialize must run before LoadContent,
 * because LoadContent reads the storage fetched there. Each Tick updates the UI, rewrites the
 * description from the current switch value and checks the buttons. The start button hands the map
 * and difficulty to GameScene before switching to it.
 */
namespace SpaceDefender.Core.Scenes {
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.Scene;
    using Sharpex2D.Framework.UI;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Media.Sound;
    using UI;
    using World;
    using System;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;
    public class DifficultyScene : Scene {
        private DifficultySwitch _difficultySwitch;
        private MainMenuButton _backButton;
        private MainMenuButton _startButton;
        private Label _descriptionLabel;

        private Map _map;

        private SoundManager _soundManager;
        private ContentStorage _storage;

        private Sound _buttonClick;

        public override void Tick(float elapsed) {
            UIManager.Tick(elapsed);
            // Only values 1, 2 and 3 have a description. Any other value leaves the previous text
            // in the label.
            switch (_difficultySwitch.Difficulty) {
                case 1:
                    _descriptionLabel.Text = "Verringerte Antriebskosten"+Environment.NewLine+"Höhere Energie Regeneration";
                    break;
                case 2:
                    _descriptionLabel.Text = "Normale Antriebskosten"+Environment.NewLine+"Normale Energie Regeneration";
                    break; 
                case 3:
                    _descriptionLabel.Text = "Hohe Antriebskosten"+Environment.NewLine+"Geringe Energie Regeneration";
                    break;
            }
            if (_startButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                // SetMap on GameScene must come before SetScene, so the game starts with this map
                // and difficulty. _map is only set through SetMap and stays null if SetMap was
                // never called.
                GameScene scene = SGL.Components.Get<SceneManager>().Get<GameScene>();
                scene.SetMap(_map, _difficultySwitch.Difficulty);
                SGL.Components.Get<SceneManager>().SetScene(scene);
            }
            if (_backButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<LevelScene>());
            }
            // The difficulty switch only plays the click sound here. Its value is read again on
            // each Tick.
            if (_difficultySwitch.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
            }

        }

        public override void Render(IRenderer renderer, float elapsed) {
            UIManager.Render(renderer, elapsed);
        }

        public override void Initialize() {
            _storage = SGL.Components.Get<ContentStorage>();
            _soundManager = SGL.Components.Get<SoundManager>();
            BuildUI();
        }

        public override void LoadContent(ContentManager content) {
            _buttonClick = (Sound) _storage.GetContent("ButtonClick");
        }

        /// <summary>
        /// Called before this scene is shown. The stored map is passed on unchanged when the
        /// mission starts.
        /// </summary>
        public void SetMap(Map map) {
            _map = map;
        }

        private void BuildUI() {
                _difficultySwitch = new DifficultySwitch(UIManager) {
                    Visible = true,
                    Position = new Vector2(145, 150),
                    Size = new UISize(350, 30),

                };
                _descriptionLabel = new Label(UIManager) {
                    Visible = true,
                    Position = new Vector2(145, 210)
                };
                _backButton = new MainMenuButton(UIManager) {
                    Visible = true,
                    Size = new UISize(250, 30),
                    Position = new Vector2(60, 400),
                    Text = "Zurück",
                };
                _startButton = new MainMenuButton(UIManager) {
                    Visible = true,
                    Size = new UISize(250, 30),
                    Position = new Vector2(330, 400),
                    Text = "Mission starten",
                };
        }
    }
}
