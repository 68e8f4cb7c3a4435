/*
 * Draws the player's bottom status row, where health, shield and charge each get an icon, an
 * outlined 100-unit box and a fill. Below 16 charge, the charge box turns yellow and shows a
 * warning text. The caller sets Health, Shield and Charge, and the constructor needs the
 * GameHealth, GameShield and GameEnergy textures already in ContentStorage.
 */
namespace SpaceDefender.Core.Hud
{
    using Sharpex2D;
    using Sharpex2D.Framework.Content.Storage;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Math;

    public class PlayerHud
    {
        private readonly DirectXTexture _healthTexture;
        private readonly DirectXTexture _shieldTexture;
        private readonly DirectXTexture _energyTexture;
        private readonly DirectXPen _pen;
        private DirectXFont _font;

        public uint Health { get; set; }

        public uint Shield { get; set; }

        public uint Charge { get; set; }

        public void Render(IRenderer renderer)
        {
            // The energy box changes the shared pen's color, so the pen is reset to white each
            // frame before the other boxes use it.
            _pen.Color = Color.White;

            renderer.DrawTexture(_healthTexture, new Vector2(10f, 440f), Color.White);
            renderer.DrawRectangle(_pen, new Rectangle(new Vector2(40f, 445f), new Vector2(100f, 15f)));
            // The fill starts 1 unit inside the outline and is the value minus 2 wide, so a value
            // of 100 fills 98 units and stays inside the border. The values are uint, so the guard
            // keeps Health - 2 from wrapping to a huge width when Health is below 2.
            if (Health >= 2)
            {
                renderer.FillRectangle(Color.Red,
                                       new Rectangle(new Vector2(41f, 446f), new Vector2(Health - 2, 13f)));
            }

            renderer.DrawTexture(_shieldTexture, new Vector2(200f, 440f), Color.White);
            renderer.DrawRectangle(_pen, new Rectangle(new Vector2(240f, 445f), new Vector2(100f, 15f)));

            if (Shield >= 2)
            {
                renderer.FillRectangle(Color.White,
                                       new Rectangle(new Vector2(241f, 446f), new Vector2(Shield - 2, 13f)));
            }

            renderer.DrawTexture(_energyTexture, new Vector2(390f, 440f), Color.White);
            _pen.Color = Charge < 16U ? Color.Yellow : Color.White;
            renderer.DrawRectangle(_pen, new Rectangle(new Vector2(430f, 445f), new Vector2(100f, 15f)));
            if (Charge >= 2)
            {
                renderer.FillRectangle(Color.Blue,
                                       new Rectangle(new Vector2(431f, 446f), new Vector2(Charge - 2, 13f)));
            }
            if (Charge < 16)
            {
                renderer.DrawString("Kritisch", _font,
                                    new Vector2(455f, 444f), Color.Yellow);
            }
        }

        public PlayerHud()
        {
            var content = SGL.Components.Get<ContentStorage>();
            _healthTexture = (DirectXTexture)content.GetContent("GameHealth");
            _shieldTexture = (DirectXTexture)content.GetContent("GameShield");
            _energyTexture = (DirectXTexture)content.GetContent("GameEnergy");
            _pen = new DirectXPen(Color.White, 1f);
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 12f });
        }
    }
}
