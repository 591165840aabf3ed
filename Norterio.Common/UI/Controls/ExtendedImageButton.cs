/*
 * The pressed state is set on mouse down and cleared on mouse up, and each change invalidates the
 * control. The following paint then picks ImagePressed or Image, drawn with the colour of its
 * top-left pixel left out. The text is drawn afterwards in the foreground pass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// Button that draws its image (ImagePressed while it is held, when there is one) as its
    /// background and its Text centred over it. BeforeClick is raised just before Click.
    /// </summary>
    public class ExtendedImageButton : ExtendedControlBase
    {
        private bool isPressed;

        public event EventHandler BeforeClick;

        public bool IsPressed
        {
            get { return isPressed; }
        }

        protected override void DrawBackground(ImageBasedPaintEventArgs args)
        {
            // The base background comes first, so the image is painted over it.
            base.DrawBackground(args);
            // DrawImageTransparent draws nothing for a null image and casts it to Bitmap.
            args.Graphics.DrawImageTransparent(IsPressed && ImagePressed != null ? ImagePressed : Image, args.ClientRectangle);
        }

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            if (!string.IsNullOrEmpty(Text))
                DrawingHelper.DrawCenteredText(ForeColor, Text, Font, args.ClientRectangle, args.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Set before the base call, so MouseDown handlers already see IsPressed as true.
            isPressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared on every mouse up, including one outside the button.
            isPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            EventHandler handler = BeforeClick;
            if (handler != null)
                handler(this, e);
            // base.OnClick raises Click, which is why BeforeClick handlers all run before any
            // Click handler.
            base.OnClick(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The text is painted in DrawForeground, so a new text needs a repaint.
            Invalidate();
            base.OnTextChanged(e);
        }
    }
}
