/*
 * Holds a menu entry's tag, image resource id and text as plain strings with no checks. Also
 * declares the delegate types for list item, buttons-panel and menu click events.
 */
using System;


namespace Norterio.Common.UI.Controls
{
    public class ButtonedMenuItem
    {
        #region [----- Fields -----]

        string tag;
        string imageResourceId;
        string text;

        #endregion [----- Fields -----]
        
        #region [----- Public properties -----]

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public string ImageResourceId
        {
            get { return imageResourceId; }
            set { imageResourceId = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion [----- Public properties -----]
    }

    #region [----- Delegates declarations -----]

    /// <summary>
    /// Represents the method that will handle the click event of a list item or an 
    /// algorithm-based panel (e.g. the scrolling panel).
    /// </summary>
    public delegate void ItemEventHandler(
        object sender,
        ExtendedListItemEventArgs args);
    /// <summary>
    /// Passes the clicked button itself in place of an object sender, so handlers need no cast.
    /// </summary>
    public delegate void ButtonsPanelClickEventHandler(
        ExtendedImageButton item, EventArgs e);
    /// <summary>
    /// Hands the handler the menu item's data rather than the button that shows it. Handlers can
    /// then branch on Tag or Text.
    /// </summary>
    public delegate void MenuClickEventHandler(
        ButtonedMenuItem item, EventArgs e);

    #endregion // [----- Delegates declarations -----]
}
