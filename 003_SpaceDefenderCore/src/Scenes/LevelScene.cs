/*
 * Lists the maps to play. Initialize takes the storage and sound manager, then builds the maps and
 * one button per map. LoadContent then reads the click sound from that storage, so Initialize must
 * come first. Each Tick updates the UI; on a left click on a map button it plays the click, hands
 * that map to the DifficultyScene and switches to it. The back button leads to the MainMenuScene
 * the same way.
 */
namespace SpaceDefender.Core.Scenes {
    using System.Collections.Generic;
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.Scene;
    using Sharpex2D.Framework.UI;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Media.Sound;
    using UI;
    using World;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;

    /// <summary>
    /// A button per map, which leads to the map's difficulty choice, and one back to the main menu.
    /// </summary>
    public class LevelScene : Scene {
        /// <summary>
        /// Filled in the order of _maps, so button i belongs to map i; Tick relies on this index
        /// match.
        /// </summary>
        private readonly List<MainMenuButton> _mapButtons = new List<MainMenuButton>();
        private MainMenuButton _backButton;

        private List<Map> _maps;

        private SoundManager _soundManager;
        private ContentStorage _storage;

        private Sound _buttonClick;

        public override void Tick(float elapsed) {
            UIManager.Tick(elapsed);
            // The loop runs over the map count and indexes the buttons with the same i. This holds
            // as long as BuildUI made one button per map.
            for (int i = 0; i < _maps.Count; i++) {
                if (_mapButtons[i].IsMouseDown(MouseButtons.Left)) {
                    _soundManager.Play(_buttonClick);
                    DifficultyScene scene = SGL.Components.Get<SceneManager>().Get<DifficultyScene>();
                    scene.SetMap(_maps[i]);
                    SGL.Components.Get<SceneManager>().SetScene(scene);
                }
            }
            if (_backButton.IsMouseDown(MouseButtons.Left)) {
                _soundManager.Play(_buttonClick);
                SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<MainMenuScene>());
            }
        }

        public override void Render(IRenderer renderer, float elapsed) {
            UIManager.Render(renderer, elapsed);
        }

        /// <summary>
        /// The maps hold enemies, which need the loaded textures, so they are made here.
        /// </summary>
        public override void Initialize() {
            _storage = SGL.Components.Get<ContentStorage>();
            _soundManager = SGL.Components.Get<SoundManager>();
            _maps = CreateMaps();
            BuildUI();
        }

        public override void LoadContent(ContentManager content) {
            _buttonClick = (Sound) _storage.GetContent("ButtonClick");
        }

        /// <summary>
        /// Times are in milliseconds of game time.
        /// </summary>
        private static List<Map> CreateMaps() {
            // Two maps. The first starts its battle at 3000 ms and shows its message at 500 ms for
            // 2000 ms, before the battle begins. The second starts at 4000 ms, with its message at
            // 1000 ms for 2500 ms.
            return new List<Map> {
                new Map {
                    Title = "Außenposten",
                    StartBattleAt = 3000,
                    Enemies = new List<Enemy> {
                        new Enemy {
                            // GameScene shows each enemy's AppearMessage when that enemy becomes
                            // the current one.
                            Name = "Späher", MaxHealth = 10, MaxShield = 0, Damage = 2, Speed = 1f,
                            TextureType = 1, Money = 20, AppearMessage = "Ein Späher greift an!"
                        },
                        new Enemy {
                            Name = "Jäger", MaxHealth = 15, MaxShield = 5, Damage = 3, Speed = 1.5f,
                            TextureType = 2, Money = 40, AppearMessage = "Ein Jäger folgt!"
                        }
                    },
                    Messages = new List<Message> {
                        new Message { Value = "Verteidige den Außenposten!", AtGameTime = 500, Duration = 2000 }
                    }
                },
                new Map {
                    Title = "Asteroidenfeld",
                    StartBattleAt = 4000,
                    Enemies = new List<Enemy> {
                        new Enemy {
                            Name = "Zerstörer", MaxHealth = 30, MaxShield = 20, Damage = 5, Speed = 1f,
                            TextureType = 3, Money = 100, AppearMessage = "Der Zerstörer erscheint!"
                        }
                    },
                    Messages = new List<Message> {
                        new Message { Value = "Achtung, ein schweres Schiff naht!", AtGameTime = 1000, Duration = 2500 }
                    }
                }
            };
        }

        private void BuildUI() {
            for (int i = 0; i < _maps.Count; i++) {
                // Buttons stack 50 px apart from y = 150: map 0 sits at 150 and map 1 at 200, so a
                // third map would sit at 250.
                _mapButtons.Add(new MainMenuButton(UIManager) {
                    Visible = true,
                    Size = new UISize(250, 30),
                    Position = new Vector2(195, 150 + i * 50),
                    Text = _maps[i].Title,
                });
            }
            // The back button stays at y = 400 whatever the number of maps.
            _backButton = new MainMenuButton(UIManager) {
                Visible = true,
                Size = new UISize(250, 30),
                Position = new Vector2(190, 400),
                Text = "Zurück",
            };
        }
    }
}
