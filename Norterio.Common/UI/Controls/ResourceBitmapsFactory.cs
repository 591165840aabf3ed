/*
 * Bitmaps are cached by resource name for the life of the program. Every caller with the same name
 * gets the same Bitmap instance.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// Loads embedded bitmaps from a control's assembly, once per resource name.
    /// </summary>
    public static class ResourceBitmapsFactory
    {
        private static readonly Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();

        public static Bitmap GetBitmap(string resourceName, Control control)
        {
            // Locking keeps two first requests from both calling Add, which throws on a duplicate
            // key.
            lock (bitmaps)
            {
                Bitmap bitmap;
                if (!bitmaps.TryGetValue(resourceName, out bitmap))
                {
                    // The key is only the name, so a request through a control from another
                    // assembly still returns whichever bitmap was loaded first.
                    bitmap = new Bitmap(control.GetType().Assembly.GetManifestResourceStream(resourceName));
                    bitmaps.Add(resourceName, bitmap);
                }
                return bitmap;
            }
        }
    }
}
