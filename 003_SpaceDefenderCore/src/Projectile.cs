/*
 * An 8 by 3 projectile whose Tick moves it along X by Speed on each call, so the sign of Speed
 * sets its direction. Render draws Texture at Position, so Texture must be set before the first
 * draw.
 */
using Sharpex2D.Framework.Rendering.DirectX;

namespace SpaceDefender.Core {
    using Sharpex2D.Framework.Entities;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;

    public class Projectile : Entity {
        public Projectile() {
            RaiseEvents = false;
            Position = new Vector2(0, 0);
            Size = new Vector2(8, 3);
            FromEnemy = false;
        }


        public DirectXTexture Texture { get; set; }

        public int Damage { get; set; }

        public Vector2 Size { get; set; }

        public float Speed { get; set; }

        public bool Hitted { get; set; }

        public bool FromEnemy { get; set; }

        public override void Render(IRenderer renderer, float elapsed)
        {
            renderer.DrawTexture(Texture, Position, Color.White);
        }

        public override void Tick(float elapsed)
        {
            // Speed is a distance per tick and is not scaled by elapsed.
            Position.X += Speed;
        }
    }
}
