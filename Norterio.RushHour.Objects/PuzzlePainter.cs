namespace Norterio.RushHour.Objects
{
    using System.Drawing;
    /// <summary>
    /// All methods here are empty, so calling them draws nothing.
    /// </summary>
    public class PuzzlePainter
    {
        /// <summary>
        /// Used to paint the current puzzle and it's vehicles
        /// </summary>
        public void PaintPuzzle(Graphics graphics, PuzzleCard puzzleCard)
        {
        }

        /// <summary>
        /// Used to draw the puzzle's solution step by step
        /// </summary>
        public void PaintPuzzleSolution(Graphics graphics, PuzzleCard puzzleCard)
        {
        }

        private void PaintVehicle(Graphics graphics, Vehicle vehicle)
        {
        }
    }
}
