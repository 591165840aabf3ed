/*
 * Gives a control's paint code an off-screen surface in place of the screen. ClientRectangle moves
 * the given client area to the origin, and Image makes a bitmap of that size on first read.
 * Graphics draws into that bitmap, so the first read of Graphics creates both. The caller paints
 * through Graphics and afterwards reads Image to copy the finished picture out.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Norterio.Common.CustomControls.Controls
{
    /// <summary>
    /// Paint data that draws into its own image; the image and its Graphics are created on first
    /// use and freed by Dispose, with the attributes.
    /// </summary>
    public class ImageBasedPaintEventArgs : IDisposable
    {
        private Graphics graphics;
        private Image image;
        private PaintEventArgs innerArgs;
        private readonly ImageAttributes attributes = new ImageAttributes();
        private readonly Rectangle originalClientRect = Rectangle.Empty;
        private Rectangle clientRect = Rectangle.Empty;

        public ImageBasedPaintEventArgs(PaintEventArgs args, Rectangle clientRect, Color transparencyKey)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            this.innerArgs = args;
            this.originalClientRect = clientRect;
            // With the same colour as both the low and the high bound, only that exact colour is
            // keyed out when an image is drawn with these attributes.
            this.attributes.SetColorKey(transparencyKey, transparencyKey);
        }

        public ImageAttributes Attributes
        {
            get { return attributes; }
        }

        public Rectangle ClientRectangle
        {
            get
            {
                // The rectangle keeps its size but starts at the origin, so drawing coordinates
                // match the bitmap's pixels; for example (5, 10, 100, 50) becomes (0, 0, 100, 50).
                if (clientRect.IsEmpty)
                {
                    clientRect = this.originalClientRect;
                    clientRect.X = 0;
                    clientRect.Y = 0;
                }

                return clientRect;
            }
        }

        public Graphics Graphics
        {
            get
            {
                if (this.graphics == null)
                {
                    this.graphics = Graphics.FromImage(Image);
                }

                return this.graphics;
            }
        }

        internal Image Image
        {
            get
            {
                if (image == null)
                {
                    // A zero width or height makes the Bitmap constructor throw, so an empty
                    // client area fails here, on the first read of Image or Graphics.
                    this.image = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
                }

                return this.image;
            }
        }

        public void Dispose()
        {
            // The Graphics is freed before the bitmap it draws into, and each field is nulled so a
            // second Dispose skips it.
            if (this.graphics != null)
            {
                this.graphics.Dispose();
                this.graphics = null;
            }

            if (this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }

            this.attributes.Dispose();
        }
    }
}
