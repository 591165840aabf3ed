/*
 * Works out a size for drawing a bitmap inside a form or rectangle with its proportions kept, and
 * picks a background colour from a bitmap's top-left pixel. Both sizing methods scale the image by
 * a single factor chosen from the target's shape, then truncate the results to whole pixels.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Norterio.Common.Drawing
{
    public static class DrawingHelper
    {

        public static void DrawCross(Graphics graphics, Point centre, int size)
        {
        }

        /// <summary>
        /// Only the form's shape decides the factor: taller than wide scales by the width ratio,
        /// otherwise (square included) by the height ratio, and both image-orientation branches
        /// choose alike. Example: a 480x640 form and an 800x600 image give 480/800 = 0.6, so
        /// 480x360.
        /// </summary>
        public static Size GetbitmapBackImageScaledSize(Form form, Bitmap bitmapBackImage)
        {

            //Scales image to fit the screen

            double scaleFactor = 0;

            if (bitmapBackImage.Height > bitmapBackImage.Width)
            {
                if (form.Height > form.Width)
                {
                    scaleFactor = (double)form.Width / bitmapBackImage.Width;
                }
                else
                {
                    scaleFactor = (double)form.Height / bitmapBackImage.Height;
                }
            }
            else
            {
                if (form.Height > form.Width)
                {
                    scaleFactor = (double)form.Width / bitmapBackImage.Width;
                }
                else
                {
                    scaleFactor = (double)form.Height / bitmapBackImage.Height;
                }
            }

            int width = (int)(bitmapBackImage.Width * scaleFactor);
            int height = (int)(bitmapBackImage.Height * scaleFactor);

            return new Size(width, height);
        }


        /// <summary>
        /// Same rule with the rectangle as the target; e.g. a 300x200 rectangle and a 600x800
        /// bitmap use the height ratio 200/800 = 0.25, giving 150x200.
        /// </summary>
        public static Size GetScaledSize(Rectangle destination, Bitmap bitmap)
        {

            //Scales image to fit the screen

            double scaleFactor = 0;

            if (bitmap.Height > bitmap.Width)
            {
                if (destination.Height > destination.Width)
                {
                    scaleFactor = (double)destination.Width / bitmap.Width;
                }
                else
                {
                    scaleFactor = (double)destination.Height / bitmap.Height;
                }
            }
            else
            {
                if (destination.Height > destination.Width)
                {
                    scaleFactor = (double)destination.Width / bitmap.Width;
                }
                else
                {
                    scaleFactor = (double)destination.Height / bitmap.Height;
                }
            }

            // The int casts truncate, so a fractional pixel is dropped, not rounded.
            int width = (int)(bitmap.Width * scaleFactor);
            int height = (int)(bitmap.Height * scaleFactor);

            return new Size(width, height);
        }



        /// <summary>
        /// Attempts to identify what colour the background of the image is.
        /// </summary>
        public static Color GetTransparentColor(Bitmap image)
        {
            // Only the top-left pixel is sampled, so this matches the background only when that
            // corner shows it.
            return image.GetPixel(0, 0);
        }

        /// <summary>
        /// Fills the rectangle with a vertical gradient from the colour lightened by
        /// gradientFillOffset at the top down to the colour itself, both at the given alpha.
        /// </summary>
        public static void PaintGradientBackground(Color color, Graphics graphics, Rectangle rectangle, int alpha, int gradientFillOffset)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
                return;
            Color top = Color.FromArgb(alpha, System.Math.Min(255, color.R + gradientFillOffset),
                System.Math.Min(255, color.G + gradientFillOffset), System.Math.Min(255, color.B + gradientFillOffset));
            using (Brush brush = new LinearGradientBrush(rectangle, top, Color.FromArgb(alpha, color), LinearGradientMode.Vertical))
            {
                graphics.FillRectangle(brush, rectangle);
            }
        }

        /// <summary>
        /// The upper half of the rectangle, inset by offset on the top, left and right.
        /// </summary>
        public static Rectangle GetUpperRectangleHalfHeight(Rectangle rectangle, int offset)
        {
            return new Rectangle(rectangle.Left + offset, rectangle.Top + offset,
                rectangle.Width - 2 * offset, rectangle.Height / 2 - offset);
        }

        public static Rectangle GetLowerRectangleHalfHeight(Rectangle rectangle)
        {
            return new Rectangle(rectangle.Left, rectangle.Top + rectangle.Height / 2,
                rectangle.Width, rectangle.Height - rectangle.Height / 2);
        }

        public static void DrawCenteredText(Color color, string text, Font font, Rectangle rectangle, Graphics graphics)
        {
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                graphics.DrawString(text, font, Caches.Brushes.GetBrush(color), rectangle, format);
            }
        }

    } //class DrawingHelper
}
