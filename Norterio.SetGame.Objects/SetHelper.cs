/*
 * Holds the triple rule and the deck builder that GameManager uses. A triple is valid when, for
 * each attribute, the three cards are all the same or all different. With values 0 to 2, that is
 * the same as the sum being divisible by three. The deck is every combination of attributes: 81
 * cards, or 27 in simple mode, where every card is Red.
 */
namespace Norterio.SetGame.Objects
{
    public static class SetHelper
    {
        public static bool IsSetCorrect(Card card1, Card card2, Card card3)
        {
            // For example, numbers One, Two, Three give 0+1+2=3, which is valid. One, One, Three
            // give 0+0+2=2, which is invalid. Three Twos give 6, which is valid. The rule relies
            // on each enum having exactly the values 0, 1 and 2.
            return ((int) card1.Number + (int) card2.Number + (int) card3.Number)%3 == 0 &&
                (((int) card1.Symbol + (int) card2.Symbol + (int) card3.Symbol)%3 == 0) &&
                (((int) card1.Shading + (int) card2.Shading + (int) card3.Shading)%3 == 0) &&
                (((int) card1.Color + (int) card2.Color + (int) card3.Color)%3 == 0);
        }

        public static bool IsSetCorrect (Set set)
        {
            // The count check comes first, so a set with fewer than three cards is reported as
            // incorrect instead of failing at the indexer.
            return set.Count == 3 && IsSetCorrect (set[0], set[1], set[2]);
        }

        public static CardCollection GenerateCards (bool simpleMode)
        {
            var collection = new CardCollection ();
            // Each loop runs from its enum's first member to its last. In simple mode every card
            // shares one color, so only the other three attributes decide triples.
            for (Number number = Number.One; number <= Number.Three; number++)
            {
                for (Symbol symbol = Symbol.Diamond; symbol <= Symbol.Stadium; symbol++)
                {
                    for (Shading shading = Shading.Open; shading <= Shading.Striped; shading++)
                    {
                        if (simpleMode)
                        {
                            collection.Add (new Card (number, symbol, shading, Color.Red));
                        }
                        else
                        {
                            for (Color color = Color.Red; color <= Color.Purple; color++)
                            {
                                collection.Add (new Card (number, symbol, shading, color));
                            }
                        }
                    }
                }
            }
            return collection;
        }
    }
}
