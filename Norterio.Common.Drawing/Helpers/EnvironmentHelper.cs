using System.Drawing;
using System.Windows.Forms;

namespace Norterio.Common.Drawing.Helpers
{
    public static class EnvironmentHelper
    {
        /// <summary>
        /// True on a screen of more than 96 dpi, such as a 192-dpi VGA device.
        /// </summary>
        public static bool IsHighResolution(Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                return graphics.DpiX > 96;
            }
        }
    }
}
