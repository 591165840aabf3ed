/*
 * Holds cards keyed by their four-character Key, so cards can be found or removed by key as well
 * as by index.
 */
using System;
using System.Collections.ObjectModel;

namespace Norterio.SetGame.Objects
{
    public class CardCollection : KeyedCollection<string, Card>, ICloneable
    {
        protected override string GetKeyForItem(Card card)
        {
            // The key is read when a card is added, so adding a second card with the same
            // attributes throws.
            return card.Key;
        }

        public object Clone()
        {
            CardCollection result = new CardCollection();
            // This is a shallow copy: the new collection holds the same Card objects, so a change
            // to a card's properties shows in both.
            foreach (Card card in this)
            {
                result.Add(card);
            }
            return result;
        }
    }
}
