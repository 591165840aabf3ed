using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Norterio.Common.Drawing.Helpers
{
    /// <summary>
    /// Drawing operations on a Graphics: constant-alpha blending, colour-keyed images and rounded
    /// boxes.
    /// </summary>
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Draws the bitmap at x, y with every pixel's opacity scaled by alpha/255.
        /// </summary>
        public static void DrawAlpha(this Graphics graphics, Bitmap bitmap, byte alpha, int x, int y)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                graphics.DrawImage(bitmap, new Rectangle(x, y, bitmap.Width, bitmap.Height),
                    0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// Stretches the image over the rectangle, leaving out the colour of its top-left pixel.
        /// </summary>
        public static void DrawImageTransparent(this Graphics graphics, Image image, Rectangle destination)
        {
            if (image == null)
                return;
            Color key = DrawingHelper.GetTransparentColor((Bitmap)image);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorKey(key, key);
                graphics.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// Fills and outlines the rectangle with corners rounded by the given ellipse size.
        /// </summary>
        public static void DrawRoundedRectangle(this Graphics graphics, Color border, Color fill, Rectangle rectangle, Size corner)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(rectangle.Left, rectangle.Top, corner.Width, corner.Height, 180, 90);
                path.AddArc(rectangle.Right - corner.Width, rectangle.Top, corner.Width, corner.Height, 270, 90);
                path.AddArc(rectangle.Right - corner.Width, rectangle.Bottom - corner.Height, corner.Width, corner.Height, 0, 90);
                path.AddArc(rectangle.Left, rectangle.Bottom - corner.Height, corner.Width, corner.Height, 90, 90);
                path.CloseFigure();
                graphics.FillPath(Caches.Brushes.GetBrush(fill), path);
                graphics.DrawPath(Caches.Pens.GetPen(border), path);
            }
        }
    }
}
