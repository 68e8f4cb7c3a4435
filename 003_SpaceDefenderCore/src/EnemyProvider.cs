/*
 * Runs one level's enemy battle. The constructor gives the map's enemies textures and full health
 * and shield, Tick advances the fight each frame, and Render draws the current enemy's bars, the
 * enemy and every projectile. Tick waits for the map's StartBattleAt, then takes the enemies in
 * list order. It moves the current enemy, fires player shots from keys 1 and 2, fires enemy shots
 * on a timer and resolves collisions in one shared projectile list. When the current enemy's
 * Health reads 0, its Money goes to the GameScene and the next enemy follows; after the last one
 * LevelCompleted is set and Tick stops.
 */
namespace SpaceDefender.Core
{
    using System.Collections.Generic;

    using Sharpex2D;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Common.Randomization;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Input;

    using SpaceDefender.Core.World;
    using SpaceDefender.Core.Scenes;
    using Sharpex2D.Framework.Rendering.Scene;

    public class EnemyProvider
    {
        private Enemy _currentEnemy;
        private readonly Player _player;
        private readonly Map _map;
        private readonly DirectXPen _pen;
        private readonly DirectXFont _font;

        private readonly List<Enemy> _enemies;
        /// <summary>
        /// _elapsed only accumulates until it reaches the map's StartBattleAt and is not advanced
        /// after that.
        /// </summary>
        private float _elapsed;
        private bool _battleStarted;

        private readonly List<Projectile> _projectiles;
        private readonly InputManager _input;
        private readonly DirectXTexture _lightProjectileTexture;
        private readonly DirectXTexture _heavyProjectileTexture;

        /// <summary>
        /// Index into _enemies of the current enemy; it passes the last index when the level is
        /// completed.
        /// </summary>
        private int _index;

        private readonly GameScene _game;
        private float _shootTimer;

        private readonly GameRandom _random;

        private float _movementTimer;

        private bool _levelCompleted;
        private bool _levelFailed;

        public Enemy CurrentEnemy { get { return _currentEnemy; } }

        public bool LevelCompleted { get { return _levelCompleted; } set { _levelCompleted = value; } }
        public bool LevelFailed { get { return _levelFailed; } set { _levelFailed = value; } }

        public EnemyProvider(Player player, Map map)
        {
            _player = player;
            _index = 0;

            // Requires a GameScene registered in the SceneManager; MainGame adds it in
            // OnLoadContent, so a provider can only be built after that.
            _game = SGL.Components.Get<SceneManager>().Get<GameScene>();
            _map = map;
            var content = SGL.Components.Get<ContentStorage>();

            _pen = new DirectXPen(Color.White, 1);
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 11f });

            _enemies = new List<Enemy>();
            _projectiles = new List<Projectile>();

            _input = SGL.Components.Get<InputManager>();
            _random = new GameRandom();

            // The order of _map.Enemies is the fight order. TextureType 1, 2 and 3 pick GameEnemy1
            // to GameEnemy3, and any other value falls back to GameEnemy1.
            foreach (var enemy in _map.Enemies)
            {
                switch (enemy.TextureType)
                {
                    case 1:
                        enemy.Texture = (DirectXTexture)content.GetContent("GameEnemy1");
                        break;
                    case 2:
                        enemy.Texture = (DirectXTexture)content.GetContent("GameEnemy2");
                        break;
                    case 3:
                        enemy.Texture = (DirectXTexture)content.GetContent("GameEnemy3");
                        break;
                    default:
                        enemy.Texture = (DirectXTexture)content.GetContent("GameEnemy1");
                        break;
                }
                // Size and half height come from the texture, so collision boxes and shot spawn
                // heights match the drawn sprite.
                enemy.Size = new Vector2(enemy.Texture.Width, enemy.Texture.Height);
                enemy.SizeYDividedTwo = enemy.Texture.Height / 2;

                enemy.Health = enemy.MaxHealth;
                enemy.Shield = enemy.MaxShield;

                _enemies.Add(enemy);
            }

