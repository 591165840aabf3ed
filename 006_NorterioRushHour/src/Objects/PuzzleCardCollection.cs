using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// Represent collection of puzzle cars
    /// </summary>
    public class PuzzleCardCollection : KeyedCollection<string, PuzzleCard>
    {
        #region KeyedCollection methods
        /// <summary>
        /// Cards are keyed by PuzzleNumber, so adding a second card with the same number throws.
        /// </summary>
        protected override string GetKeyForItem(PuzzleCard item)
        {
            return item.PuzzleNumber;
        }
        #endregion

        public PuzzleCard this[int index]
        {
            get
            {
                return ((IList<PuzzleCard>)this)[index];
            }
        }
    }
}
