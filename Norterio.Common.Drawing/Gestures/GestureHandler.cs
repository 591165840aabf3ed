using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norterio.Common.Drawing.Gestures
{
    /// <summary>
    /// A form or control whose pointer events a GestureHandler can follow.
    /// </summary>
    public interface ISupportsGestures
    {
        event MouseEventHandler MouseDown;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseUp;
    }

    public delegate void GestureEventHandler(object sender, GestureEventArgs args);

    public class GestureEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raises Gesture when a press is dragged further than a few pixels and then released; a
    /// plain tap raises nothing.
    /// </summary>
    public class GestureHandler
    {
        private const int DragThreshold = 5;
        private Point pressPoint;
        private bool pressed;
        private bool dragged;

        public event GestureEventHandler Gesture;

        public GestureHandler(ISupportsGestures target)
        {
            target.MouseDown += (sender, e) => { pressed = true; dragged = false; pressPoint = e.Location; };
            target.MouseMove += (sender, e) =>
            {
                if (pressed && (Math.Abs(e.X - pressPoint.X) > DragThreshold || Math.Abs(e.Y - pressPoint.Y) > DragThreshold))
                    dragged = true;
            };
            target.MouseUp += (sender, e) =>
            {
                GestureEventHandler handler = Gesture;
                if (pressed && dragged && handler != null)
                    handler(sender, new GestureEventArgs());
                pressed = false;
            };
        }
    }
}
