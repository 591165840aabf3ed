/*
 * Defines two image placement values: the default, and centered.
 */
namespace Norterio.Common.CustomControls.Controls
{
    public enum ImageAlign
    {
        Default = 0,
        Center = 1,
    }
}
