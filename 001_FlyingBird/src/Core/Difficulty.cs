/*
 * Difficulty levels, in the order 0 to 2 that OptionScene steps through as integers.
 */
namespace FlyingBird.Core
{
    public enum Difficulty
    {
        Easy,
        Normal,
        Hard
    }
}
