/*
 * Draws the top-left text block with the map title, play time and money; the caller sets MapTitle,
 * GameTime and Money, and Render only formats them.
 */
namespace SpaceDefender.Core.Hud
{
    using System;
    using System.Globalization;
    using Sharpex2D.Framework.Rendering;
    using Sharpex2D.Framework.Rendering.DirectX.Font;
    using Sharpex2D.Framework.Rendering.Font;
    using Sharpex2D.Framework.Math;

    public class GameHud
    {
        private readonly DirectXFont _font;

        public GameHud()
        {
            _font = new DirectXFont(new Typeface { FamilyName = "Segoe UI", Size = 13f });
            GameTime = 0f;
            Money = 0U;
            MapTitle = "";
        }

        public float GameTime { get; set; }

        public uint Money { get; set; }

        public string MapTitle { get; set; }

        public void Render(IRenderer renderer, float elapsed)
        {
            // GameTime is truncated to whole seconds and shown as two-digit minutes and seconds,
            // so 125.7 becomes 02:05. Minutes is the TimeSpan component, so at 3600 seconds the
            // display wraps back to 00:00.
            var span = new TimeSpan(0, 0, 0, (int)GameTime);
            int seconds = span.Seconds;
            int minutes = span.Minutes;
            string secondsString = seconds.ToString(CultureInfo.InvariantCulture);
            string minutesString = minutes.ToString(CultureInfo.InvariantCulture);
            if (seconds < 10)
                secondsString = "0" + secondsString;
            if (minutes < 10)
                minutesString = "0" + minutes;
            renderer.DrawString("Karte: " + MapTitle + Environment.NewLine +
                                "Spielzeit: " + minutesString + ":" + secondsString + Environment.NewLine +
                                "Kristalle: " + Money, _font,
                                new Vector2(10f, 10f), Color.White);
        }
    }
}
