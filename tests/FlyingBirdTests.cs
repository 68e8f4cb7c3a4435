/*
 * Exercises FlyingBird at three levels: whole runs of Program.Main under Engine.Drive, menu and
 * play flows driven by key presses against the active scene, and direct checks of PipeProvider and
 * Player with a RecordingRenderer. Option.Difficulty and Program.GDI are static, so tests set or
 * reset them around their own use rather than relying on test order. The bird is reached by
 * reflection, and the score is read from the strings a scene draws.
 */
using System.Reflection;
using System.Windows.Forms;
using FlyingBird;
using FlyingBird.Core;
using FlyingBird.Core.Scenes;
using Sharpex2D;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.GDI;
using Sharpex2D.Framework.Rendering.Scene;
using Xunit;
using Keys = Sharpex2D.Framework.Input.Keys;

namespace Games.Tests
{
    public class FlyingBirdTests
    {
        /// <summary>
        /// The title menu after its 500 ms fade-in.
        /// </summary>
        private static void StartAtTitleMenu()
        {
            // The options test expects a first Left to give Easy, which holds only from Normal,
            // and other tests leave Difficulty changed.
            Option.Difficulty = Difficulty.Normal;
            Engine.Start(new FlyingBird.Core.FlyingBird());
            // 40 ticks of 16 ms are 640 ms, past the fade-in.
            Engine.Tick(40);
        }

        [Fact]
        public void StartShowsTheTitleMenuAndBeendenClosesTheWindow()
        {
            string title = null;
            IScene shown = null;
            // Steps fire every 100 ms once the engine has started. The first reads the window
            // title and scene, and five empty steps let about 500 ms pass. Then Up wraps to
            // Beenden and Enter picks it, which ends Program.Main so Drive returns.
            Engine.Drive(() => Program.Main(new string[0]),
                () =>
                {
                    title = Application.OpenForms[0].Text;
                    shown = Engine.Scene;
                },
                () => { }, () => { }, () => { }, () => { }, () => { },
                () => Engine.Hit(Keys.Up),
                () => Engine.Hit(Keys.Enter));

            Assert.Equal("Flying Bird 1.1.300", title);
            Assert.IsType<TitleMenu>(shown);
            Assert.True(Engine.IsExiting);
            Assert.Empty(Application.OpenForms);
        }

        [Fact]
        public void GdiFlagRunsTheGameOnTheGdiRenderer()
        {
            IRenderer renderer = null;
            Engine.Drive(() => Program.Main(new[] {"-gdi"}),
                () => renderer = SGL.Components.Get<IRenderer>(),
                () => SGL.Components.Get<FlyingBird.Core.FlyingBird>().ExitGame());

            Assert.IsType<GdiRenderer>(renderer);
            // Program.GDI is static, so it is cleared before other tests run Program.Main.
            Program.GDI = false;
        }

        /// <summary>
        /// The menu has four entries with Beenden last. Four Downs go 0, 1, 2, 3, 0 and land on the
        /// game again. Index 3 is left to the exit tests.
        /// </summary>
        [Theory]
        [InlineData(0, typeof(MainScene))]
        [InlineData(1, typeof(OptionScene))]
        [InlineData(2, typeof(CreditScene))]
        [InlineData(4, typeof(MainScene))]
        public void DownMovesTheArrowWithWrapAroundAndEnterPicks(int downs, System.Type picked)
        {
            StartAtTitleMenu();
            for (var i = 0; i < downs; i++)
            {
                Engine.Press(Keys.Down);
            }
            Engine.Press(Keys.Enter);

            Assert.IsType(picked, Engine.Scene);
        }

        [Fact]
        public void UpFromTheFirstEntryWrapsToBeenden()
        {
            StartAtTitleMenu();
            Engine.Press(Keys.Up);
            Engine.Press(Keys.Enter);

            Assert.True(Engine.IsExiting);
        }

