/*
 * Contract exposing a read-only name, bitmap image and string id.
 */
using System.Drawing;

namespace Norterio.RushHour.Objects
{
    public interface ISelecteable
    {
        string Name { get; }
        Bitmap Image { get; }
        string Id { get; }
    }
}
