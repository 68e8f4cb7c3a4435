/*
 * Exercises SpaceDefender by clicking fixed screen points to walk the menus, reading GameScene's
 * private _player by reflection once a mission starts, and checking drawn strings and texture
 * counts. Unit checks on Enemy, Player, PowerUp, MessageProvider and GameHud cover damage, charge,
 * timing and layout numbers. The static _game holds the latest started MainGame, and Drawn renders
 * it, so Drawn only counts for a test that assigned _game. Click points and tick counts follow the
 * game's layout and delays.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sharpex2D;
using Sharpex2D.Framework;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Media.Sound;
using Sharpex2D.Framework.Rendering;
using SpaceDefender.Core;
using SpaceDefender.Core.Effects;
using SpaceDefender.Core.Hud;
using SpaceDefender.Core.Scenes;
using SpaceDefender.Core.World;
using Xunit;
using Keys = Sharpex2D.Framework.Input.Keys;

namespace Games.Tests
{
    public class SpaceDefenderTests
    {
        private static MainGame _game;

        /// <summary>
        /// A click ends the intro at once.
        /// </summary>
        private static void StartAtMainMenu()
        {
            _game = Engine.Start(new MainGame());
            Engine.Click(5, 5);
        }

        /// <summary>
        /// Spiel starten, the map's button, the difficulty switch clicked as often as asked, then
        /// Mission starten; returns the ship of the started game.
        /// </summary>
        private static Player StartMission(int map, int switchClicks)
        {
            StartAtMainMenu();
            // (320, 215) is Spiel starten in the main menu. Map buttons start at y = 165 and are
            // 50 apart, so map 1 is at 215. (320, 165) is then the difficulty switch, and (455,
            // 415) is Mission starten.
            Engine.Click(320, 215);
            Engine.Click(320, 165 + 50 * map);
            for (var i = 0; i < switchClicks; i++)
            {
                Engine.Click(320, 165);
            }
            Engine.Click(455, 415);
            // Reading the ship from GameScene's private _player means renaming that field breaks
            // every mission test.
            return (Player) typeof(GameScene).GetField("_player", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Engine.Scene);
        }

        private static bool Shows(string part)
        {
            return Engine.Texts(Engine.Scene).Any(text => text.Contains(part));
        }

        private static int Drawn(string texture)
        {
            // Draws are matched by reference to the object ContentStorage holds under that name.
            // The count covers one rendered frame of _game.
            object content = SGL.Components.Get<ContentStorage>().GetContent(texture);
            var renderer = new RecordingRenderer();
            _game.OnRendering(renderer, 16);
            return renderer.Drawn.Count(drawn => drawn.Key == content);
        }

        [Fact]
        public void TheIntroLeadsToTheMainMenuOverMovingComets()
        {
            _game = Engine.Start(new MainGame());
            Assert.IsType<IntroScene>(Engine.Scene);
            // 245 ticks are 3920 ms and still show the intro. 251 ticks, or 4016 ms, show the main
            // menu.
            Engine.Tick(245);
            Assert.IsType<IntroScene>(Engine.Scene);
            Engine.Tick(6);
            Assert.IsType<MainMenuScene>(Engine.Scene);

            object comets = SGL.Components.Get<ContentStorage>().GetContent("Universe_CometsTexture");
            var before = new RecordingRenderer();
            _game.OnRendering(before, 16);
            Engine.Tick();
            var after = new RecordingRenderer();
            _game.OnRendering(after, 16);
            // Compares the first comet draw of each frame. One tick moves it 1 px on both axes.
            Vector2 comet = before.Drawn.First(drawn => drawn.Key == comets).Value;
            Vector2 moved = after.Drawn.First(drawn => drawn.Key == comets).Value;
            Assert.Equal(comet.X + 1, moved.X);
            Assert.Equal(comet.Y + 1, moved.Y);
            Assert.NotEqual(0, Drawn("MouseParticles_ParticleTexture"));
        }

        [Fact]
        public void SettingsTakeEffectAtOnceAndZurueckReturns()
        {
            StartAtMainMenu();
            Engine.Click(320, 265);
            Assert.IsType<GameConfigScene>(Engine.Scene);

            // After the first two toggles, neither mouse particles nor comets are drawn.
            Engine.Click(40, 110);
            Engine.Click(40, 150);
            Assert.Equal(0, Drawn("MouseParticles_ParticleTexture"));
            Assert.Equal(0, Drawn("Universe_CometsTexture"));

            // Reads SGL's private static _window by reflection to check its border style.
            var window = (System.Windows.Forms.Form) typeof(SGL).GetField("_window", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The third toggle switches scaling and borderless mode together, and a second click
            // restores sizable borders.
            Engine.Click(40, 190);
            Assert.True(SGL.Components.Get<GraphicsDevice>().DisplayMode.Scaling);
            Assert.Equal(System.Windows.Forms.FormBorderStyle.None, window.FormBorderStyle);
            Engine.Click(40, 190);
            Assert.False(SGL.Components.Get<GraphicsDevice>().DisplayMode.Scaling);
            Assert.Equal(System.Windows.Forms.FormBorderStyle.Sizable, window.FormBorderStyle);

            Engine.Click(180, 250);
            Assert.Equal(0.75f, SoundManager.Volume, 3);

            Engine.Click(315, 415);
            Assert.IsType<MainMenuScene>(Engine.Scene);
        }

        [Fact]
        public void AMapLeadsToItsDifficultyAndMissionStartenStartsIt()
        {
            StartAtMainMenu();
            Engine.Click(320, 215);
            Assert.IsType<LevelScene>(Engine.Scene);
            Engine.Click(320, 165);
            Assert.IsType<DifficultyScene>(Engine.Scene);
            Engine.Tick();
            Assert.True(Shows("Schwierigkeit: Normal"));
            Assert.True(Shows("Normale Antriebskosten"));

            // Each click on the switch steps Normal to Schwer to Leicht, and each level shows its
            // own drive-cost line.
            Engine.Click(320, 165);
            Assert.True(Shows("Schwierigkeit: Schwer"));
            Assert.True(Shows("Hohe Antriebskosten"));
            Engine.Click(320, 165);
            Assert.True(Shows("Schwierigkeit: Leicht"));
            Assert.True(Shows("Verringerte Antriebskosten"));

            // (185, 415) returns from difficulty to map selection, and (315, 415) goes from there
            // to the main menu.
            Engine.Click(185, 415);
            Assert.IsType<LevelScene>(Engine.Scene);
            Engine.Click(315, 415);
            Assert.IsType<MainMenuScene>(Engine.Scene);

            Engine.Click(320, 215);
            Engine.Click(320, 215);
            Engine.Click(455, 415);
            Assert.IsType<GameScene>(Engine.Scene);
            Assert.True(Shows("Karte: Asteroidenfeld"));
        }

        /// <summary>
        /// Switch clicks 0, 1 and 2 pick Normal, Schwer and Leicht. 13 ticks are 208 ms, just past
        /// the 200 ms after which ChargeRefillsInStepsUpTo100 sees its first refill.
        /// </summary>
        [Theory]
        [InlineData(0, 1.4f)]
        [InlineData(1, 1.1f)]
        [InlineData(2, 1.6f)]
        public void TheMissionRunsAtTheChosenDifficulty(int switchClicks, float refill)
        {
            Player player = StartMission(0, switchClicks);
            Engine.Tick(13);

            Assert.Equal(refill, player.Charge, 3);
        }

        [Fact]
        public void PlayShowsMessagesAndEnemiesCreditsCrystalsAndCompletesTheMission()
        {
            Player player = StartMission(0, 0);
            // 32 ticks are 512 ms: the opening message shows and no scout yet. 160 more, 3072 ms
            // in all, bring the scout and its label. After 60 more, at least one projectile is
            // drawn.
            Engine.Tick(32);
            Assert.True(Shows("Verteidige den Außenposten!"));
            Assert.False(Shows("Späher"));

            Engine.Tick(160);
            Assert.True(Shows("Ein Späher greift an!"));
            Assert.True(Shows("Späher"));
            Engine.Tick(60);
            Assert.NotEqual(0, Drawn("GameProjectile1") + Drawn("GameProjectile2"));

            // 10 damage destroys the scout for 20 crystals, and the next enemy is the Jäger, whose
            // message shows one tick later. 20 damage then ends the mission at 60 crystals, 40
            // more.
            player.EnemyProvider.CurrentEnemy.TakeDamage(10);
            Engine.Tick();
            Assert.True(Shows("Kristalle: 20"));
            Assert.Equal("Jäger", player.EnemyProvider.CurrentEnemy.Name);
            Engine.Tick();
            Assert.True(Shows("Ein Jäger folgt!"));

            player.EnemyProvider.CurrentEnemy.TakeDamage(20);
            Engine.Tick();
            Assert.True(Shows("Mission erfüllt"));
            Assert.True(Shows("Kristalle: 60"));

            Engine.Click(320, 240);
            Assert.IsType<LevelScene>(Engine.Scene);
        }

        [Fact]
        public void ADestroyedShipFailsTheMission()
        {
            Player player = StartMission(1, 0);
            player.TakeDamage(100);
            Engine.Tick();
            Assert.True(Shows("Mission gescheitert"));

            // (320, 240) on the result screen leads back to map selection, after both failure and
            // success.
            Engine.Click(320, 240);
            Assert.IsType<LevelScene>(Engine.Scene);
        }

        [Fact]
        public void AClickInThePlayBandMovesTheShipAndCostsCharge()
        {
            Player player = StartMission(0, 0);
            player.Charge = 50;
            player.ChargeTime = float.MaxValue;
            // A click at y = 450 leaves the ship at x = 30 and the charge at 50 after ten ticks. A
            // click at y = 300 moves it to (40, 230) within nine ticks for 2 charge.
            Engine.Click(300, 450);
            Engine.Tick(10);
            Assert.Equal(30, player.Position.X);
            Assert.Equal(50, player.Charge, 3);

            Engine.Click(300, 300);
            Engine.Tick(9);
            Assert.Equal(40, player.Position.X);
            Assert.Equal(230, player.Position.Y);
            Assert.Equal(48, player.Charge, 3);
        }

        [Fact]
        public void BeendenEndsTheGame()
        {
            StartAtMainMenu();
            Engine.Click(320, 315);

            Assert.True(Engine.IsExiting);
        }

        [Fact]
        public void APowerUpDrawsTheMinionWithAPulsingRing()
        {
            _game = Engine.Start(new MainGame());
            var powerUp = new PowerUp();
            powerUp.SetPosition(new Vector2(100, 100));

            var renderer = new RecordingRenderer();
            // Rendered before and after one 16 ms tick. The minion texture comes first, and the
            // ring grows from 24 to 26 px while its corner moves 1 px up and left, so it stays
            // centred at 112.
            powerUp.Render(renderer);
            powerUp.Tick(16);
            powerUp.Render(renderer);

            Assert.Same(SGL.Components.Get<ContentStorage>().GetContent("GameMinion1"), renderer.Drawn[0].Key);
            Assert.Equal(new Rectangle(100, 100, 24, 24), renderer.Ellipses[0]);
            Assert.Equal(new Rectangle(99, 99, 26, 26), renderer.Ellipses[1]);
        }
    
        [Theory]
        [InlineData(10, 25, 0, 85)]
        [InlineData(10, 10, 0, 100)]
        [InlineData(10, 4, 6, 100)]
        [InlineData(0, 150, 0, 0)]
        public void DamageHitsTheShieldFirstAndSpillsIntoHealth(int shield, int amount, int shieldAfter, int healthAfter)
        {
            Engine.Start(new MainGame());
            var enemy = new Enemy {Shield = shield};
            var player = new Player(2) {Shield = shield};

            // Shield 10 against 25 damage absorbs 10, and health drops by 15 to 85. Equal damage
            // only empties the shield, 4 leaves 6, and 150 against no shield leaves health at 0,
            // not -50.
            enemy.TakeDamage(amount);
            player.TakeDamage(amount);

            Assert.Equal(new[] {shieldAfter, healthAfter}, new[] {enemy.Shield, enemy.Health});
            Assert.Equal(new[] {shieldAfter, healthAfter}, new[] {player.Shield, player.Health});
        }

        [Theory]
        [InlineData(2, 99, 100)]
        [InlineData(4, 0, 0)]
        public void ChargeRefillsInStepsUpTo100(int difficulty, float charge, float refilled)
        {
            Engine.Start(new MainGame());
            var player = new Player(difficulty) {Charge = charge};

            // Refill waits for 200 ms in all: 199 ms change nothing, and the next ms does. At
            // difficulty 2, 99 reaches 100. At difficulty 4, 0 stays 0.
            player.Tick(199);
            Assert.Equal(charge, player.Charge, 3);
            player.Tick(1);
            Assert.Equal(refilled, player.Charge, 3);
        }

        [Fact]
        public void MovingBackCostsHalfAndRunningOutOfChargeDropsTheTarget()
        {
            Player player = StartMission(0, 0);
            player.ChargeTime = float.MaxValue;
            player.Charge = 0.12f;

            Engine.Click(40, 250);
            // After five ticks the charge is 0.07, down 0.05 from 0.12, and the ship is at (29.5,
            // 220).
            Engine.Tick(5);

            Assert.Equal(29.5f, player.Position.X, 3);
            Assert.Equal(220, player.Position.Y, 3);
            Assert.Equal(0.07f, player.Charge, 3);
        }

        [Theory]
        [InlineData(1, 3, 33)]
        [InlineData(5, 0, 0)]
        public void HealthPercentageIsTruncatedAndZeroWithoutMaxHealth(int health, int maxHealth, int percentage)
        {
            Engine.Start(new MainGame());
            var enemy = new Enemy {Health = health, MaxHealth = maxHealth};

            // 1 of 3 is 33.33 percent, truncated to 33. A MaxHealth of 0 gives 0 instead of
            // dividing by zero.
            Assert.Equal(percentage, enemy.HealthPercentage);
        }

        [Fact]
        public void AMessageShowsFromItsTimeForItsDuration()
        {
            var message = new Message {Value = "Achtung", AtGameTime = 1000, Duration = 500};
            var messages = new MessageProvider(new List<Message> {message});

            // 999 is one ms before AtGameTime, so nothing shows. The message starts at 1000 and
            // still shows 250 ms in. Another 250 ms reach the 500 ms Duration and hide it, and
            // AlreadyShowed keeps it hidden afterwards.
            messages.Tick(16, 999);
            Assert.Equal("", Text(messages));
            messages.Tick(16, 1000);
            messages.Tick(250, 1250);
            Assert.Equal("Achtung", Text(messages));
            messages.Tick(250, 1500);
            Assert.Equal("", Text(messages));
            messages.Tick(16, 1516);
            Assert.Equal("", Text(messages));
            Assert.True(message.AlreadyShowed);
        }

        [Theory]
        [InlineData(65.9f, "01:05")]
        [InlineData(754, "12:34")]
        [InlineData(3725, "02:05")]
        public void TheHudShowsTheGameTimeAsMinutesAndSeconds(float seconds, string shown)
        {
            // Minutes and seconds take two digits each, with fractions dropped. 65.9 s is 01:05,
            // and 3725 s (62 min 5 s) shows 02:05, so minutes wrap at 60.
            var hud = new GameHud {GameTime = seconds};
            var renderer = new RecordingRenderer();

            hud.Render(renderer, 16);

            Assert.Contains("Spielzeit: " + shown, renderer.Texts[0]);
        }

        [Fact]
        public void WeaponsFireWhileHeldAndChargeLasts()
        {
            Player player = StartMission(0, 0);
            player.ChargeTime = float.MaxValue;
            player.Charge = 20;
            var keyboard = SGL.Components.Get<Sharpex2D.Framework.Input.InputManager>().Keyboard;

            // Holding D1 for two ticks takes 10 of 20 charge. With 10 left, a tick of D2 takes
            // nothing, but with 12 it takes all 12.
            keyboard.States.Press(Keys.D1);
            Engine.Tick(2);
            keyboard.States.Release(Keys.D1);
            Assert.Equal(10, player.Charge, 3);

            keyboard.States.Press(Keys.D2);
            Engine.Tick();
            keyboard.States.Release(Keys.D2);
            Assert.Equal(10, player.Charge, 3);
            player.Charge = 12;
            Engine.Hit(Keys.D2);
            Engine.Tick();
            Assert.Equal(0, player.Charge, 3);
            Assert.Equal(3, Drawn("GameProjectile1") + Drawn("GameProjectile2"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TwoOverlappingShotsCancelWhereverThePartnerStandsInTheList(bool shotAhead)
        {
            Player player = StartMission(0, 0);
            Engine.Tick(190);
            player.ChargeTime = float.MaxValue;
            player.Charge = 15;
            var keyboard = SGL.Components.Get<Sharpex2D.Framework.Input.InputManager>().Keyboard;
            // With shotAhead, a shot fired six ticks earlier is already in flight. The two shots
            // from holding D1 on consecutive ticks must cancel either way.
            if (shotAhead)
            {
                Engine.Hit(Keys.D1);
                Engine.Tick(6);
            }

            // The second of two shots fired on consecutive ticks moves into the first.
            keyboard.States.Press(Keys.D1);
            Engine.Tick(2);
            keyboard.States.Release(Keys.D1);

            object texture = SGL.Components.Get<ContentStorage>().GetContent("GameProjectile1");
            var renderer = new RecordingRenderer();
            player.EnemyProvider.Render(renderer);
            // Collects the X of each drawn GameProjectile1. None remain without the early shot,
            // and with it only that shot remains, beyond x = 130.
            float[] left = renderer.Drawn.Where(drawn => drawn.Key == texture).Select(drawn => drawn.Value.X).ToArray();
            Assert.Equal(shotAhead ? 1 : 0, left.Length);
            Assert.All(left, x => Assert.True(x > 130));
        }

        [Theory]
        [InlineData(0.5f, 0.5f)]
        [InlineData(-0.3f, -0.5f)]
        public void AnEnemyStepThatWouldPassItsTargetSnapsOntoIt(float x, float y)
        {
            Engine.Start(new MainGame());
            var enemy = new Enemy {Position = new Vector2(100, 100), TargetPosition = new Vector2(100 + x, 100 + y)};

            // The target is less than one step away, so the tick must land exactly on it in both
            // directions.
            enemy.Tick(16);

            Assert.Equal(100 + x, enemy.Position.X, 3);
            Assert.Equal(100 + y, enemy.Position.Y, 3);
        }

        private static string Text(MessageProvider messages)
        {
            var renderer = new RecordingRenderer();
            messages.Render(renderer);
            // Because Texts[0] is read, the asserts above expect Render to draw an empty string
            // while no message is due.
            return renderer.Texts[0];
        }
    }
}
