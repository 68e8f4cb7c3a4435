/*
 * Scrolls background comets. After a random gap drawn from Next(1000, 3000), or 2000 for the
 * first, Tick adds one at a random X in Next(0, 640) on the top edge. It then shifts every stored
 * comet position one unit right and one down. Render draws them all with one texture.
 */
using System.Collections.Generic;
using Sharpex2D;
using Sharpex2D.Framework.Common.Randomization;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;

namespace SpaceDefender.Core.Effects
{
    public class Universe
    {
        private readonly DirectXTexture _comets;
        private readonly List<Vector2> _cometList;
        private readonly GameRandom _random;
        private float _elapsedTime;
        private float _nextComet = 2000;

        public bool IsEnabled { get; set; }

        public Universe()
        {
            _comets = (DirectXTexture) SGL.Components.Get<ContentStorage>().GetContent("Universe_CometsTexture");
            _cometList = new List<Vector2>();
            _random = new GameRandom();
            IsEnabled = true;
        }

        public void Render(IRenderer renderer)
        {
            if (!IsEnabled) return;
            for (int i = 0; i < _cometList.Count; i++)
            {
                renderer.DrawTexture(_comets, _cometList[i], Color.White);
            }
        }

        /// <summary>
        /// When disabled, the spawn timer stops too, so comets neither spawn nor move until
        /// IsEnabled is set again.
        /// </summary>
        public void Tick(float elapsed)
        {
            if (!IsEnabled) return;
            _elapsedTime += elapsed;

            if (_elapsedTime > _nextComet)
            {
                // Resetting to 0 and drawing a new threshold makes each gap independent of the one
                // before.
                _elapsedTime = 0;
                _nextComet = _random.Next(1000, 3000);
                _cometList.Add(new Vector2(_random.Next(0, 640), 0));
            }

            foreach (Vector2 cometVector in _cometList)
            {
                cometVector.X += 1f;
                cometVector.Y += 1f;
            }
        }
    }
}
