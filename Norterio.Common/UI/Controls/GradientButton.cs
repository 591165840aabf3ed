/*
 * Paints a gradient background from BackColor, Alpha and GradientFillOffset. It then draws the
 * pressed image while pressed, or else the normal image. The base foreground is drawn last, on
 * top.
 */
using System.Drawing;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing;

namespace Norterio.Common.UI.Controls
{
    public class GradientButton : ExtendedImageButton
    {
        protected override void DrawBackground(CustomControls.Controls.ImageBasedPaintEventArgs args)
        {
            DrawingHelper.PaintGradientBackground(BackColor, args.Graphics, args.ClientRectangle,
                Alpha, GradientFillOffset);
        }
        protected override void DrawForeground(CustomControls.Controls.ImageBasedPaintEventArgs args)
        {
            // Falls back to Image when no ImagePressed is set, so a pressed button still shows a
            // picture.
            args.Graphics.DrawImageTransparent(IsPressed && ImagePressed != null ? ImagePressed : Image,
                ClientRectangle);
            base.DrawForeground(args);
        }
    }
}
