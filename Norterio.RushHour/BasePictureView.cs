/*
 * Provides a list-item view that draws a gray square frame, with the Picture inside it, at the
 * left of the text area. It then moves the caller's text rectangle past the frame so that later
 * text drawing starts beside it.
 */
using System.Drawing;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.UI.Controls;

namespace Norterio.RushHour
{
    internal abstract class BasePictureView : RoundedListItemViewBase
    {
        protected BasePictureView()
        {
        }

        protected BasePictureView(string text)
            : base(text)
            {
            }

        public abstract Image Picture { get; }

        protected virtual void DrawPicture(Graphics graphics, ref Rectangle textRect)
        {
            // The frame is a square whose side equals the text height.
            Rectangle rect = new Rectangle(textRect.Left, textRect.Top, textRect.Height, textRect.Height);
            using (Pen pen = new Pen(Color.Gray))
            {
                graphics.DrawRectangle(pen, rect);
            }

            if (Picture != null)
            {
                // Shrinking by one pixel and offsetting by one puts the image just inside the
                // frame's top and left lines.
                rect.Width -= 1;
                rect.Height -= 1;
                rect.Offset(1, 1);
                graphics.DrawImage(Picture, rect, new Rectangle(0, 0, Picture.Width, Picture.Height), GraphicsUnit.Pixel);
            }

            // With a 20-pixel text height and a picture, the rectangle is 19 wide, so the text
            // moves 24 pixels right; with no picture it moves 25.
            textRect.Offset(rect.Width + 5, 0);
            textRect.Width -= rect.Width + 5;
        }
    }
}
