/*
 * Four directions in which a vehicle can be driven.
 */
namespace Norterio.RushHour.Objects
{
    public enum DriveDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
