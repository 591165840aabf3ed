using System.Drawing;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// A text button without an image: a rounded frame in its ForeColor, filled grey while it is
    /// held.
    /// </summary>
    public class SimpleButton : ExtendedImageButton
    {
        public SimpleButton()
        {
            // The default key, Color.Transparent, has white's red, green and blue and would drop
            // a white frame and text; black is what the views behind the buttons show anyway.
            TransparencyColor = Color.Black;
        }

        protected override void DrawBackground(ImageBasedPaintEventArgs args)
        {
            Rectangle rectangle = args.ClientRectangle;
            rectangle.Width -= 1;
            rectangle.Height -= 1;
            args.Graphics.DrawRoundedRectangle(ForeColor, IsPressed ? Color.Gray : BackColor, rectangle, new Size(8, 8));
        }
    }
}
