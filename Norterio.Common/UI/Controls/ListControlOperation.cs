/*
 * Lists the states of a list control's touch or scroll interaction.
 */
namespace Norterio.Common.UI.Controls
{
    enum ListControlOperation
    {
        None = 0,
        Undetermined = 1,
        SlidingItem = 2,
        TouchScrolling = 3,
        BarScrolling = 4,
    }
}
