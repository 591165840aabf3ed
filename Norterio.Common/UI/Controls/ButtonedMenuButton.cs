/*
 * An image button for a menu. When it is built, it loads a default bitmap from the embedded
 * resources of its own assembly. When AdditionalImage is set, it paints that image in the upper
 * half and the text centered in the lower half. Otherwise it falls back to the base foreground
 * drawing.
 */
using Norterio.Common.Drawing;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing.Caches;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Controls
{
    class ButtonedMenuButton : ExtendedImageButton
    {
        const string DefaultImageResourceId = "MenuButton.png";

        #region [----- Fields -----]

        /// <summary>
        /// Only stored and returned by the property; nothing in this class reads it for painting.
        /// </summary>
        ButtonedMenuItem buttonedMenuItem;
        AlphaImage additionalImage;

        #endregion [----- Fields -----]
        
        
        #region [----- Public properties -----]

        public ButtonedMenuItem ButtonedMenuItem
        {
            get { return buttonedMenuItem; }
            set { buttonedMenuItem = value; }
        }

        public ButtonedMenuButton()
        {
            // The resource name is the assembly's short name followed by
            // ".Resources.MenuButton.png", so the bitmap must be embedded under that exact path.
            Image = ResourceBitmapsFactory.GetBitmap(
                this.GetType().Assembly.GetName().Name + ".Resources." + DefaultImageResourceId, 
                this);
        }

        #endregion [----- Public properties -----]



        public AlphaImage AdditionalImage
        {
            get { return additionalImage; }
            set { additionalImage = value; }
        }

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            // The additional image replaces the base foreground entirely, which is why the text is
            // drawn here by hand.
            if (AdditionalImage != null)
            {
                AdditionalImage.DrawCenteredFixedHeight(args.Graphics,
                    DrawingHelper.GetUpperRectangleHalfHeight(ClientRectangle, 5));
                DrawingHelper.DrawCenteredText(ForeColor, Text, Font,
                    DrawingHelper.GetLowerRectangleHalfHeight(ClientRectangle),
                    args.Graphics);
            }
            else
                base.DrawForeground(args);
        }
    }
}
