/*
 * Carries a veto for a pending vehicle selection. BoardControl sets CancelSelect while a solution
 * replays or when moving is disabled. NewSelected is a plain flag with no logic here.
 */
using System;

namespace Norterio.RushHour.Controls
{
    public class BeforeVehicleSelectedEventArgs : EventArgs
    {
        private bool cancelSelect;
        private bool newSelected;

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
                return this.newSelected;
            }
            set
            {
                this.newSelected = value;
            }
        }
    }
}
