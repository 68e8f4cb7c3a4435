namespace SpaceDefender.Core.World {
    using System.Collections.Generic;

    /// <summary>
    /// A level: from StartBattleAt (ms) on its enemies fight one after another, and its messages
    /// show at their game times.
    /// </summary>
    public class Map {
        public Map() {
            Title = "";
            Enemies = new List<Enemy>();
            Messages = new List<Message>();
        }

        public string Title { get; set; }

        public float StartBattleAt { get; set; }

        public List<Enemy> Enemies { get; set; }

        public List<Message> Messages { get; set; }
    }
}
