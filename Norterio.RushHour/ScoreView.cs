/*
 * Draws one saved score as a light-gray rounded list item with two lines. The first line shows the
 * score's name, or ??? when the name is null or empty. The second line uses a font one point
 * smaller and shows the localized save time at the left and the localized total at the right. The
 * constructor rejects a null score and the setter is private, so the drawing code always has a
 * score.
 */
using System;
using System.Drawing;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.UI.Controls;

namespace Norterio.RushHour
{
    /// <summary>
    /// Represesnt the score view. Used in ListView
    /// </summary>
    internal class ScoreView : RoundedListItemViewBase
    {
        #region Properties
        #region BackColor
        protected override Color BackColor { get { return Color.LightGray; } }
        #endregion

        #region Score
        /// <summary>
        /// Represent associated score.
        /// </summary>
        public Objects.Score Score { get; private set; }
        #endregion

        #region LineCount
        /// <summary>
        /// Two text lines: the name, and a second line holding both the save time and the total.
        /// </summary>
        protected override int LineCount { get { return 2; } }
        #endregion
        #endregion

        #region Constructors
        public ScoreView(Objects.Score score)
        {
            if (score == null)
            {
                throw new ArgumentNullException("score");
            }

            this.Score = score;
        }
        #endregion

        #region Paint methods
        protected override void DrawTopLayer(ImageBasedPaintEventArgs e)
        {
            if (this.Score != null)
            {
                // Initialize rect
                Rectangle rect = ClientRectangle;
                // Leaves 5 pixels of padding inside the item on every side.
                rect.Inflate(-5, -5);
                // Init format
                using (StringFormat sf = new StringFormat())
                using (SolidBrush textBrush = new SolidBrush(Color.Black))
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Near;

                    // Write text
                    e.Graphics.DrawString(string.IsNullOrEmpty(this.Score.Name) ? "???" : this.Score.Name,
                        Parent.Font, textBrush, rect, sf);

                    // The smaller font is disposed once both second-line strings are drawn; Parent
                    // must be set to supply the base font.
                    using (Font smallFont = new Font(Parent.Font.Name, Parent.Font.Size - 1, FontStyle.Regular))
                    {
                        // Moves the rectangle down one line and shrinks it by the same amount, so
                        // its bottom edge stays where it was.
                        rect.Offset(0, LineHeight);
                        rect.Height -= LineHeight;

                        // The localized scoreSavedAt string is a format string that receives
                        // SavedAt as its argument.
                        e.Graphics.DrawString(
                            string.Format(Common.Localization.ResourceManager.Instance.GetString("scoreSavedAt"),
                                          this.Score.SavedAt),
                                          smallFont, textBrush, rect, sf);

                        // Far alignment right-aligns the total in the same rectangle, so it shares
                        // the second line with the save time.
                        sf.Alignment = StringAlignment.Far;

                        e.Graphics.DrawString(
                           string.Format(Common.Localization.ResourceManager.Instance.GetString("scoreInfo"),
                                         this.Score.TotalScore),
                                         smallFont, textBrush, rect, sf);
                    }
                }
            }
        }

        #endregion
    }
}
