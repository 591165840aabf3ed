/*
 * Holds data for a drag in progress. The constructor stores the pointer point, which BoardControl
 * maps to a cell, and BoardControl sets CancelSelect when PuzzleCard.CheckMove rejects the target.
 * BoardControl computes its own target cell and does not read MoveToCell.
 */
using System;
using System.Drawing;

namespace Norterio.RushHour.Controls
{
    public class VehicleMovingEventArgs : EventArgs
    {
        public VehicleMovingEventArgs(Point point)
        {
            Point = point;
        }

        private Point point;
        private bool cancelSelect;
        private Point moveToCell;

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
    }
}
