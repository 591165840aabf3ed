using System.Drawing;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// A list item drawn as a rounded box as wide as the list and LineCount lines of the list's
    /// font high, with DrawTopLayer drawing its content over the box.
    /// </summary>
    public abstract class RoundedListItemViewBase : ExtendedListItemView
    {
        private const int Padding = 5;
        private readonly string text;

        protected RoundedListItemViewBase()
        {
        }

        protected RoundedListItemViewBase(string text)
        {
            this.text = text;
        }

        protected virtual Color BackColor
        {
            get { return Color.White; }
        }

        protected virtual int LineCount
        {
            get { return 1; }
        }

        protected int LineHeight
        {
            get { return Parent.Font.Height + 2; }
        }

        public override Size GetPreferredSize(ImageBasedPaintEventArgs args, Rectangle workingRectangle)
        {
            return new Size(-1, LineCount * LineHeight + 2 * Padding);
        }

        public override void DrawItem(ImageBasedPaintEventArgs args)
        {
            Rectangle rectangle = ClientRectangle;
            rectangle.Inflate(-1, 0);
            args.Graphics.DrawRoundedRectangle(Selected ? Color.Blue : Color.Gray, BackColor, rectangle, new Size(10, 10));
            DrawTopLayer(args);
        }

        /// <summary>
        /// Draws the item's text inside the box.
        /// </summary>
        protected virtual void DrawTopLayer(ImageBasedPaintEventArgs e)
        {
            Rectangle rectangle = ClientRectangle;
            rectangle.Inflate(-Padding, -Padding);
            e.Graphics.DrawString(text, Parent.Font, Norterio.Common.Drawing.Caches.Brushes.GetBrush(Color.Black), rectangle);
        }
    }
}
