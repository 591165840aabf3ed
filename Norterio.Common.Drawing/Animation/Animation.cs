using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Norterio.Common.Drawing.Animation
{
    public enum AnimationMode
    {
        /// <summary>
        /// Starts fast and slows down towards the end value, as through a thick liquid.
        /// </summary>
        Viscous
    }

    public enum AnimateDirection
    {
        Up,
        Down,
        Left,
        Right
    }

    public class AnimationEventArgs : EventArgs
    {
        public AnimationEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    /// <summary>
    /// Moves a value from StartValue to EndValue over Duration milliseconds, raising Step with
    /// each new value on the UI thread; the last Step always carries EndValue.
    /// </summary>
    public class Animation
    {
        public const int DefaultDuration = 300;

        private const int Interval = 15;
        private readonly Stopwatch clock = new Stopwatch();
        private System.Windows.Forms.Timer timer;

        public event EventHandler<AnimationEventArgs> Step;

        public AnimationMode Mode { get; set; }

        /// <summary>
        /// How sharply a viscous motion slows down: the covered fraction after a fraction t of
        /// the time is 1 - (1 - t)^(1 + 20 * Acceleration), so 0.05 gives 1 - (1 - t)^2.
        /// </summary>
        public float Acceleration { get; set; }

        public int Duration { get; set; }

        public int StartValue { get; set; }

        public int EndValue { get; set; }

        private bool IsRunning { get { return clock.IsRunning; } }

        public void Start()
        {
            Stop();
            clock.Restart();
            timer = new System.Windows.Forms.Timer { Interval = Interval };
            timer.Tick += (sender, e) => NextStep();
            timer.Start();
        }

        /// <summary>
        /// Runs the whole animation before returning, keeping the UI responsive meanwhile.
        /// </summary>
        public void StartModal()
        {
            Stop();
            clock.Restart();
            while (IsRunning)
            {
                NextStep();
                Application.DoEvents();
                Thread.Sleep(Interval);
            }
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            clock.Reset();
        }

        private void NextStep()
        {
            double t = Duration <= 0 ? 1 : Math.Min(1.0, clock.ElapsedMilliseconds / (double)Duration);
            if (t >= 1)
                Stop();
            double covered = 1 - Math.Pow(1 - t, 1 + 20 * Acceleration);
            EventHandler<AnimationEventArgs> handler = Step;
            if (handler != null)
                handler(this, new AnimationEventArgs(StartValue + (int)Math.Round((EndValue - StartValue) * covered)));
        }
    }
}
