/*
 * Holds toggles for mouse particles, background comets and fullscreen plus an overall volume,
 * defaulting to effects on, windowed mode and volume 0.07.
 */
using System;

namespace SpaceDefender.Core.Config
{
    [Serializable]
    public class GameSettings
    {
        public GameSettings()
        {
            IsMouseParticlesEnabled = true;
            IsBackgroundCometsEnabled = true;
            IsFullscreen = false;
            OverallVolume = 0.07f;
        }

        public bool IsMouseParticlesEnabled { get; set; }
        public bool IsBackgroundCometsEnabled { get; set; }
        public float OverallVolume { get; set; }
        public bool IsFullscreen { get; set; }
    }
}
