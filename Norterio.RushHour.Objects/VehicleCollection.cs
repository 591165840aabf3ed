using System.Collections.ObjectModel;

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// This object represents a collection of vehicles
    /// It is a typed KeyedCollection to easily find a concrete vehicle instance
    /// by it's qualified name (which means Id) - http://en.wikipedia.org/wiki/Qualified_name
    /// /// </summary>
    public class VehicleCollection : KeyedCollection<string, Vehicle>
    {
        /// <summary>
        /// We determine the key of an item, which in this case of a vehicle is it's id
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override string GetKeyForItem(Vehicle item)
        {
            // Ids must be unique within a puzzle; Add throws on a duplicate.
            return item.Id;
        }
    }
}
