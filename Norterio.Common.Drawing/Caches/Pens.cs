using System;
using System.Collections.Generic;
using System.Drawing;

namespace Norterio.Common.Drawing.Caches
{
    /// <summary>
    /// One shared pen per colour, created on first use and kept for the life of the program.
    /// </summary>
    public static class Pens
    {
        private static readonly Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();

        public static Pen GetPen(Color color)
        {
            return GetCached(pens, color, c => new Pen(c));
        }

        internal static T GetCached<T>(Dictionary<Color, T> cache, Color color, Func<Color, T> create)
        {
            lock (cache)
            {
                T item;
                if (!cache.TryGetValue(color, out item))
                {
                    item = create(color);
                    cache.Add(color, item);
                }
                return item;
            }
        }
    }
}