        [Fact]
        public void OptionsCycleTheDifficultyWithWrapAroundAndEscapeReturns()
        {
            StartAtTitleMenu();
            Engine.Press(Keys.Down);
            Engine.Press(Keys.Enter);

            // Left steps Normal to Easy, then wraps to Hard. Right wraps Hard back to Easy, so the
            // cycle order is Easy, Normal, Hard.
            Engine.Press(Keys.Left);
            Assert.Equal(Difficulty.Easy, Option.Difficulty);
            Engine.Press(Keys.Left);
            Assert.Equal(Difficulty.Hard, Option.Difficulty);
            Assert.Contains("Schwierigkeit: <Hard>", Engine.Texts(Engine.Scene));
            Engine.Press(Keys.Right);
            Assert.Equal(Difficulty.Easy, Option.Difficulty);

            Engine.Press(Keys.Escape);
            Assert.IsType<TitleMenu>(Engine.Scene);
        }

        [Fact]
        public void CreditsShowTheVersionAndEscapeReturns()
        {
            StartAtTitleMenu();
            Engine.Press(Keys.Down);
            Engine.Press(Keys.Down);
            Engine.Press(Keys.Enter);

            Assert.Contains("Flying Bird 1.1.300", Engine.Texts(Engine.Scene));
            Engine.Press(Keys.Escape);
            Assert.IsType<TitleMenu>(Engine.Scene);
        }

