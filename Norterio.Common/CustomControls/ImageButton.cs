using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norterio.Common.CustomControls
{
    /// <summary>
    /// An image button drawn by its owner rather than a control of its own, like the Set game's
    /// cards: it follows the owner's mouse, shows ImageDown while pressed and, on a release inside
    /// it, raises BeforeClick and then Click. The owner calls Paint with its own Graphics.
    /// </summary>
    public class ImageButton
    {
        private readonly Control owner;
        private readonly Point location;
        private bool pressed;

        public event EventHandler BeforeClick;

        public event EventHandler Click;

        public ImageButton(Control owner, Point location)
        {
            this.owner = owner;
            this.location = location;
            owner.MouseDown += owner_MouseDown;
            owner.MouseUp += owner_MouseUp;
        }

        public Image Image { get; set; }

        public Image ImageDown { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        private Rectangle Bounds
        {
            get { return new Rectangle(location.X, location.Y, Width, Height); }
        }

        private void owner_MouseDown(object sender, MouseEventArgs e)
        {
            if (Bounds.Contains(e.X, e.Y))
            {
                pressed = true;
                owner.Invalidate(Bounds);
            }
        }

        private void owner_MouseUp(object sender, MouseEventArgs e)
        {
            if (!pressed)
                return;
            pressed = false;
            owner.Invalidate(Bounds);
            if (Bounds.Contains(e.X, e.Y))
            {
                if (BeforeClick != null)
                    BeforeClick(this, EventArgs.Empty);
                if (Click != null)
                    Click(this, EventArgs.Empty);
            }
        }

        public void Paint(Graphics graphics)
        {
            graphics.DrawImage(pressed && ImageDown != null ? ImageDown : Image, Bounds);
        }
    }
}