            _lightProjectileTexture = (DirectXTexture)content.GetContent("GameProjectile1");
            _heavyProjectileTexture = (DirectXTexture)content.GetContent("GameProjectile2");
        }

        public void Tick(float elapsed)
        {
            // Once completed, Tick does nothing more, so the last enemy and the remaining
            // projectiles stay where they are while Render keeps drawing them.
            if (LevelCompleted)
                return;

            // The tick that brings _elapsed up to StartBattleAt does not start the battle yet; the
            // next tick does.
            if (_elapsed < _map.StartBattleAt)
                _elapsed += elapsed;
            else
            {
                // _battleStarted makes sure the first enemy is set only once, so the enemy chosen
                // later by _index is not reset to _enemies[0].
                if (!_battleStarted)
                {
                    _battleStarted = true;
                    _currentEnemy = _enemies[0];
                }
            }

            // Until the battle starts _currentEnemy is null, so enemy movement, enemy fire and all
            // projectile collisions are skipped, while player shots still spawn and move.
            if (_currentEnemy != null)
            {
                _movementTimer += elapsed;
                // Each time the timer passes 500 a new target is drawn. Each pass may,
                // independently, aim at the player's Y (10%), a random Y (10%) or a random X
                // (20%), and the second Y pick overrides the first. The do-while redraws until the
                // target rectangle no longer overlaps the player, so a target that is already
                // clear may stay unchanged.
                if (_movementTimer > 500)
                {
                    do
                    {
                        if (_random.NextBoolean(0.1f))
                        {
                            _currentEnemy.TargetPosition.Y = _player.Position.Y;
                        }
                        if (_random.NextBoolean(0.1f))
                        {
                            _currentEnemy.TargetPosition.Y = _random.Next(81, 370);
                        }
                        if (_random.NextBoolean(0.2f))
                        {
                            _currentEnemy.TargetPosition.X = _random.Next(350, 550);
                        }
                    }
                    while (new Rectangle(_currentEnemy.TargetPosition, _currentEnemy.Size)
                        .Intersects(new Rectangle(_player.Position, _player.Size)));
                    // Resetting to 0 discards whatever the timer had gone past 500.
                    _movementTimer = 0;
                }

                _currentEnemy.Tick(elapsed);
            }

            // IsKeyDown fires on every tick the key is held, as long as charge lasts. Both keys
            // can fire in the same tick: with Charge 20, a light shot leaves 15 and a heavy shot
            // then leaves 3.
            if (_input.Keyboard.IsKeyDown(Keys.D1) && _player.Charge >= 5f)
            {
                // Player shots start 2 units inside the ship's right edge, at its vertical middle.
                _projectiles.Add(new Projectile
                {
                    Texture = _lightProjectileTexture,
                    Damage = (int)_player.Damage,
                    Position = new Vector2(_player.Position.X + _player.Size.X - 2f, _player.Position.Y + _player.SizeYDividedTwo),
                    Speed = 5f,
                    Size = new Vector2(8, 3)
                });
                _player.Charge -= 5f;
            }
            if (_input.Keyboard.IsKeyDown(Keys.D2) && _player.Charge >= 12f)
            {
                // The cast applies before the multiply: a Damage of 2.7 gives (int)2.7 * 3 = 6.
                _projectiles.Add(new Projectile
                {
                    Texture = _heavyProjectileTexture,
                    Damage = (int)_player.Damage * 3,
                    Position = new Vector2(_player.Position.X + _player.Size.X - 2f, _player.Position.Y + _player.SizeYDividedTwo),
                    Speed = 3f,
                    Size = new Vector2(15, 4)
                });
                _player.Charge -= 12f;
            }

            if (_currentEnemy != null)
            {
                _shootTimer += elapsed;
                // One enemy shot each time the timer passes 900: 80% light, 20% heavy with triple
                // damage and lower speed. The negative Speed sends it the opposite way from player
                // shots.
                if (_shootTimer > 900)
                {
                    _shootTimer = 0;

                    if (_random.NextBoolean(0.8f))
                    {
                        // Enemy shots spawn 2 units inside the enemy's left edge at its vertical
                        // middle, and FromEnemy keeps them from counting as hits on the enemy.
                        _projectiles.Add(new Projectile
                        {
                            Texture = _lightProjectileTexture,
                            Damage = _currentEnemy.Damage,
                            Position = new Vector2(_currentEnemy.Position.X + 2, _currentEnemy.Position.Y + _currentEnemy.SizeYDividedTwo),
                            Speed = -5f,
                            FromEnemy = true,
                            Size = new Vector2(8, 3)
                        });
                    }
                    else
                    {
                        _projectiles.Add(new Projectile
                        {
                            Texture = _heavyProjectileTexture,
                            Damage = _currentEnemy.Damage * 3,
                            Position = new Vector2(_currentEnemy.Position.X + 2, _currentEnemy.Position.Y + _currentEnemy.SizeYDividedTwo),
                            Speed = -3f,
                            FromEnemy = true,
                            Size = new Vector2(15, 4)
                        });
                    }
                }
            }

            // i is adjusted after every removal below, so that the loop's i++ lands on the next
            // projectile that has not been visited.
            for (int i = 0; i < _projectiles.Count; i++)
            {
                var projectile = _projectiles[i];
                projectile.Tick(elapsed);

                if (_currentEnemy != null)
                {
                    bool removed = false;
                    // Two overlapping projectiles cancel each other. Removing index i first shifts
                    // the later items down, so a partner after i is removed at j - 1, one before it
                    // at j.
                    for (int j = 0; j <= _projectiles.Count - 1; j++)
                    {
                        var other = _projectiles[j];
                        if (j != i)
                        {
                            if (new Rectangle(projectile.Position, projectile.Size).Intersects(new Rectangle(other.Position, other.Size)))
                            {
                                removed = true;
                                _projectiles.RemoveAt(i);
                                _projectiles.RemoveAt(j > i ? j - 1 : j);
                                // Example: with i = 3 and j = 5, the code removes 3, then 4 (the
                                // old 5), and sets i to 2, so i++ reaches 3, which now holds the
                                // old 4. With j = 1, i becomes 1 and the next pass visits index 2,
                                // again the old 4.
                                i -= j > i ? 1 : 2;
                                break;
                            }
                        }
                    }

                    if (removed)
                        continue;


                    // Only player shots hurt the enemy. Setting Hitted makes the player check
                    // below fail for the same projectile, so it is not removed a second time after
                    // i has already been moved back.
                    if (new Rectangle(projectile.Position, projectile.Size).Intersects(new Rectangle(_currentEnemy.Position, _currentEnemy.Size))
                        && !projectile.Hitted && !projectile.FromEnemy)
                    {
                        _currentEnemy.TakeDamage(projectile.Damage);
                        projectile.Hitted = true;
                        _projectiles.RemoveAt(i);
                        i--;
                    }

                    if (new Rectangle(projectile.Position, projectile.Size).Intersects(new Rectangle(_player.Position, _player.Size))
                        && !projectile.Hitted && projectile.FromEnemy)
                    {
                        _player.TakeDamage(projectile.Damage);
                        projectile.Hitted = true;
                        _projectiles.RemoveAt(i);
                        i--;
                    }
                }
            }

            if (_currentEnemy != null)
            {
                // An exact comparison with 0: the reward is paid and the index advanced in the
                // tick where Health reads 0. After the last enemy, _currentEnemy is left pointing
                // at it.
                if (_currentEnemy.Health == 0)
                {
                    _game.AddMoney(_currentEnemy.Money);

                    _index++;
                    if (_index > _enemies.Count - 1)
                    {
                        LevelCompleted = true;
                    }
                    else
                    {
                        _currentEnemy = _enemies[_index];
                    }
                }
            }

            // LevelFailed is set, but Tick keeps running; only LevelCompleted stops it.
            if (_player.Health == 0)
            {
                LevelFailed = true;
            }
        }

        public void Render(IRenderer renderer)
        {
            if (_currentEnemy != null)
            {
                // The outline spans x 150 to 590, and the name is right-aligned to 590, its right
                // edge.
                renderer.DrawRectangle(_pen, new Rectangle(150f, 32f, 440f, 15f));

                float nameX = 590 - renderer.MeasureString(_currentEnemy.Name, _font).X;
                renderer.DrawString(_currentEnemy.Name, _font, new Vector2(nameX, 11f), Color.White);

                // The fills are 438 wide inside the outline's 1-unit border, so a HealthPercentage
                // of 50 gives 219. The shield bar is drawn second and covers the health bar where
                // the two overlap.
                renderer.FillRectangle(Color.Red, new Rectangle(151f, 33f, 438 * _currentEnemy.HealthPercentage / 100, 13f));
                renderer.FillRectangle(Color.White, new Rectangle(151f, 33f, 438 * _currentEnemy.ShieldPercentage / 100, 13f));

                _currentEnemy.Render(renderer);
            }
            // Projectiles are drawn after the enemy, so they appear on top of it.
            for (int i = 0; i < _projectiles.Count; i++)
            {
                _projectiles[i].Render(renderer, 0f);
            }
        }
    }
}
