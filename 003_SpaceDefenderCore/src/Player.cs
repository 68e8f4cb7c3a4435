/*
 * Moves the player ship toward a clicked point, paying for each step from a charge value that
 * refills on a timer, and tracks health, shield and upgrade stats. Tick runs three stages in
 * order: charge refill, mouse targeting and movement, then particle physics. TakeDamage spends
 * shield before health and spawns a burst of particles, which Tick moves under gravity and Render
 * draws over the ship. The Update methods each raise one stat by one step per call. EnemyProvider
 * must be assigned before a click in the play area reaches Tick, because Tick reads it there.
 */
namespace SpaceDefender.Core {
    using System.Collections.Generic;
    using Sharpex2D;
    using Sharpex2D.Framework.Common.Randomization;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Entities;
    using Sharpex2D.Framework.Input;
    using Sharpex2D.Framework.Math;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;

    public class Player : Entity {
        /// <summary>
        /// Short-lived debris piece. LifeTime counts Tick calls, not time, so at the default of 40
        /// a particle is removed after 40 ticks whatever the frame length.
        /// </summary>
        private class Particle : Entity {
            public Vector2 Velocity { get; set; }

            public int LifeTime { get; set; }

            public Particle() {
                Velocity = new Vector2(0, 0);
                LifeTime = 40;
            }
        }

        /// <summary>
        /// Adds up elapsed time until it reaches ChargeTime, then resets to zero, so any overshoot
        /// past ChargeTime is dropped.
        /// </summary>
        private float _chargeTimer;
        private readonly InputManager _input;
        /// <summary>
        /// The point the ship is moving toward. (0,0) means no target, and movement only runs while
        /// both coordinates are non-zero.
        /// </summary>
        private Vector2 _target;
        private readonly DirectXTexture _playerTexture;
        /// <summary>
        /// Charge spent per movement step on one axis. Leftward steps pay half of it.
        /// </summary>
        private readonly float _chargeCosts;
        private readonly float _chargeReg;

        private readonly List<Particle> _particles;
        private readonly GameRandom _random;

        private readonly DirectXTexture _particleTexture;

        public Vector2 Size { get; set; }
        public float SizeYDividedTwo { get; set; }

        public EnemyProvider EnemyProvider { get; set; }

        public Player(int difficulty) {
            RaiseEvents = false;

            Health = 100;
            Shield = 0;
            Charge = 0;
            ChargeTime = 200;
            Speed = 1;
            Position = new Vector2(30, 220);
           
            _input = SGL.Components.Get<InputManager>();
            _target = new Vector2(0, 0);
            
           
            _playerTexture = (DirectXTexture)SGL.Components.Get<ContentStorage>().GetContent("GamePlayer");
            Damage = 1;
            
            Size = new Vector2(72, 45);
            SizeYDividedTwo = 23;


            // Higher difficulty raises the movement cost and lowers the refill. Any other value
            // leaves both fields at zero.
            switch (difficulty) {
                case 1:
                    _chargeCosts = 0.05f;
                    _chargeReg = 1.6f;
                    break;
                case 2:
                    _chargeCosts = 0.1f;
                    _chargeReg = 1.4f;
                    break;
                case 3:
                    _chargeCosts = 0.2f;
                    _chargeReg = 1.1f;
                    break;
            }
            _particles = new List<Particle>();
            _random = new GameRandom();
            _particleTexture = (DirectXTexture)SGL.Components.Get<ContentStorage>().GetContent("Destruction_ParticleTexture");
        }
        public int Health { get; set; }

        public int Shield { get; set; }

        public float Charge { get; set; }

        public float ChargeTime { get; set; }

        public float Speed { get; set; }

        public uint Damage { get; set; }

