/*
 * Five difficulty levels, ordered from Beginner up to Grandmaster.
 */
namespace Norterio.RushHour.Objects
{
    public enum Difficulty
    {
        Beginner,
        Intermediate,
        Advanced,
        Expert,
        Grandmaster
    }
}
