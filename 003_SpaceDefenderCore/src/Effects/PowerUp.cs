/*
 * Draws a pickup texture with a pulsing white ring around it. Each Tick fades the ring's pen and
 * grows the ring outward. After the first fade-out, the ring is reset once and plays a second
 * time, then stays at alpha 0.
 */
using Sharpex2D;
using Sharpex2D.Framework.Content.Storage;
using Sharpex2D.Framework.Entities;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX;

namespace SpaceDefender.Core.Effects
{
    public class PowerUp : Entity
    {
        private readonly DirectXTexture _texture;
        private readonly DirectXPen _pen;
        private int _alpha = 255;
        private bool _resetOnce;
        private Vector2 _effectPos;
        private Vector2 _effectSize;

        public PowerUp()
        {
            _texture = (DirectXTexture)SGL.Components.Get<ContentStorage>().GetContent("GameMinion1");
            RaiseEvents = false;
            _pen = new DirectXPen(Color.White, 1);
            _effectPos = new Vector2(Position.X, Position.Y);
            _effectSize = new Vector2(24, 24);
        }

        /// <summary>
        /// Moves the ring's anchor along with the entity, since the constructor copied Position
        /// before any caller could set it.
        /// </summary>
        public void SetPosition(Vector2 vector)
        {
            Position = vector;
            _effectPos = new Vector2(vector.X, vector.Y);
        }

        public void Tick(float elapsed)
        {
            if(_alpha > 0)
            {
                _alpha -= 5;
                // The corner moves by 1 while the size grows by 2, keeping the ring centred where
                // it started; fading from 255 by 5 per tick, it vanishes after 51 ticks at 126 by
                // 126.
                _effectPos.X -= 1;
                _effectPos.Y -= 1;
                _effectSize.X += 2;
                _effectSize.Y += 2;

                _pen.Color = Color.FromArgb(_alpha, 255,255,255);
            }
            else
            {
                if (!_resetOnce)
                {
                    _resetOnce = true;
                    _alpha = 255;
                    _effectSize.X = 24;
                    _effectSize.Y = 24;
                    _effectPos = new Vector2(Position.X, Position.Y);
                }

            }
        }

        public void Render(IRenderer renderer)
        {
            renderer.DrawTexture(_texture, Position, Color.White);
            renderer.DrawEllipse(_pen, new Rectangle(_effectPos, _effectSize));
        }
    }
}
