/*
 * Emits a trail of small particles from the mouse cursor. Tick spawns one at the pointer after
 * each 200 ms of accumulated time. It then moves each particle by its velocity, pulls it down with
 * gravity and ages it. Render draws the survivors with one shared texture. When IsEnabled is
 * false, Tick and Render both return at once, so spawning, motion and drawing pause together.
 */
using System.Collections.Generic;
using Sharpex2D;
using Sharpex2D.Framework.Common.Randomization;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Input;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;

namespace SpaceDefender.Core.Effects
{
    public class MouseParticles
    {
        private readonly DirectXTexture _particleTexture;
        private readonly List<Particle> _particles;
        private readonly InputManager _inputManager;
        private float _elapsed = 0.0f;
        private Vector2 _curMousePos;
        private readonly GameRandom _random;

        public bool IsEnabled { get; set; }

        /// <summary>
        /// A particle lives 40 ticks, because LifeTime drops by one per Tick call regardless of
        /// elapsed time.
        /// </summary>
        private class Particle : Entity
        {
            public Vector2 Velocity { get; set; }
            public int LifeTime { get; set; }

            public Particle()
            {
                Velocity = new Vector2(0,0);
                LifeTime = 40;
            }
        }

        public MouseParticles()
        {
            _particleTexture = (DirectXTexture) SGL.Components.Get<ContentStorage>().GetContent("MouseParticles_ParticleTexture");
            _particles = new List<Particle>();
            _inputManager = SGL.Components.Get<InputManager>();
            _random = new GameRandom();

            IsEnabled = true;
        }

        public void Render(IRenderer renderer)
        {
            if (!IsEnabled) return;
            for (int i = 0; i <= _particles.Count - 1; i++)
            {
                renderer.DrawTexture(_particleTexture, _particles[i].Position, Color.White);
            }
        }

        public void Tick(float elapsed)
        {
            if (!IsEnabled) return;
            _elapsed += elapsed;

            // The accumulator is reset to 0 rather than reduced by 200, so leftover time is
            // dropped and spawns come slightly less often than every 200 ms.
            if (_elapsed > 200f)
            {
                _curMousePos = _inputManager.Mouse.Position;
                _elapsed = 0;

                _particles.Add(new Particle {Position = _curMousePos, RaiseEvents = false});

                // Each new particle gets a random upward push on Y and a random sideways speed on
                // X from the given ranges.
                _particles[_particles.Count - 1].Velocity.Y -= _random.Next(2, 4);
                _particles[_particles.Count - 1].Velocity.X = _random.Next(-1, 2);
            }

            // Expired particles are gathered first and removed after the loop, because removing
            // from a List inside its own foreach would throw.
            var deleted = new List<Particle>();

            foreach (Particle particle in _particles)
            {
                particle.Velocity = Gravity(elapsed, particle.Velocity);
                particle.Position += particle.Velocity;

                particle.LifeTime--;

                if (particle.LifeTime <= 0)
                {
                    deleted.Add(particle);
                }
            }

            foreach (Particle particle in deleted)
            {
                _particles.Remove(particle);
            }

            deleted.Clear();
        }

        private Vector2 Gravity(float elapsed, Vector2 currentVelocity)
        {
            // Treating elapsed as milliseconds, a 16 ms tick adds 9.81 × 0.016 ≈ 0.157 to the
            // downward Y speed.
            float timeInSeconds = elapsed / 1000f;
            float velocityChange = 9.81f * timeInSeconds; // y velocity
            return new Vector2(currentVelocity.X, currentVelocity.Y + velocityChange);
        }
    }
}
