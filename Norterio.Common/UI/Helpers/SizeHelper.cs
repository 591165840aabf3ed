using System;
using System.Windows.Forms;

namespace Norterio.Common.UI.Helpers
{
    /// <summary>
    /// Sizes that scale with a view: on a 240x320 screen a text button is 60x26, so three of them
    /// and their gaps fit across, and a square button is 34.
    /// </summary>
    public static class SizeHelper
    {
        public static int GetSimpleButtonWidth(Control control)
        {
            return GetMinLength(control) / 4;
        }

        public static int GetSimpleButtonHeight(Control control)
        {
            return GetMaxLength(control) / 12;
        }

        public static int GetSquareButtonDimension(Control control)
        {
            return GetMinLength(control) / 7;
        }

        public static int GetMinLength(Control control)
        {
            return Math.Min(control.Width, control.Height);
        }

        public static int GetMaxLength(Control control)
        {
            return Math.Max(control.Width, control.Height);
        }
    }
}
