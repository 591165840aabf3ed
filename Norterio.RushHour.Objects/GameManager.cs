#region Namespaces

using System;
using System.Linq;
using Norterio.Common.Localization;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

#endregion

namespace Norterio.RushHour.Objects
{
    /// <summary>
    /// Process-wide singleton. The public constructor still allows other instances, and
    /// XmlSerializer needs it when loading.
    /// </summary>
    public class GameManager
    {
        private static readonly object padlock = new object();
        private static GameManager instance = null;

        /// <summary>
        /// Used to determining whether we must draw the puzzle solution 
        /// only (ignore user input etc)
        /// </summary>
        public bool IsDrawingSolution;

        private EventHandler languageChanged;
        
        private Options options;
        private GameState gameState;

        private int currentPuzzleCardNumber;

        /// <summary>
        /// Reference to the highscores
        /// </summary>
        List<Score> scores;

        /// <summary>
        /// This collection will contain all the puzzles in the game, serialized
        /// from a single xml file (Norterio.RushHour.Objects.Puzzles.xml), embedded
        /// resource file
        /// </summary>
        PuzzleCardCollection puzzleCardCollection;

        List<Skin> skins;

        #region Events

        public event EventHandler LanguageChanged
        {
            add
            {
                languageChanged += value;
            }
            remove
            {
                languageChanged -= value;
            }
        }

        private void InvokeLanguageChanged(EventArgs e)
        {
            var handler = languageChanged;
            if (handler != null) handler(this, e);
        }

        #endregion

