/*
 * A saved highscore entry: player name, save time and total score.
 */
#region Namespaces

using System;

#endregion

namespace Norterio.RushHour.Objects
{
    public class Score
    {
        public string Name { get; set; }

        public DateTime SavedAt { get; set; }

        public int TotalScore { get; set; }
    }
}
