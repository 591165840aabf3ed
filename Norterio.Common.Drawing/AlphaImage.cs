using System.Drawing;

namespace Norterio.Common.Drawing
{
    /// <summary>
    /// An image drawn with its own alpha channel, scaled to a given height with its proportions
    /// kept.
    /// </summary>
    public class AlphaImage
    {
        private readonly Image image;

        public AlphaImage(Image image)
        {
            this.image = image;
        }

        /// <summary>
        /// Scales the image to the rectangle's height and centres it horizontally; e.g. a 20x10
        /// image in a 100x40 rectangle is drawn 80x40 at x + 10.
        /// </summary>
        public void DrawCenteredFixedHeight(Graphics graphics, Rectangle rectangle)
        {
            int width = image.Width * rectangle.Height / image.Height;
            graphics.DrawImage(image, new Rectangle(rectangle.Left + (rectangle.Width - width) / 2, rectangle.Top, width, rectangle.Height));
        }
    }
}
