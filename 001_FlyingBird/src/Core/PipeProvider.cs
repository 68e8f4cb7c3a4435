/*
 * Spawns, moves, draws and scores pairs of pipes and flags when the bird touches one. Reset must
 * run before the first Tick, because it loads the spawn interval, speed and gap size for
 * Option.Difficulty. Until then all three are zero, so a pair would spawn on every tick and none
 * would move. Acquire loads the three textures that Render draws. Tick reads the bird's position
 * on each call through the Player object handed to the constructor. Tick only ever sets IsCollided
 * to true, so it stays set until Reset.
 */
using System.Collections.Generic;
using Sharpex2D.Framework;
using Sharpex2D.Framework.Common.Randomization;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;

namespace FlyingBird.Core
{
    public class PipeProvider
    {
        private ITexture _pipe;
        private ITexture _bot, _top;

        private readonly List<PipePair> _pipes;


        private float _spawnInterval;
        private float _spawnTimer;
        private readonly GameRandom _random;
        private readonly Player _player;
        private float _pipeSpeed;
        private float _gatewaySize;

        public PipeProvider(Player player)
        {
            _pipes = new List<PipePair>();
            _random = new GameRandom();
            _player = player;
            Score = 0;
        }

        /// <summary>
        /// elapsed is added to a timer compared with _spawnInterval, so both use one time unit
        /// (Easy waits 1800). Pipes, however, move a fixed _pipeSpeed per call, so their on-screen
        /// speed depends on how often Tick runs.
        /// </summary>
        public void Tick(float elapsed)
        {
            _spawnTimer += elapsed;

            // Resetting to zero drops any overshoot, so intervals drift slightly longer than
            // _spawnInterval.
            if (_spawnTimer >= _spawnInterval)
            {
                _spawnTimer = 0;
                var pair = new PipePair {GatewaySize = _gatewaySize};
                pair.SetTopPipe(_random.Next(30, 210));
                // New pairs enter at x 650 and then only move left.
                pair.Position = new Vector2(650,0);
                _pipes.Add(pair);
            }

            // Pairs are not removed during play. Once past x -80 they stay in the list but are
            // skipped here and in Render, until Reset clears the list.
            foreach (var pipePair in _pipes)
            {
                if (pipePair.Position.X > -80)
                {
                    pipePair.Position.X -= _pipeSpeed;
                    // The bird's hit box is a fixed 46 by 33 rectangle at its position.
                    var birdBounds = new Rectangle(_player.Position.X,_player.Position.Y,46,33);

                    // The top box is 53 wide and runs from y 0 down to TopPipeHeight plus 26,
                    // which also covers the cap that Render draws under the top pipe body.
                    if (birdBounds.Intersects(new Rectangle(pipePair.Position.X, 0, 53, pipePair.TopPipeHeight + 26)))
                    {
                        IsCollided = true;
                    }

                    // The bottom box starts 26 above BottomPipeY, which covers the cap Render
                    // draws there.
                    if (birdBounds.Intersects(new Rectangle(pipePair.Position.X, pipePair.BottomPipeY - 26, 53, pipePair.BottomPipeHeight + 26)))
                    {
                        IsCollided = true;
                    }

                    // The bird starts at x 150, so a pair scores once its left edge reaches 170.
                    // AlreadyScored stops it counting twice, and no points are added after a
                    // collision. On Normal, a pair travels from 650 to 170 (480 units) at 2.9 per
                    // tick, so it scores after about 166 ticks.
                    if (!IsCollided && pipePair.Position.X <= 170 && !pipePair.AlreadyScored)
                    {
                        Score++;
                        pipePair.AlreadyScored = true;
                    }
                }
            }
        }

        public void Render(IRenderer renderer)
        {
            for (int i = 0; i < _pipes.Count; i++)
            {
                var pipePair = _pipes[i];
                if (pipePair.Position.X > -80)
                {
                    // Each pipe is a body texture stretched to its height, plus a cap drawn 2 to
                    // the left so it overhangs the 53-wide body.
                    renderer.DrawTexture(_pipe,new Rectangle(pipePair.Position.X,pipePair.Position.Y,53,pipePair.TopPipeHeight),Color.White);

                    renderer.DrawTexture(_top, new Vector2(pipePair.Position.X - 2, pipePair.Position.Y + pipePair.TopPipeHeight), Color.White);

                    renderer.DrawTexture(_pipe, new Rectangle(pipePair.Position.X, pipePair.BottomPipeY, 53, pipePair.BottomPipeHeight), Color.White);

                    renderer.DrawTexture(_bot, new Vector2(pipePair.Position.X - 2, pipePair.BottomPipeY - 26), Color.White);
                }
            }
        }

        public void Acquire()
        {
            _pipe = (ITexture)Sharpex2D.Framework.Content.ContentStorage.GetContent("pipe");
            _bot = (ITexture)Sharpex2D.Framework.Content.ContentStorage.GetContent("pipebot");
            _top = (ITexture) Sharpex2D.Framework.Content.ContentStorage.GetContent("pipetop");
        }

        public bool IsCollided { get; private set; }
        public int Score { get; private set; }

        public void Reset()
        {
            Score = 0;
            IsCollided = false;
            _pipes.Clear();
            _spawnTimer = 0;
            // A harder setting spawns sooner, moves faster and narrows the gap. For example, Hard
            // spawns every 1200 units, moves pipes 3.5 per tick and leaves a gap of 110.
            switch (Option.Difficulty)
            {
                case Difficulty.Easy:
                    _spawnInterval = 1800;
                    _pipeSpeed = 2f;
                    _gatewaySize = 130;
                    break;
                case Difficulty.Normal:
                    _spawnInterval = 1500;
                    _pipeSpeed = 2.9f;
                    _gatewaySize = 120;
                    break;
                case Difficulty.Hard:
                    _spawnInterval = 1200;
                    _pipeSpeed = 3.5f;
                    _gatewaySize = 110;
                    break;
            }
        }
    }
}
