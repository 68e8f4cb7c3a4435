/*
 * Scrolls the background by drawing one texture twice, side by side, 646 apart. Each tick shifts
 * both copies left by Velocity. A copy that reaches -646 jumps back to x 646, so the two copies
 * alternate without a gap.
 */
using System;
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;

namespace FlyingBird.Core
{
    public class WorldEnvironment
    {
        private ITexture _texture;
        private readonly Vector2 _pos;
        private readonly Vector2 _pos2;


        public WorldEnvironment()
        {
            _pos = new Vector2(0,147);
            _pos2 = new Vector2(646,147);
            Velocity = 1;
        }

        public float Velocity { get; set; }
        
        public void Tick(float elapsed)
        {
           _pos.X -= Velocity;
            _pos2.X -= Velocity;
            // The wrap test needs X to land within 0.01 of -646. With the default Velocity of 1
            // and start positions 0 and 646, it lands there exactly.
            if (Math.Abs(_pos.X - (-646)) < 0.01f)
            {
                _pos.X = 646;
            }

            if (Math.Abs(_pos2.X - (-646)) < 0.01f)
            {
                _pos2.X = 646;
            }
        }

        public void Render(IRenderer renderer)
        {
            renderer.DrawTexture(_texture,_pos, Color.White);
            renderer.DrawTexture(_texture, _pos2, Color.White);
        }


        public void Acquire()
        {
            _texture = (ITexture) ContentStorage.GetContent("background");
        }
    }
}
