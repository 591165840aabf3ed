using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// This object represents a collection of PuzzleCard's
    /// It is a typed KeyedCollection to easily find a concrete puzzle card instance
    /// by it's puzzle number
    /// </summary>
    public class PuzzleCardCollection : KeyedCollection<string, PuzzleCard>
    {
        /// <summary>
        /// We determine the key of an item, which in this case is it's puzzle number
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(PuzzleCard item)
        {
            // Puzzle numbers must be unique and non-null; Add throws on a duplicate or null key.
            return item.PuzzleNumber;
        }

        public PuzzleCard this[int index]
        {
            // Indexes by position; a string argument still goes to the key indexer. Casting to
            // IList keeps this call from resolving back to itself.
            get { return ((IList<PuzzleCard>)this)[index]; }
        }
    }
}
