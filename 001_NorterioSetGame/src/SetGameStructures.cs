/*
 * Declares a two-mode message box choice and a four-edge integer rectangle.
 */
namespace Norterio.SetGame
{
    public enum MessageBoxMode
    {
        Info,
        Question
    }

    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