        public override void Tick(float elapsed)
        {
            _chargeTimer += elapsed;
            // Example with difficulty 2 and ChargeTime 200: after 200 accumulated units, Charge
            // rises by 1.4. At 99 the check 99 < 98.6 fails, so Charge is set to exactly 100
            // instead of passing it.
            if(_chargeTimer >= ChargeTime)
            {
                if(Charge < 100 - _chargeReg)
                {
                    Charge += _chargeReg;
                }
                else {
                    Charge = 100;
                }
                _chargeTimer = 0;
            }


            if(_input.Mouse.IsButtonPressed(MouseButtons.Left))
            {

                // Clicks only count inside the vertical band between 80 and 400. The target is
                // offset by (-20,-15) from the cursor, and a click on the current enemy's
                // rectangle leaves the target unchanged, so clicking the enemy does not move the
                // ship.
                if (_input.Mouse.Position.Y < 400 && _input.Mouse.Position.Y > 80)
                {
                    if(EnemyProvider.CurrentEnemy == null)
                    {
                        _target = new Vector2(_input.Mouse.Position.X - 20, _input.Mouse.Position.Y - 15);
                    }
                    else if (new Rectangle(EnemyProvider.CurrentEnemy.Position, EnemyProvider.CurrentEnemy.Size).
                        Intersects(new Rectangle(_input.Mouse.Position, new Vector2(1, 1))) == false)
                    {
                        _target = new Vector2(_input.Mouse.Position.X - 20, _input.Mouse.Position.Y - 15);
                    }
                }

            }

            if(_target.X != 0 && _target.Y != 0)
            {
                // distance is taken once, before any axis moves. So X and Y can both step in the
                // same tick, each paying its own cost.
                var distance = Position - _target;
                //Position.X > _target.X
                if (distance.X > 0) {
                    // Moving left uses half the speed and half the charge cost. If the step would
                    // pass the target, the ship snaps onto it; for example, distance 0.3 with
                    // Speed 1 gives 0.3 - 0.5 < 0.
                    if (Charge > (_chargeCosts / 2))
                    {
                        if(distance.X - Speed / 2 < 0)
                        {
                            Position.X = _target.X;
                        }
                        else
                        {
                            Position.X -= Speed / 2;
                        }

                        Charge -= (_chargeCosts / 2);
                    }
                    else {
                        // Too little charge clears the whole target, which stops movement on both
                        // axes until the next click.
                        _target = new Vector2(0, 0);
                    }
                }
                //Position.X < _target.X
                if (distance.X < 0) {
                    if (Charge > _chargeCosts)
                    {
                        if(distance.X + Speed > 0)
                        {
                            Position.X = _target.X;
                        }
                        else {
                            Position.X += Speed;
                        }
                        Charge -= _chargeCosts;
                    }
                    else {
                        _target = new Vector2(0, 0);
                    }
                }
                //Position.Y > _target.Y
                if (distance.Y > 0) {
                    if (Charge > _chargeCosts)
                    {
                        if (distance.Y - Speed < 0)
                        {
                            Position.Y = _target.Y;
                        }
                        else {
                            Position.Y -= Speed ;
                        }
                        Charge -= _chargeCosts;
                    }
                    else {
                        _target = new Vector2(0, 0);
                    }
                }
                //Position.Y < _target.Y
                if (distance.Y < 0) {
                    if (Charge > _chargeCosts)
                    {
                        if(distance.Y + Speed > 0)
                        {
                            Position.Y = _target.Y;
                        }
                        else {
                            Position.Y += Speed;
                        }
                        Charge -= _chargeCosts;
                    }
                    else {
                        _target = new Vector2(0, 0);
                    }
                }

                
            }



            // Each particle gains gravity, moves by its velocity and loses one tick of life. After
            // RemoveAt the index steps back, so the element that slid into slot i is not skipped.
            for(int i = 0; i < _particles.Count; i++) {

                var particle = _particles[i];

                particle.Velocity = Gravity(elapsed, particle.Velocity);
                particle.Position += particle.Velocity;
                particle.LifeTime--;
                if (particle.LifeTime <= 0) {
                    _particles.RemoveAt(i);
                    i--;
                }
                
            }


        }

        /// <summary>
        /// Adds 5 shield and caps it at 100: 93 becomes 98, and 97 becomes 100.
        /// </summary>
        public void UpdateShieldEnergy() {
            if(Shield < 95) {
                Shield += 5;
            }
            else {
                Shield = 100;
            }
        }
        /// <summary>
        /// Raises Speed by 10 percent per call, compounding: 1 becomes 1.1, then 1.21.
        /// </summary>
        public void UpdateSpeed() {
            Speed = Speed * 110 / 100;
        }
        /// <summary>
        /// Cuts the refill interval by 10 percent, so charge refills more often: 200 becomes 180,
        /// then 162.
        /// </summary>
        public void UpdateChargeTime() {
            ChargeTime = ChargeTime * 90 / 100;
        }
        public void UpdateDamage() {
            Damage += 1;
        }

        public override void Render(IRenderer renderer, float elapsed)
        {
            // Particles are drawn after the ship, so they appear on top of it.
            renderer.DrawTexture(_playerTexture, Position, Color.White);
            for(int i = 0; i <= _particles.Count - 1; i++) {
                renderer.DrawTexture(_particleTexture, _particles[i].Position, Color.White);
            }
        }

        /// <summary>
        /// Shield absorbs damage first, and only the excess reaches Health. With Shield 10 and
        /// amount 25, Shield becomes -15, Health drops by 15, and Shield is reset to 0. Health
        /// stops at 0 and never goes negative. An amount equal to the shield leaves Shield at 0 and
        /// Health untouched.
        /// </summary>
        public void TakeDamage(int amount) {
            if(Shield - amount < 0) {
                Shield -= amount;
                Health -= (int)MathHelper.Abs(Shield);
                Shield = 0;
                if(Health < 0) {
                    Health = 0;
                }
            }
            else {
                Shield -= amount;
            }


            // Spawns five particles at the ship's right edge, level with its top, each with a
            // random starting velocity. They appear on every call, whether the shield or the
            // health took the hit.
            for(int i = 0; i <= 4; i++) {

                _particles.Add(new Particle {

                    Position = new Vector2(Position.X + Size.X - 2, Position.Y),
                    RaiseEvents = false,
                });
                _particles[_particles.Count-1].Velocity.Y -= _random.Next(-2,2);
                _particles[_particles.Count-1].Velocity.X = _random.Next(-1,2);


            }



        }

        /// <summary>
        /// Beschleunigt eine Geschwindigkeit durch eine frühere Geschwindigkeit
        /// </summary>
        private Vector2 Gravity(float elapsed, Vector2 currentVelocity) {
            // Treats elapsed as milliseconds and adds 9.81 per second to the downward velocity.
            // For elapsed 16 that is about 0.157.
            var elapsedInSeconds = elapsed / 1000;
            var velocityChange = 9.81f * elapsedInSeconds;
            return new Vector2(currentVelocity.X, currentVelocity.Y + velocityChange);
        }
    }
}
