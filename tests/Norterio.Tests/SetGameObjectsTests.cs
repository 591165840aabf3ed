/*
 * Checks the Set card-game model without any form: the three-card rule in SetHelper, deck building
 * in full and simple mode, the Set collection's size limit and order-free equality, and a
 * GameManager played through turns, option changes and an options file round trip. Cards are built
 * with C, and FindTriple picks test triples from the open board. The assembly attribute below
 * turns off parallel runs for the whole test assembly. That matters because the form tests share
 * one GameManager instance and the same files on disk.
 */
using System.IO;
using System.Linq;
using Norterio.SetGame.Objects;
using Norterio.SetGame.Objects.Exceptions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norterio.Tests
{
    public class SetGameObjectsTests
    {
        /// <summary>
        /// Wraps the Card constructor, taking the attributes in the order Number, Symbol, Shading,
        /// Color.
        /// </summary>
        static Card C(Number n, Symbol s, Shading h, Color c) { return new Card(n, s, h, c); }

        [Fact]
        public void SetRuleNeedsEachAttributeAllSameOrAllDifferent()
        {
            var a = C(Number.One, Symbol.Diamond, Shading.Open, Color.Red);
            // Only Number differs, and its three values are all different, so the triple is a set.
            Assert.True(SetHelper.IsSetCorrect(a, C(Number.Two, Symbol.Diamond, Shading.Open, Color.Red), C(Number.Three, Symbol.Diamond, Shading.Open, Color.Red)));
            Assert.True(SetHelper.IsSetCorrect(a, C(Number.Two, Symbol.Squiggle, Shading.Solid, Color.Green), C(Number.Three, Symbol.Stadium, Shading.Striped, Color.Purple)));
            // Each of these cards repeats a and changes exactly one attribute in the third card,
            // so that attribute is two-same-one-different. For example One, One, Two fails on
            // Number.
            Assert.False(SetHelper.IsSetCorrect(a, a, C(Number.Two, Symbol.Diamond, Shading.Open, Color.Red)));
            Assert.False(SetHelper.IsSetCorrect(a, a, C(Number.One, Symbol.Squiggle, Shading.Open, Color.Red)));
            Assert.False(SetHelper.IsSetCorrect(a, a, C(Number.One, Symbol.Diamond, Shading.Solid, Color.Red)));
            Assert.False(SetHelper.IsSetCorrect(a, a, C(Number.One, Symbol.Diamond, Shading.Open, Color.Green)));
            // The overload that takes a Set must reject a set holding only one card.
            Assert.False(SetHelper.IsSetCorrect(new Set { a }));
        }

        [Fact]
        public void DeckHas81CardsOr27RedOnesAndASetRefusesAFourthCard()
        {
            // 3^4 = 81 attribute combinations, and each card must have a distinct Key.
            Assert.Equal(81, SetHelper.GenerateCards(false).Select(c => c.Key).Distinct().Count());
            var simple = SetHelper.GenerateCards(true);
            // Simple mode keeps only red cards: 3^3 = 27.
            Assert.Equal(27, simple.Count);
            Assert.All(simple, c => Assert.Equal(Color.Red, c.Color));
            var set = new Set(simple[0], simple[1], simple[2]);
            Assert.Throws<SetCanContainOnlyThreeElementsException>(() => set.Add(simple[3]));
            // Equality ignores the order the cards were added in. Distinct below also needs
            // GetHashCode to ignore order.
            Assert.Equal(new Set(simple[2], simple[0], simple[1]), set);
            Assert.Single(new[] { set, new Set(simple[2], simple[0], simple[1]) }.Distinct());
        }

        [Fact]
        public void TurnsTakeRightSetsTopUpToTwelveAndLeaveWrongOnesAlone()
        {
            var gm = new GameManager();
            gm.NewGame();
            Assert.Equal(12, gm.OpenedCards.Count);
            // 81 cards minus the 12 dealt leaves 69 in the deck.
            Assert.Equal(69, gm.CurrentCards.Count);

            var wrong = FindTriple(gm, false);
            Assert.Equal(TurnResult.Failure, gm.TryMakeTurn(wrong));
            Assert.Equal(12, gm.OpenedCards.Count);
            Assert.Empty(gm.OpenSets);

            // Deals three more cards at a time until the board holds at least one set.
            while (gm.GetAvailableSet() == null)
                gm.AddCards();
            int open = gm.OpenedCards.Count;
            var right = gm.GetAvailableSet();
            Assert.Contains(right, gm.GetAvailableSets());
            Assert.Equal(gm.GetAvailableSets().Count, gm.GetAvailableSets().Distinct().Count());
            Assert.Equal(TurnResult.Success, gm.TryMakeTurn(right));
            Assert.Single(gm.OpenSets);
            // Above twelve open cards, the taken cards are not replaced, so 18 open becomes 15. At
            // twelve, the board is topped back up to 12.
            Assert.Equal(open > 12 ? open - 3 : 12, gm.OpenedCards.Count);
            Assert.DoesNotContain(right[0], gm.OpenedCards);

            int before = gm.OpenedCards.Count;
            gm.AddCards();
            Assert.Equal(before + 3, gm.OpenedCards.Count);
        }

        /// <summary>
        /// Tries every triple i &lt; j &lt; k of the open cards in order, which is 220 triples for
        /// 12 cards. It returns the first one whose correctness matches, or null if none does.
        /// </summary>
        static Set FindTriple(GameManager gm, bool correct)
        {
            var cards = gm.OpenedCards.ToList();
            for (int i = 0; i < cards.Count; i++)
                for (int j = i + 1; j < cards.Count; j++)
                    for (int k = j + 1; k < cards.Count; k++)
                        if (SetHelper.IsSetCorrect(cards[i], cards[j], cards[k]) == correct)
                            return new Set(cards[i], cards[j], cards[k]);
            return null;
        }

        [Fact]
        public void SimpleModeChangeRebuildsTheDeckAndRaisesCardsChanged()
        {
            var gm = new GameManager();
            gm.NewGame();
            int raised = 0;
            gm.CardsChanged += (s, e) => raised++;
            gm.Options.SimpleMode = true;
            Assert.Equal(1, raised);
            Assert.Equal(27, gm.AllCards.Count);
            // Switching to simple mode rebuilds the deck, so the open and undealt cards together
            // hold exactly the 27 red cards.
            Assert.Equal(27, gm.OpenedCards.Count + gm.CurrentCards.Count);
            // Setting the value it already has must not raise CardsChanged again.
            gm.Options.SimpleMode = true;
            Assert.Equal(1, raised);
        }

        [Fact]
        public void OptionsSurviveASaveAndLoad()
        {
            string file = Path.GetTempFileName();
            var options = new Options { EnableSounds = true, BackGround = "b.jpg" };
            options.Save(file);
            var loaded = new Options();
            loaded.Load(file);
            Assert.True(loaded.EnableSounds);
            Assert.Equal("b.jpg", loaded.BackGround);
            File.Delete(file);
        }
    }
}
