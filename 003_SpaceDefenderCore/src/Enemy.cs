/*
 * An enemy entity that steps toward TargetPosition and takes hits on Shield before Health. Each
 * hit throws a burst of debris particles that gravity pulls down. Tick moves the enemy one step
 * per call and ages the particles. TakeDamage applies damage and spawns the burst, and Render
 * draws the enemy texture followed by its particles. HealthPercentage and ShieldPercentage scale
 * current values against MaxHealth and MaxShield, which the constructor leaves at 0.
 */
using System.Collections.Generic;
using Sharpex2D;
using Sharpex2D.Framework.Common.Randomization;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;
using SpaceDefender;
using SpaceDefender.Core.World;

namespace SpaceDefender.Core
{
    public class Enemy : Entity
    {
        private readonly List<Particle> _particles;
        private readonly GameRandom _random;
        private readonly DirectXTexture _particleTexture;

        public Vector2 TargetPosition { get; set; }

        /// <summary>
        /// Defaults place the enemy at (550, 240) with no target; Texture, Size, MaxHealth and
        /// MaxShield are left for the caller to set.
        /// </summary>
        public Enemy()
        {
            RaiseEvents = false;
            Health = 100;
            Damage = 1;
            Speed = 1f;
            Shield = 0;
            Position = new Vector2(550, 240);
            Name = "Enemy unconfigured";
            AppearMessage = "";
            TextureType = 0;
            Money = 20;
            TargetPosition = new Vector2(0, 0);

            _particles = new List<Particle>();
            _random = new GameRandom();
            _particleTexture = (DirectXTexture)SGL.Components.Get<ContentStorage>().GetContent("Destruction_ParticleTexture");
        }

        public int Health { get; set; }
        public int Damage { get; set; }
        public float Speed { get; set; }
        public int Shield { get; set; }
        public Vector2 Size { get; set; }
        public string Name { get; set; }
        public string AppearMessage { get; set; }
        public DirectXTexture Texture { get; set; }
        public int TextureType { get; set; }
        public int MaxHealth { get; set; }
        public int MaxShield { get; set; }
        public float SizeYDividedTwo { get; set; }

        public int HealthPercentage
        {
            get
            {
                if(MaxHealth == 0)
                {
                    return 0;
                }

                // Integer maths truncates: Health 37 of MaxHealth 80 gives 3700 / 80 = 46; the
                // zero check above avoids dividing by zero for an unconfigured enemy.
                return 100 * Health / MaxHealth;
            }
        }

        public int ShieldPercentage
        {
            get
            {
                if (MaxShield == 0)
                {
                    return 0;
                }

                return 100 * Shield / MaxShield;
            }
        }

        public int Money { get; set; }

        public override void Tick(float elapsed)
        {
            // Movement runs only when both target coordinates are nonzero, so the default (0, 0)
            // means stand still.
            if(TargetPosition.X != 0 && TargetPosition.Y != 0)
            {
                
            
            // curDirection is computed once, so both axes decide from the position at the start of
            // the tick; each axis snaps onto the target when the next step would overshoot it.
            var curDirection = Position - TargetPosition;

            if(curDirection.X > 0)
            {
                // Leftward steps use half the speed: at Speed 1, an enemy 0.3 units right of its
                // target snaps onto it, since 0.3 - 0.5 < 0.
                if((curDirection.X - (Speed/2) < 0))
                {
                    Position.X = TargetPosition.X;
                }
                else
                {
                    Position.X -= (Speed/2);
                    
                }
            }

            if (curDirection.X < 0)
            {
                if ((curDirection.X + Speed > 0))
                {
                    Position.X = TargetPosition.X;
                }
                else
                {
                    Position.X += Speed;
                }
                    
                
            }

            if(curDirection.Y > 0)
            {
                if ((curDirection.Y - Speed < 0))
                {
                    Position.Y = TargetPosition.Y;
                }
                else
                {
                    Position.Y -= Speed;
                }

                
            }

            if (curDirection.Y < 0)
            {
                if ((curDirection.Y + Speed > 0))
                {
                    Position.Y = TargetPosition.Y;
                }
                else
                {
                    Position.Y += Speed;
                }
            }
                
            }

            // RemoveAt followed by i-- keeps the index on the element that slid into the removed
            // slot, so no particle is skipped.
            for (int i = 0; i < _particles.Count; i++)
            {
                Particle particle = _particles[i];
                particle.Velocity = Gravity(elapsed, particle.Velocity);
                particle.Position += particle.Velocity;

                particle.LifeTime--;

                if (particle.LifeTime <= 0)
                {
                    _particles.RemoveAt(i);
                    i--;
                }
            }
        }

        public void Render(IRenderer renderer)
        {
            renderer.DrawTexture(Texture, Position, Color.White);

            for (int i = 0; i <= _particles.Count - 1; i++)
            {
                renderer.DrawTexture(_particleTexture, _particles[i].Position, Color.White);
            }
        }

        public void TakeDamage(int amount)
        {
            // Damage beyond the shield spills into Health. With Shield 10 and a hit of 25, Shield
            // goes to -15, Health loses 15, Shield returns to 0 and Health is clamped at 0. An
            // exact hit of 10 takes the else branch and leaves Shield at 0.
            if (Shield - amount < 0)
            {
                Shield -= amount;
                Health -= (int) MathHelper.Abs(Shield);
                Shield = 0;
                if (Health < 0)
                {
                    Health = 0;
                }
            }
            else
            {
                Shield -= amount;
            }

            // Five debris particles spawn at the enemy's position on every hit, whatever the
            // amount.
            for (int i = 0; i <= 4; i++)
            {
                _particles.Add(new Particle { Position = Position, RaiseEvents = false});
                
                _particles[_particles.Count - 1].Velocity.Y -= _random.Next(-2, 2);
                _particles[_particles.Count - 1].Velocity.X = _random.Next(-1, 2);
            }
        }

        private Vector2 Gravity(float elapsed, Vector2 currentVelocity)
        {
            float timeInSeconds = elapsed/1000f;
            float velocityChange = 9.81f*timeInSeconds; // y velocity
            return new Vector2(currentVelocity.X, currentVelocity.Y + velocityChange);
        }

        private class Particle : Entity
        {
            public Vector2 Velocity { get; set; }
            public int LifeTime { get; set; }

            public Particle()
            {
                Velocity = new Vector2(0, 0);
                LifeTime = 40;
            }
        }
    }

    
}
