// Stand-in for the Windows Mobile platform assembly Microsoft.WindowsCE.Forms: a desktop has no
// soft keyboard (SIP), so the input panel only remembers whether it was asked to show.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        public bool Enabled { get; set; }
    }
}