        [Fact]
        public void PlayScoresPassedPairsEndsOnAPipeAndStartsAgainAtZero()
        {
            StartAtTitleMenu();
            Engine.Press(Keys.Enter);
            IScene scene = Engine.Scene;
            // Reads the bird from the private _player field by reflection. Renaming that field
            // breaks this test.
            var player = (Player) typeof(MainScene).GetField("_player", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(scene);
            Assert.Contains("Punkte: 0", Engine.Texts(scene));

            Engine.Press(Keys.Space);
            Assert.True(player.Velocity.Y < 0);

            // Far right of the pipes, the bird lets the first pair pass.
            while (!Engine.Texts(scene).Contains("Punkte: 1"))
            {
                // Resetting the position each tick keeps gravity from taking the bird out of view
                // while it sits right of the pipes. The loop ends only when the score text shows
                // 1.
                player.Position = new Vector2(1000, 200);
                Engine.Tick();
            }

            // Held at the top of the view, it hits the next top pipe.
            for (var i = 0; i < 200 && !Engine.Texts(scene).Contains("Spiel vorbei! Punkte: 1"); i++)
            {
                // Capped at 200 ticks. The assertion below fails if no collision shows by then,
                // and the score must still be 1.
                player.Position = new Vector2(150, 0);
                Engine.Tick();
            }
            Assert.Contains("Spiel vorbei! Punkte: 1", Engine.Texts(scene));

            Engine.Press(Keys.Escape);
            Assert.IsType<TitleMenu>(Engine.Scene);
            Engine.Press(Keys.Enter);
            // These reads use the earlier scene reference, so they expect the same MainScene
            // instance to be reused and reset to zero, with no game-over text.
            Assert.Contains("Punkte: 0", Engine.Texts(scene));
            Assert.DoesNotContain("Spiel vorbei! Punkte: 0", Engine.Texts(scene));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(20)]
        public void LeavingTheViewEndsTheRun(int ticksPerFlap)
        {
            StartAtTitleMenu();
            Engine.Press(Keys.Enter);

            for (var i = 0; i < 150; i++)
            {
                // The ticksPerFlap > 0 check comes first, so i % 0 never runs. A value of 0 never
                // flaps, and 20 flaps at i = 0, 20, … 140, which is eight flaps in 150 ticks (2.4
                // s).
                if (ticksPerFlap > 0 && i % ticksPerFlap == 0)
                {
                    Engine.Hit(Keys.Space);
                }
                Engine.Tick();
            }

            Assert.Contains("Spiel vorbei! Punkte: 0", Engine.Texts(Engine.Scene));
        }
    
        [Theory]
        [InlineData(Difficulty.Easy, 1800, 2f, 130)]
        [InlineData(Difficulty.Normal, 1500, 2.9f, 120)]
        [InlineData(Difficulty.Hard, 1200, 3.5f, 110)]
        public void ResetLoadsTheIntervalSpeedAndGapOfTheDifficulty(Difficulty difficulty, float interval, float speed,
            float gap)
        {
            Option.Difficulty = difficulty;
            var pipes = new PipeProvider(new Player());
            pipes.Reset();

            // One ms short of the interval nothing is drawn. The final ms spawns the first pair,
            // which has already moved one step: on Normal it is at 650 - 2.9 = 647.1. Tick(0) then
            // moves it to 644.2, so each tick moves it by the speed whatever the elapsed time.
            pipes.Tick(interval - 1);
            Assert.Empty(Draw(pipes));
            pipes.Tick(1);
            Rectangle[] first = Draw(pipes);
            pipes.Tick(0);
            Rectangle[] second = Draw(pipes);

            Assert.Equal(650 - speed, first[0].X, 3);
            Assert.Equal(speed, first[0].X - second[0].X, 3);
            Assert.Equal(gap, first[1].Y - 26 - (first[0].Height + 26), 3);
            Assert.Equal(480, first[1].Y + first[1].Height, 3);
        }

        [Fact]
        public void APairScoresOnceWhenItReachesX170()
        {
            Option.Difficulty = Difficulty.Hard;
            var pipes = new PipeProvider(new Player {Position = new Vector2(1000, 200)});
            pipes.Reset();
            // On Hard the spawning tick leaves the pair at 646.5. After 136 more steps of 3.5 it
            // is at 170.5, not yet scored, and the next step takes it to 167, past 170. The
            // remaining 99 steps must not add a second point.
            pipes.Tick(1200);

            for (var i = 0; i < 136; i++)
            {
                pipes.Tick(0);
            }
            Assert.Equal(0, pipes.Score);
            for (var i = 0; i < 100; i++)
            {
                pipes.Tick(0);
            }
            Assert.Equal(1, pipes.Score);
            Assert.False(pipes.IsCollided);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(447)]
        public void TouchingTheTopOrBottomPipeCollidesAndDoesNotScore(float y)
        {
            Option.Difficulty = Difficulty.Hard;
            // x = 150 lies in the pair's path: 200 steps of 3.5 take it from 646.5 to -53.5, past
            // the bird at the top edge or at y = 447.
            var pipes = new PipeProvider(new Player {Position = new Vector2(150, y)});
            pipes.Reset();
            pipes.Tick(1200);

            for (var i = 0; i < 200; i++)
            {
                pipes.Tick(0);
            }

            Assert.True(pipes.IsCollided);
            Assert.Equal(0, pipes.Score);
        }

        [Fact]
        public void GravityAddsToTheFallAndUpFlaps()
        {
            var player = new Player();
            player.Tick(1000);
            Assert.Equal(9.81f, player.Velocity.Y, 3);
            Assert.Equal(219.81f, player.Position.Y, 3);

            // Up gives a velocity of -4.2. Tick(0) adds no gravity but still moves the bird by
            // that velocity: 219.81 - 4.2 = 215.61.
            player.Up();
            player.Tick(0);
            Assert.Equal(-4.2f, player.Velocity.Y, 3);
            Assert.Equal(215.61f, player.Position.Y, 3);
        }

        [Theory]
        [InlineData(0.3f)]
        [InlineData(-0.3f)]
        public void TheBirdIsDrawnAtAVerticalSpeedOf0Point3(float speed)
        {
            var player = new Player {Velocity = new Vector2(0, speed)};
            var renderer = new RecordingRenderer();

            player.Render(renderer);

            Assert.Single(renderer.Drawn);
        }

        private static Rectangle[] Draw(PipeProvider pipes)
        {
            var renderer = new RecordingRenderer();
            pipes.Render(renderer);
            // Returns stretched rectangles in draw order. The difficulty test reads [0] as the
            // upper pipe and [1] as the lower.
            return renderer.Stretched.ToArray();
        }
    }
}
