using System.Collections.ObjectModel;

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// This object acts as a specialized collection of PuzzleState's
    /// </summary>
    public class PuzzleStateCollection : KeyedCollection<string, PuzzleState>
    {
        /// <summary>
        /// For this keyed collection we need to specify what the key for an element is
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(PuzzleState item)
        {
            // One state per puzzle id. The id is used as the key, so it must match the
            // PuzzleCard.PuzzleNumber.
            return item.PuzzleId;
        }
    }
}
