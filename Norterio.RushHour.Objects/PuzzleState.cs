namespace Norterio.RushHour.Objects
{
    #region Using Directives

    using System;
    using System.Xml.Serialization;

    #endregion

    /// <summary>
    /// Saved per-puzzle progress. Its keys, move counts and completion flags live in GameState.
    /// </summary>
    public class PuzzleState
    {
        private string puzzleId;
        private int moves;
        private int bestMoves;
        private bool isCompleted;

        private Difficulty difficulty;

        /// <summary>
        /// Gets or sets the puzzle id.
        /// </summary>
        public string PuzzleId
        {
            get { return this.puzzleId; }
            set { this.puzzleId = value; }
        }


        /// <summary>
        /// Gets or sets the moves.
        /// </summary>
        public int Moves
        {
            get { return this.moves; }
            set { this.moves = value; }
        }

        /// <summary>
        /// Gets or sets the best moves.
        /// </summary>
        public int BestMoves
        {
            get { return this.bestMoves; }
            set { this.bestMoves = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is completed.
        /// </summary>
        public bool IsCompleted
        {
            get { return this.isCompleted; }
            set { this.isCompleted = value; }
        }

        /// <summary>
        /// This property stores the selected difficult associated with this card
        /// This is used because we assign a score to a puzzle that has been solved
        /// and the score is calculated based on the difficulty and the additional
        /// moves made.
        /// </summary>
        public Difficulty Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        /// <summary>
        /// We set the score for the current play puzzle only if it has been
        /// completed and if it has a valid number of moves.
        /// The score is computed from the minimum number of moves needed to
        /// solve this puzzle, the moves made and the puzzle difficulty.
        /// </summary>
        [XmlIgnore]
        public int Score
        {
            get
            {
                // No score for an unsolved puzzle or zero moves, which also avoids a division by
                // zero.
                if (!IsCompleted || Moves <= 0) return 0;
                // BestMoves / Moves times 10 to the power Difficulty + 1, e.g. 8 best moves
                // solved in 10 at Intermediate gives 8 * 100 / 10 = 80.
                return (int)(BestMoves * Math.Pow(10, (int)Difficulty + 1) / Moves);
            }
        }

    }
}
