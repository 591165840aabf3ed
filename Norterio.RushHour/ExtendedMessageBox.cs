namespace Norterio.RushHour
{
    using System.Windows.Forms;

    using Norterio.Common.UI.Forms;
}