        public static GameManager Instance
        {
            get
            {
                // The lock makes creation happen only once, even when first called from several
                // threads.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new GameManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// The default game manager instance will load all the puzzles and
        /// create a new game game with default options
        /// </summary>
        public GameManager()
        {
            Options = new Options();            
            GameState = new GameState();
            Scores = new List<Score>();
            // The puzzles are loaded last, because ResetState writes into the GameState created
            // above.
            LoadPuzzleCards();
        }

        /// <summary>
        /// Determines whether all puzzles have been solved
        /// </summary>
        /// <returns></returns>
        public bool AreAllPuzzlesSolved
        {
            get
            {
                // Uses >= rather than ==, so extra completed states cannot make this false.
                return GameState.Puzzles.Count(item => item.IsCompleted) >= PuzzleCardCollection.Count;
            }
        }

        /// <summary>
        /// Used as an event handler for when the red car exits. It will update the
        /// respective puzzle state for the current puzzle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void puzzleCard_RedCarExit(object sender, EventArgs e)
        {
            // Credits the current card, not the sender. It throws when the current number has no
            // state.
            PuzzleState currentState = GameState.Puzzles[CurrentPuzzleCard.PuzzleNumber];
            currentState.IsCompleted = true;
        }

        #region Properties
        /// <summary>
        /// Gets the current level number (for external usage)
        /// </summary>
        [XmlIgnore]
        public string CurrentLevelNumber
        {
            get { return CurrentPuzzleCard.PuzzleNumber; }
        }

        public GameState GameState
        {
            get { return gameState; }
            set { gameState = value; }
        }    

        public Options Options
        {
            get { return options; }
            set 
            { 
                options = value;
                // The handler is added to each new Options object. The one it replaces keeps its
                // handler.
                options.LanguageChanged += Options_LanguageChanged;
            }
        }

        [XmlIgnoreAttribute]
        public PuzzleCard CurrentPuzzleCard
        {
            // The card is looked up by the number's text, so cards must be numbered "1", "2" and
            // so on. An unknown number throws.
            get { return PuzzleCardCollection[CurrentPuzzleCardNumber.ToString()]; }
        }

        /// <summary>
        /// Gets the current puzlle card number
        /// </summary>
        public int CurrentPuzzleCardNumber
        {
            get { return currentPuzzleCardNumber; }
            set { currentPuzzleCardNumber = value; }
        }

        public List<Score> Scores
        {
            get { return scores; }
            set { scores= value; }
        }

        [XmlIgnore]
        public PuzzleCardCollection PuzzleCardCollection
        {
            get { return puzzleCardCollection; }
            private set { puzzleCardCollection = value; }
        }

        [XmlIgnore]
        public List<Skin> Skins
        {
            get { return skins; }
            private set { skins = value;}
        }

        /// <summary>
        /// Gets the current number of moves for the current puzzle card
        /// </summary>
        [XmlIgnore]
        public int CurrentMoves
        {
            get
            {
                return GameState.Puzzles[CurrentPuzzleCard.PuzzleNumber].Moves;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Will fetch the puzzle card numbers for the easy/normal/expert 
        /// difficulties of the game
        /// </summary>
        /// <param name="difficulty"></param>
        /// <returns></returns>
        public List<string> GetPuzzleCardNumbersForDifficulty(Difficulty difficulty)
        {
            return PuzzleCardCollection
                .Where(item => item.Difficulty == difficulty)
                .Select(item => item.PuzzleNumber)
                .ToList();
        }

        public SolvedState GetSolvedState(Difficulty difficulty)
        {
            return new SolvedState()
            {
                Total = PuzzleCardCollection
                        .Where(item => item.Difficulty == difficulty)
                        .Count(),
                Solved = GameState.GetDifficultyLevelScore(difficulty)
            };
        }

        public bool GetIsLevelSolved(string levelNumber)
        {
            return GameState.GetIsLevelSolved(levelNumber);
        }

        void Options_LanguageChanged(object sender, EventArgs e)
        {
            //Chain the languageChangedEvent to the outside
            InvokeLanguageChanged(e);
        }

        public void NewGame()
        {
            CurrentPuzzleCardNumber = 1;
            CurrentPuzzleCard.Load();
        }

        private void LoadPuzzleCards()
        {
            using (Stream puzzleStream = 
                GetType().Assembly.GetManifestResourceStream
                ("Norterio.RushHour.Objects.Puzzles.xml"))
            {
                XmlSerializer serializer = 
                    new XmlSerializer(typeof(PuzzleCardCollection));
                serializer.UnknownNode += serializer_UnknownNode;
                serializer.UnknownAttribute += serializer_UnknownAttribute;
                serializer.UnknownElement += serializer_UnknownElement;
                PuzzleCardCollection =
                  (PuzzleCardCollection)serializer.Deserialize(puzzleStream);
            }   
            ResetState();
        }

        private void ResetState()
        {
            foreach (PuzzleCard puzzleCard in PuzzleCardCollection)
            {
                // Added without a prior remove, so each ClearState call adds one more handler to
                // every card. Setting IsCompleted again has no further effect.
                puzzleCard.RedCarExit += puzzleCard_RedCarExit;

                // Removing before adding keeps exactly one handler, so a move is counted once per
                // call.
                puzzleCard.VehicleMoved -= puzzleCard_VehicleMoved;
                puzzleCard.VehicleMoved += puzzleCard_VehicleMoved;

                //Create save games for every puzzle card
                if (!GameState.Puzzles.Contains(puzzleCard.PuzzleNumber))
                {
                    // The solution only exists after Load, and BestMoves needs its step count.
                    if (puzzleCard.PuzzleSolution == null)
                    {
                        puzzleCard.Load();
                    }
                    var puzzleState = new PuzzleState()
                    {
                        IsCompleted = false,
                        Moves = 0,
                        PuzzleId = puzzleCard.PuzzleNumber,
                        Difficulty = puzzleCard.Difficulty,
                        BestMoves = puzzleCard.PuzzleSolution
                        .Steps.Count()
                    };
                    GameState.Puzzles.Add(puzzleState);
                }
            }            
        }

        void puzzleCard_VehicleMoved(object sender, EventArgs e)
        {
            // Counts moves on the sender's own card, even when it is not the current one.
            GameState.Puzzles[((PuzzleCard)sender).PuzzleNumber].Moves ++;
        } 

        public void LoadPuzzle(string puzzleNumber)
        {
            // Throws FormatException when the number is not an integer.
            CurrentPuzzleCardNumber = int.Parse(puzzleNumber);
            CurrentPuzzleCard.Load();
        }

        public void SaveGame(string fileName)
        {
            // Everything not marked XmlIgnore is written: options, game state, current number and
            // scores.
            var serializer = new XmlSerializer(typeof(GameManager));

            using (TextWriter writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, this);
            }    
        }

        public void LoadGame(string fileName)
        {
            var serializer = new XmlSerializer(typeof(GameManager));

            serializer.UnknownNode += serializer_UnknownNode;
            serializer.UnknownAttribute += serializer_UnknownAttribute;

            using (FileStream readStream = new FileStream(fileName, FileMode.Open))
            {
                var loadedGame = (GameManager)serializer.Deserialize(readStream);
                // Values are copied into the existing Options rather than replacing it, so
                // subscribers keep their handler and the language event still fires.
                this.Options.SelectedLanguage = loadedGame.Options.SelectedLanguage;
                this.Options.EnableSounds = loadedGame.options.EnableSounds;
                this.CurrentPuzzleCardNumber = loadedGame.CurrentPuzzleCardNumber;
                this.Scores = loadedGame.Scores;
                if (CurrentPuzzleCard == null)
                {
                    //Load game is called after the new game, sometimes
                    //the state is screwed ups a little
                    this.NewGame();
                }
                else
                {
                    //Force load
                    this.CurrentPuzzleCard.Load();
                }
                // The loaded state replaces the current one last. Card events are not wired again
                // here, because the handlers look up states through GameState each time.
                this.GameState = loadedGame.GameState;
            }
        }

        void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            
        }

        void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            
        }

        void serializer_UnknownElement(object sender, XmlElementEventArgs e) { }

        /// <summary>
        /// Clears the state of the puzzle card collection
        /// </summary>
        public void ClearState()
        {
            // After clearing, ResetState adds new zeroed states for every card.
            GameState.Puzzles.Clear();
            ResetState();
        }

        /// <summary>
        /// Reset the puzzle card collection's state.
        /// </summary>
        public void ClearPuzzleCardCollectionState()
        {
            foreach (PuzzleCard card in PuzzleCardCollection)
            {
                card.ResetPuzzle();
            }
        }
        #endregion
    }
}
