/*
 * Runs one game. It holds the full deck, the undealt pile, the dealt cards and the triples already
 * taken, and it deals from the pile at random. NewGame copies the deck into the pile and deals
 * twelve cards. TryMakeTurn takes a correct triple off the table and tops it back up to twelve,
 * while AddCards deals three extra. A change of simple mode in Options rebuilds the deck, restarts
 * and raises CardsChanged. The manager round-trips through XmlSerializer, and LoadGame copies only
 * the card collections and the taken triples.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Norterio.SetGame.Objects
{
    public class GameManager
    {
        private const int OpenedCardsNormalMaxCount = 12;
        private static readonly object padlock = new object();
        private static GameManager instance;
        private EventHandler cardsChanged;

        public GameManager()
        {
            // The constructor deals nothing, so the pile stays empty and GameState reads
            // PlayerWins until NewGame is called.
            CurrentCards = new CardCollection();
            OpenedCards = new CardCollection();
            OpenSets = new Collection<Set>();
            Options = new Options();
            AllCards = SetHelper.GenerateCards(Options.SimpleMode);
            Options.ModeChanged += Options_ModeChanged;
            
        }

        /// <summary>
        /// The shared instance is created lazily under a lock. The constructor is public too, so
        /// XmlSerializer and other callers can still create separate instances.
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                        instance = new GameManager();
                    return instance;
                }
            }
        }

        #region Events

        public event EventHandler CardsChanged
        {
            add { cardsChanged += value; }
            remove { cardsChanged -= value; }
        }

        #endregion Events

        public void SaveGame(string fileName)
        {
            // The whole manager, including Options, is written to the file, and an existing file
            // is overwritten.
            var serializer = new XmlSerializer(typeof(GameManager));
            using (TextWriter textWriter = new StreamWriter(fileName))
            {
                serializer.Serialize(textWriter, this);
            }
        }

        public void LoadGame(string fileName)
        {
            var serializer = new XmlSerializer(typeof (GameManager));            
            // Any DTD is ignored and no external references are resolved while reading.
            using (var fs = new FileStream(fileName, FileMode.Open))
            using (var reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                var gm = (GameManager)serializer.Deserialize(reader);
                // Only these three values are taken from the file. AllCards and Options stay as
                // they were, and CardsChanged is not raised here.
                CurrentCards = gm.CurrentCards;
                OpenedCards = gm.OpenedCards;
                OpenSets = gm.OpenSets;
            }
        }

        private void OnCardsChanged()
        {
            if (cardsChanged != null)
                cardsChanged(this, new EventArgs());
        }

        private void Options_ModeChanged(object sender, EventArgs e)
        {
            // The deck must be rebuilt before NewGame, because NewGame clones AllCards into the
            // pile. Listeners are notified only after the new deal.
            AllCards = SetHelper.GenerateCards(Options.SimpleMode);
            NewGame();
            OnCardsChanged();
        }

        /// <summary>
        /// Информация, предоставляемая пользователем. Используется в GUI версии.
        /// </summary>
        public Options Options { get; set; }

        public GameState GameState
        {
            // This depends only on the undealt pile: Playing while the pile has cards, PlayerWins
            // once it is empty, whatever is still dealt. PlayerLooses is never returned.
            get { return CurrentCards.Count != 0
                            ? GameState.Playing
                            : GameState.PlayerWins; }
        }

        /// <summary>
        /// Все карты в идеальном порядке. Usage: Для инициализации карт пользователя. 
        /// </summary>
        [XmlIgnore]
        public CardCollection AllCards { get; private set; }
        public CardCollection CurrentCards { get; private set; }
        public CardCollection OpenedCards { get; private set; }
        public Collection<Set> OpenSets { get; private set; }
        
        private void GenerateCards()
        {
            // Cloning gives the pile its own collection, so dealing from it leaves AllCards full.
            // The Card objects are still shared.
            CurrentCards = (CardCollection)AllCards.Clone();
            OpenSets.Clear();
            OpenedCards.Clear();
        }

        public void AddCards()
        {
            // The target is three above the current count. With an empty pile nothing changes, and
            // with one or two cards left only those are dealt.
            OpenCards(OpenedCards.Count + 3);
        }

        private void OpenCards(int totalCardsCount)
        {
            var random = new Random();
            // Each step moves a card at a random pile index to the table, until the target or an
            // empty pile stops the loop. For example, with 9 dealt and a target of 12, three cards
            // move.
            while (OpenedCards.Count < totalCardsCount && CurrentCards.Count > 0)
            {
                int i = random.Next(CurrentCards.Count);
                Card card = CurrentCards[i];
                OpenedCards.Add(card);
                CurrentCards.Remove(card.Key);
            }
        }

        public Set GetAvailableSet()
        {
            // Every ordered choice of three distinct dealt cards is tried, which is n(n-1)(n-2)
            // checks (1320 for twelve cards). The first valid triple is returned, or null if there
            // is none.
            foreach (Card card1 in OpenedCards)
            {
                foreach (Card card2 in OpenedCards)
                {
                    if (card1 == card2) continue;

                    foreach (Card card3 in OpenedCards)
                    {
                        if (card3 == card1 || card3 == card2)
                            continue;

                        var set = new Set(card1, card2, card3);
                        if (SetHelper.IsSetCorrect(set))
                            return set;
                    }
                }
            }
            return null;
        }

        public Collection<Set> GetAvailableSets()
        {
            var result = new Collection<Set>();
            foreach (Card card1 in OpenedCards)
            {
                foreach (Card card2 in OpenedCards)
                {
                    if (card1 == card2) continue;

                    foreach (Card card3 in OpenedCards)
                    {
                        if (card3 == card1 || card3 == card2)
                            continue;

                        var set = new Set(card1, card2, card3);
                        // Each triple is met in all six orders. Set equality ignores order, so
                        // Contains keeps just one copy of each.
                        if (SetHelper.IsSetCorrect(set) && !result.Contains(set))
                            result.Add(set);
                    }
                }
            }
            return result;
        }

        public void NewGame()
        {
            GenerateCards();
            OpenCards(OpenedCardsNormalMaxCount);
        }

        public TurnResult TryMakeTurn(Set set)
        {
            // Only the triple's validity is checked. Each card is then removed from the table by
            // value, and a card that is not on the table is skipped.
            if (SetHelper.IsSetCorrect(set))
            {
                OpenSets.Add(set);
                OpenedCards.Remove(set[0]);
                OpenedCards.Remove(set[1]);
                OpenedCards.Remove(set[2]);
                
                // This tops the table up to twelve rather than adding three, so a table of fifteen
                // left by AddCards drops to twelve after a triple and draws no new cards.
                OpenCards(OpenedCardsNormalMaxCount);
                return TurnResult.Success;
            }
            return TurnResult.Failure;
        }
    }
}
