using System.Collections.Generic;
using System.Drawing;

namespace Norterio.Common.Drawing.Caches
{
    /// <summary>
    /// One shared solid brush per colour, kept like the pens of Pens.
    /// </summary>
    public static class Brushes
    {
        private static readonly Dictionary<Color, Brush> brushes = new Dictionary<Color, Brush>();

        public static Brush GetBrush(Color color)
        {
            return Pens.GetCached<Brush>(brushes, color, c => new SolidBrush(c));
        }
    }
}
