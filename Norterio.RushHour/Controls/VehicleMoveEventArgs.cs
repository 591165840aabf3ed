using System;
using System.Drawing;

namespace Norterio.RushHour.Controls
{
    /// <summary>
    /// Holds data for a finished move: the pointer point, a target cell and two flags. Each is a
    /// plain field behind a public setter, so any handler may overwrite it. BoardControl's
    /// VehicleMoved handler reads none of them.
    /// </summary>
    public class VehicleMoveEventArgs : EventArgs
    {
        /// <summary>
        /// With no constructor, both points start at (0,0) and both flags start false until a
        /// setter runs.
        /// </summary>
        private Point point;
        private Point moveToCell;
        private bool cancelSelect;
        private bool newSelected;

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

        public Point MoveToCell
        {
            get
            {
                return moveToCell;
            }
            set
            {
                moveToCell = value;
            }
        }

        public bool CancelSelect
        {
            get
            {
                return cancelSelect;
            }
            set
            {
                cancelSelect = value;
            }
        }

        public bool NewSelected
        {
            get
            {
                return newSelected;
            }
            set
            {
                newSelected = value;
            }
        }
    }
}
