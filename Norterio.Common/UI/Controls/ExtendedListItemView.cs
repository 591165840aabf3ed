using System.Drawing;
using Norterio.Common.CustomControls.Controls;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// One item of an ExtendedListControl: the list sets its Parent, lays it out through
    /// GetPreferredSize and ClientRectangle, and asks it to draw itself.
    /// </summary>
    public abstract class ExtendedListItemView
    {
        public ExtendedListControl Parent { get; set; }

        public Rectangle ClientRectangle { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// A negative width or height takes the whole working size on that axis.
        /// </summary>
        public abstract Size GetPreferredSize(ImageBasedPaintEventArgs args, Rectangle workingRectangle);

        public abstract void DrawItem(ImageBasedPaintEventArgs args);
    }
}
