namespace Norterio.RushHour
{
    using System.Windows.Forms;

    using Norterio.Common.CustomControls.Controls;
    using Norterio.Common.Drawing.Helpers;
    using Norterio.Common.Localization;
    using Norterio.Common.UI.Forms;
    using Norterio.Common.UI.Helpers;

    /// <summary>
    ///     The input message box form.
    /// </summary>
    public partial class InputMessageBoxForm : BaseControl
    {
    }
}
