/*
 * Result of GetSolvedState: how many puzzles of one difficulty are solved, out of how many exist.
 */
namespace Norterio.RushHour.Objects
{
    public class SolvedState
    {
        private int solved;
        private int total;

        public int Solved
        {
            get { return solved; }
            set { solved = value; }
        }

        public int Total
        {
            get { return total; }
            set { total = value; }
        }
    }
}
