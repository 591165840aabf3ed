/*
 * A card tile that lives inside an owner control rather than being a control itself. It listens to
 * the owner's mouse events, and on a mouse-up inside its rectangle it first raises
 * BeforeCardSelected with the proposed state. Only if no handler cancels does it flip Selected,
 * repaint its own area and raise CardSelected. Paint must be driven from outside with the owner's
 * Graphics, and Dispose detaches it from the owner.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norterio.SetGame.Objects;
using System.Drawing;
using Color = System.Drawing.Color;

namespace Norterio.SetGame.Controls
{
    internal class CardButton : IDisposable
    {
        private const int offset = 6;        
        private bool disposed = false;

        public event EventHandler CardSelected;
        public event BeforeCardSelectedEventHandler BeforeCardSelected;
        public void OnCardSelected()
        {
            if (CardSelected != null)
                CardSelected(this, new EventArgs());
        }

        /// <summary>
        /// Returns true when no handler is attached or when no handler set CancelSelect; handlers
        /// see the state the card would take in NewSelected.
        /// </summary>
        public bool OnBeforeCardSelected(bool newSelected)
        {
            if (BeforeCardSelected != null)
            {
                BeforeCardSelectedEventArgs args = new BeforeCardSelectedEventArgs() { NewSelected = newSelected };
                BeforeCardSelected(this, args);
                return args.CancelSelect == false;
            }
            return true;
        }

        /// <summary>
        /// Hooks the owner's mouse events at once, so the card reacts to clicks from construction
        /// until Dispose.
        /// </summary>
        public CardButton(Control owner, Rectangle clientArea)
        {
            Owner = owner;
            ClientArea = clientArea;
            Attach(owner);
        }

        private void Attach(Control owner)
        {
            owner.MouseDown += new MouseEventHandler(owner_MouseDown);
            owner.MouseUp += new MouseEventHandler(owner_MouseUp);
        }

        /// <summary>
        /// Every card attached to the same owner gets this event, and HitTest lets only the one
        /// whose area holds the point react; selection toggles on release, not press.
        /// </summary>
        void owner_MouseUp(object sender, MouseEventArgs e)
        {
            if (HitTest(e.X, e.Y))
            {
                if (OnBeforeCardSelected(!Selected))
                {
                    Selected = !Selected;
                    // Invalidates only this tile's rectangle instead of the whole owner.
                    Owner.Invalidate(this.ClientArea);
                    OnCardSelected();
                }
            }
        }

        void owner_MouseDown(object sender, MouseEventArgs e)
        {
        }

        public Card Card { get; set; }

        public bool HitTest(int x, int y)
        {
            return ClientArea.Contains(x, y);
        }

        public Bitmap CardBitmap { get; set; }

        /// <summary>
        /// CardBitmap must be set; the image keeps its aspect ratio and spans the tile width minus
        /// offset on each side.
        /// </summary>
        public void Paint(Graphics gx)
        {
            Pen p = Norterio.Common.Drawing.Caches.Pens.GetPen(Color.Red);
            Pen p2 = Norterio.Common.Drawing.Caches.Pens.GetPen(Color.BlueViolet);

            var transparentColor = Norterio.Common.Drawing.DrawingHelper.GetTransparentColor(this.CardBitmap);
            System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
            // Equal low and high keys skip exactly the pixels of that one color when drawing.
            imageAttributes.SetColorKey(transparentColor, transparentColor);
            Rectangle srcRect = new Rectangle(0, 0, CardBitmap.Width, CardBitmap.Height);
            
            // Example: a 100x150 bitmap in a 62-wide area is drawn 50 wide and 150*50/100 = 75
            // high; integer division truncates.
            int bitmapHeight = CardBitmap.Height * (ClientArea.Width - (offset * 2)) / CardBitmap.Width;
            Rectangle destRect = new Rectangle(ClientArea.Left + offset, ClientArea.Top + offset, ClientArea.Width - (offset * 2), bitmapHeight);
            gx.DrawImage(CardBitmap, destRect, srcRect.Left, srcRect.Top, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttributes);
            imageAttributes.Dispose();

            // ClientArea.Width - 6 equals destRect.Width + 6, so both frames are the same size;
            // when both apply, the highlight drawn second covers the red one.
            if (Selected)
                gx.DrawRectangle(p, destRect.Left - 3, destRect.Top - 3, ClientArea.Width - 6, destRect.Height + 6);
            if (Highlighted)
                gx.DrawRectangle(p2, destRect.Left - 3, destRect.Top - 3, destRect.Width + 6, destRect.Height + 6);
        }




        private Control Owner { get; set; }
        public bool Selected { get; set; }
        public bool Highlighted { get; set; }
        Rectangle ClientArea { get; set; }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handlers are removed only on explicit Dispose; new delegate instances still match
        /// because delegate equality compares target and method. The disposed flag makes repeat
        /// calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Owner.MouseDown -= new MouseEventHandler(owner_MouseDown);
                    Owner.MouseUp -= new MouseEventHandler(owner_MouseUp);
                }

                
                Owner = null;
                disposed = true;
            }
        }

        ~CardButton()
        {
            Dispose(false);
        }

        #endregion
    }
}
