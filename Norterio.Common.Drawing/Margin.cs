namespace Norterio.Common.Drawing
{
    /// <summary>
    /// The space kept free around an image, the same on every side.
    /// </summary>
    public class Margin
    {
        public int All { get; set; }
    }
}
