/*
 * Defines the cancellable pre-selection event: handlers read NewSelected and set CancelSelect to
 * veto the change.
 */
using System;

namespace Norterio.SetGame.Controls
{
    public delegate void BeforeCardSelectedEventHandler(object sender, BeforeCardSelectedEventArgs e);

    public class BeforeCardSelectedEventArgs : EventArgs
    {
        public bool CancelSelect { get; set; }
        public bool NewSelected { get; set; }
    }
}
