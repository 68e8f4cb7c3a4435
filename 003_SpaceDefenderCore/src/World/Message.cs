namespace SpaceDefender.Core.World {
    /// <summary>
    /// A text that MessageProvider shows from AtGameTime on for Duration, both in milliseconds.
    /// </summary>
    public class Message {
        public string Value { get; set; }

        public float AtGameTime { get; set; }

        public float Duration { get; set; }

        public bool AlreadyShowed { get; set; }
    }
}
