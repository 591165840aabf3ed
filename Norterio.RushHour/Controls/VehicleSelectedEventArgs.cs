/*
 * Carries the pixel point of a selection, which BoardControl stores and hit-tests into the grab
 * cell.
 */
using System;
using System.Drawing;

namespace Norterio.RushHour.Controls
{
    public class VehicleSelectedEventArgs : EventArgs
    {
        private Point point;

        public Point Point
        {
            get
            {
                return point;
            }
            set
            {
                point = value;
            }
        }
    }
}
