/*
 * Parses a comma-separated solution into steps keyed by their zero-based position.
 */
namespace Norterio.RushHour.Objects
{
    using System.Collections.Generic;
    public class PuzzleSolution
    {
        /// <summary>
        /// Puzzle solution steps - the key is the step number
        /// </summary>
        private readonly SortedList<int, PuzzleSolutionStep> steps = new SortedList<int, PuzzleSolutionStep>();

        public PuzzleSolution(string solution)
        {
            string[] steps = solution.Split(',');
            // Each token is read by position as vehicle id, direction letter and a one-digit cell
            // count, so "AR2" is vehicle A driving right two cells; a token shorter than three
            // characters throws.
            for (int i = 0; i < steps.Length; i++)
            {
                //Obtain vehicleId, direction and distance
                Steps.Add(i, new PuzzleSolutionStep(i, steps[i].Substring(0, 1), PuzzleHelper.GetDriveDirection(steps[i].Substring(1, 1)), int.Parse(steps[i].Substring(2, 1))));
            }
        }

        public SortedList<int, PuzzleSolutionStep> Steps
        {
            get { return this.steps; }
        }
    }
}
