/*
 * Shows timed on-screen text messages keyed to world time. Tick picks a due message that has not
 * been shown yet and counts how long it has been on screen. Once its duration passes, Tick marks
 * it shown. Render draws whatever text is current, centred horizontally. The message list is held
 * by reference, and AddMsg appends to it during play.
 */
using System.Collections.Generic;
using Sharpex2D.Framework.Math;
using Sharpex2D.Framework.Rendering;
using Sharpex2D.Framework.Rendering.DirectX.Font;
using Sharpex2D.Framework.Rendering.Font;
using SpaceDefender.Core.World;

namespace SpaceDefender.Core.Effects
{
    public class MessageProvider
    {
        private readonly List<Message> _messages;
        private readonly DirectXFont _font;
        private string _currentMessage = "";
        private float _duration;
        private float _shownTime;
        private Message _curMsg;

        /// <summary>
        /// Keeps the caller's list rather than a copy and clears every AlreadyShowed flag, so the
        /// same list plays again from the start.
        /// </summary>
        public MessageProvider(List<Message> messages)
        {
            _messages = messages;

            _font = new DirectXFont(new Typeface {FamilyName = "Segoe UI", Size = 15});

            foreach (var message in _messages)
            {
                message.AlreadyShowed = false;
            }

            _currentMessage = "";
            _duration = 0;
            _shownTime = 0;
            _curMsg = null;
        }

        public void AddMsg(Message msg)
        {
            _messages.Add(msg);
        }

        public void Tick(float elapsed, float currentWorldTime)
        {
            foreach (var message in _messages)
            {
                // Every due, unshown message overwrites the current one, so when several are due
                // together the last in the list wins.
                if (message.AlreadyShowed == false && currentWorldTime >= message.AtGameTime)
                {
                    _currentMessage = message.Value;
                    _duration = message.Duration;
                    _curMsg = message;
                }
            }

            // The time counter grows once per tick while a message is shown.
            if (_curMsg != null && !_curMsg.AlreadyShowed)
                _shownTime += elapsed;

            // Once shown time reaches the duration, the message is retired and the text blanked; a
            // message with Duration 0 is retired in the same tick it becomes due.
            if (_shownTime >= _duration && _curMsg != null)
            {
                _curMsg.AlreadyShowed = true;
                _shownTime = 0;
                _duration = 0;
                _currentMessage = "";
            }
        }

        public void Render(IRenderer renderer)
        {
            // X is 320 minus half the measured width, so the text is centred on x = 320; a
            // 200-wide string starts at 220.
            renderer.DrawString(_currentMessage, _font,
                new Vector2(320 - renderer.MeasureString(_currentMessage, _font).X/2, 150),
                Color.White);
        }
    }
}
