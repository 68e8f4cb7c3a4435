/*
 * Plays one map from SetMap on. Each Tick adds the elapsed milliseconds to the world time and
 * advances the player, the enemies and the messages. It queues an enemy's appear message when the
 * current enemy changes, and copies time, health, shield and charge to the HUDs. Once the
 * EnemyProvider reports the level completed or failed, nothing advances and a left click returns
 * to the LevelScene, while Render lays the result over the frozen scene. SetMap must run before
 * the first Tick or Render, since both use the objects it creates.
 */
namespace SpaceDefender.Core.Scenes {
    using System.Collections.Generic;
    using Sharpex2D.Framework.Content;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Rendering.Scene;
    using Effects;
    using Hud;
    using World;
    using Sharpex2D;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;

    /// <summary>
    /// Plays a map: the ship against the map's enemies, with its messages and both HUDs, until the
    /// mission is fulfilled or failed; a click then returns to the level choice.
    /// </summary>
    public class GameScene : Scene {
        private Player _player;
        private EnemyProvider _enemyProvider;
        private MessageProvider _messageProvider;
        private GameHud _gameHud;
        private PlayerHud _playerHud;

        /// <summary>
        /// Game time in milliseconds since SetMap.
        /// </summary>
        private float _worldTime;
        /// <summary>
        /// The enemy last seen from the provider; a difference from it marks a new enemy. It is
        /// null after SetMap, so the first enemy also counts as new.
        /// </summary>
        private Enemy _currentEnemy;

        private InputManager _input;
        private DirectXFont _font;

        /// <summary>
        /// Starts the map anew; difficulty 1 to 3 is the player's.
        /// </summary>
        public void SetMap(Map map, int difficulty) {
            _player = new Player(difficulty);
            _enemyProvider = new EnemyProvider(_player, map);
            // The player and the provider refer to each other, so the link is set right after both
            // exist.
            _player.EnemyProvider = _enemyProvider;
            // A copy, so the appear messages added during play stay out of the map.
            _messageProvider = new MessageProvider(new List<Message>(map.Messages));
            _gameHud = new GameHud { MapTitle = map.Title };
            _playerHud = new PlayerHud();
            _worldTime = 0;
            _currentEnemy = null;
        }

        /// <summary>
        /// Money is held on the game HUD, so each SetMap, which makes a new HUD, starts from that
        /// new HUD's money.
        /// </summary>
        public void AddMoney(int amount) {
            _gameHud.Money += (uint) amount;
        }

        public override void Tick(float elapsed) {
            if (_enemyProvider.LevelCompleted || _enemyProvider.LevelFailed) {
                if (_input.Mouse.IsButtonPressed(MouseButtons.Left)) {
                    SGL.Components.Get<SceneManager>().SetScene(SGL.Components.Get<SceneManager>().Get<LevelScene>());
                }
                return;
            }

            _worldTime += elapsed;
            _player.Tick(elapsed);
            _enemyProvider.Tick(elapsed);
            _messageProvider.Tick(elapsed, _worldTime);

            if (_enemyProvider.CurrentEnemy != _currentEnemy) {
                _currentEnemy = _enemyProvider.CurrentEnemy;
                if (!string.IsNullOrEmpty(_currentEnemy.AppearMessage)) {
                    _messageProvider.AddMsg(new Message {
                        Value = _currentEnemy.AppearMessage, AtGameTime = _worldTime, Duration = 3000
                    });
                }
            }

            // The HUD shows seconds: 4500 ms of world time become 4.5.
            _gameHud.GameTime = _worldTime / 1000;
            _playerHud.Health = (uint) _player.Health;
            _playerHud.Shield = (uint) _player.Shield;
            _playerHud.Charge = (uint) _player.Charge;
        }

        public override void Render(IRenderer renderer, float elapsed) {
            _player.Render(renderer, elapsed);
            _enemyProvider.Render(renderer);
            _messageProvider.Render(renderer);
            _gameHud.Render(renderer, elapsed);
            _playerHud.Render(renderer);

            if (_enemyProvider.LevelCompleted || _enemyProvider.LevelFailed) {
                string result = _enemyProvider.LevelCompleted ? "Mission erfüllt" : "Mission gescheitert";
                // The result line is centred on x = 320 and drawn after the HUDs, on top of them.
                renderer.DrawString(result, _font,
                    new Vector2(320 - renderer.MeasureString(result, _font).X / 2, 200), Color.White);
            }
        }

        public override void Initialize() {
            _input = SGL.Components.Get<InputManager>();
        }

        public override void LoadContent(ContentManager content) {
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 30f });
        }
    }
}
