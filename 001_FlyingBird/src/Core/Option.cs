namespace FlyingBird.Core
{
    /// <summary>
    /// The settings: OptionScene writes the difficulty and PipeProvider reads it on Reset.
    /// </summary>
    public static class Option
    {
        public static Difficulty Difficulty { get; set; } = Difficulty.Normal;
    }
}
