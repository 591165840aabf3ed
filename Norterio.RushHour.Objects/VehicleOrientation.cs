/*
 * Two orientations a vehicle can have: horizontal or vertical.
 */
namespace Norterio.RushHour.Objects
{
    public enum VehicleOrientation
    {
        Horizontal,
        Vertical
    }
}
