/*
 * Moves the bird under gravity, flaps it upward and draws one of three sprites chosen by its
 * vertical speed. Acquire must load the sprites before Render runs. Reset restores the start state
 * at x 150, y 210 with no speed.
 */
using Sharpex2D.Framework.Content;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework;

namespace FlyingBird.Core
{
    public class Player
    {
        private ITexture _bird, _birdup, _birddown;

        public Vector2 Position { get; set; }
        public Vector2 Velocity { get; set; }

        public Player()
        {
            Position = new Vector2(150,210);
            Velocity = new Vector2(0,0);
        }

        /// <summary>
        /// elapsed is divided by 1000, so it is taken as milliseconds. A 16 ms tick adds 9.81 ×
        /// 0.016 ≈ 0.157 to the downward speed. The whole velocity is then added to Position on
        /// each call, without scaling by time.
        /// </summary>
        public void Tick(float elapsed)
        {
            float time = elapsed / 1000;
            float gravity = 9.81f;

            float dy = gravity * time;

            Velocity = new Vector2(Velocity.X,Velocity.Y + dy);

            Position += Velocity;
            
        }

        public void Render(IRenderer renderer)
        {
            // From -0.3 to 0.3, both included, the bird is drawn level.
            if (Velocity.Y >= -0.3f && Velocity.Y <= 0.3f)
            {
                renderer.DrawTexture(_bird,Position,Color.White);
            }
            if (Velocity.Y > 0.3f)
            {
                renderer.DrawTexture(_birddown, Position, Color.White);  
            }
            if (Velocity.Y < -0.3f)
            {
                renderer.DrawTexture(_birdup, Position, Color.White);
            }
        }

        public void Acquire()
        {
            _bird = (ITexture)ContentStorage.GetContent("bird");
            _birddown = (ITexture) ContentStorage.GetContent("birddown");
            _birdup = (ITexture) ContentStorage.GetContent("birdup");
        }

        public void Up()
        {
            // A flap replaces the current vertical speed with a fixed upward one instead of adding
            // to it.
            Velocity.Y = -4.2f;
        }

        public void Reset()
        {
            Position = new Vector2(150, 210);
            Velocity = new Vector2(0, 0);
        }
    }
}
