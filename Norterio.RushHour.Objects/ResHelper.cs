/*
 * Holds the main assembly name as a shared string constant.
 */
namespace Norterio.RushHour.Objects
{
    public static class ResHelper
    {
        public const string MainAssemblyName = "Norterio.RushHour";
    }
}
