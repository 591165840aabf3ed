/*
 * Models a triple of cards as a CardCollection limited to three items. Its equality is based on
 * the cards it contains, so GetAvailableSets can recognise the same triple found in another order.
 */
using System;
using System.Linq;

namespace Norterio.SetGame.Objects
{
    public class Set : CardCollection, IEquatable<Set>
    {
        /// <summary>
        /// This constructor is needed by XmlSerializer to rebuild the taken triples when a game is
        /// loaded.
        /// </summary>
        public Set() {}

        public Set(Card card1, Card card2, Card card3)
        {
            Add(card1);
            Add(card2);
            Add(card3);
        }

        protected override void InsertItem(int index, Card item)
        {
            // InsertItem backs both Add and Insert, so every way of adding a fourth card throws.
            // The check runs before the base call, so the set is left unchanged. A duplicate card
            // is rejected by the base collection's key check.
            if (Count >= 3)
            {
                throw new Exceptions.SetCanContainOnlyThreeElementsException("No more cards can be added to the set");                
            }
            base.InsertItem(index, item);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (Set)) return false;
            return Equals((Set) obj);
        }

        public bool Equals(Set obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The result is true when both sets hold as many cards and every card of obj is also in
            // this set, in any order, with cards compared by value. For example, {A,B,C} against
            // {C,A,B} leaves nothing over.
            return Count == obj.Count && obj.Except(this).Count() == 0;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = 0;
                foreach (Card card in this)
                {
                    // Addition ignores the order, as Equals does.
                    result += card.GetHashCode();
                }
                return result;
            }
        }

        public static bool operator ==(Set left, Set right)
        {
            // Resolves to object.Equals, which handles nulls and then calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(Set left, Set right)
        {
            return !Equals(left, right);
        }
    }
}
