using System.Windows.Forms;
using Norterio.Common.Drawing;
using Norterio.Common.CustomControls;
using Norterio.Common.CustomControls.Controls;

namespace Norterio.RushHour
{
    /// <summary>
    /// Specifies the mode of a message box.
    /// </summary>
    public enum MessageBoxMode
    {
        /// <summary>
        /// Declared in this order, so Info is 0, Question 1 and YesNoCancel 2.
        /// </summary>
        Info, Question, YesNoCancel
    }
}
