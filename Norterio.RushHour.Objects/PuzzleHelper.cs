/*
 * Maps a one-letter direction code to DriveDirection: U, D and R map directly, while L and any
 * other value, null included, give Left.
 */
namespace Norterio.RushHour.Objects
{
    internal static class PuzzleHelper
    {
        internal static DriveDirection GetDriveDirection(string driveDirectionString)
        {
            switch (driveDirectionString)
            {
                case "U":
                    return DriveDirection.Up;
                case "D":
                    return DriveDirection.Down;
                case "R":
                    return DriveDirection.Right;
                case "L":
                default:
                    return DriveDirection.Left;
            }
        }
    }
}
