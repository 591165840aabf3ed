namespace Norterio.RushHour.Objects
{
    #region NameSpaces
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    #endregion

    public class GameState
    {
        public GameState()
        {
            this.Puzzles = new PuzzleStateCollection();
        }

        /// <summary>
        /// This will calculate the user's total score depending on each of his
        /// PuzzleState's scores.
        /// </summary>
        [XmlIgnore]
        public int TotalScore
        {
            // Computed on every read from the per-puzzle scores; it is not saved.
            get { return this.Puzzles.Sum(item => item.Score); }
        }

        public PuzzleStateCollection Puzzles { get; set; }

        /// <summary>
        /// Gets the solved puzzle count by difficulty
        /// </summary>
        /// <returns></returns>
        internal int GetDifficultyLevelScore(Difficulty difficulty)
        {
            int count = 0;
            foreach (var state in Puzzles)
            {
                // States whose id has no loaded card are skipped. Difficulty comes from the card,
                // not the stored state.
                if (state.IsCompleted && GameManager.Instance.PuzzleCardCollection.Contains(state.PuzzleId))
                    if (GameManager.Instance.PuzzleCardCollection[state.PuzzleId].Difficulty == difficulty)
                        count ++;
            }
            return count;
        }

        internal bool GetIsLevelSolved(string levelNumber)
        {
            // An unknown level counts as unsolved instead of throwing.
            return Puzzles.Contains(levelNumber) && Puzzles[levelNumber].IsCompleted;
        }
    }
}
