using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Objects.Collections;
using Norterio.Common.UI.Themes;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// Represents a custom control that lets the user pan its contents with the finger or
    /// slide the items to reorder them or perform quick actions.
    /// </summary>
    /// <remarks>Designed for use with a touch screen</remarks>
    public class ExtendedListControl : ExtendedControlBase
    {
        #region Events
        /// <summary>
        /// Occurs when the user clicks an item and slides it.
        /// </summary>
        public event ItemEventHandler ItemSlide;
        /// <summary>
        /// Occurs when this control starts scrolling and moves its contents.
        /// </summary>
        public event MouseEventHandler Scrolling;
        /// <summary>
        /// Occurs when the selected item is changed.
        /// </summary>
        public event EventHandler SelectedItemChanged;
        /// <summary>
        /// Occurs when the scroll bar visibility changes.
        /// </summary>
        public event EventHandler ShowScrollbarChanged;
        /// <summary>
        /// Occurs when the user clicks an item.
        /// </summary>
        public event ItemEventHandler ItemClick;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value indicating if the control can scroll its contents.
        /// </summary>
        public bool AllowScrolling
        {
            get { return allowScrolling; }
            set { allowScrolling = value; }
        }
        private bool allowScrolling;

        /// <summary>
        /// Gets a value indicating if the control can slide the items to reorder them or
        /// perform quick actions.
        /// </summary>
        /// <value>
        /// <b>true</b> if the user can slide the items to reorder them or perform quick
        /// actions; otherwise, <b>false</b>.
        /// </value>
        public bool AllowSliding
        {
            get { return allowSliding; }
            set { allowSliding = value; }
        }
        private bool allowSliding;

        /// <summary>
        /// Gets or sets a theme that paints this control.
        /// </summary>
        public ExtendedListControlTheme Theme
        {
            get { return theme; }
            set
            {
                // The control listens to the theme it paints with, and to no other.
                if (theme != null)
                    theme.PropertyChanged -= Theme_PropertyChanged;
                theme = value;
                theme.PropertyChanged += Theme_PropertyChanged;
            }
        }
        private ExtendedListControlTheme theme;
        #endregion

        #region Protected Properties
        /// <summary>
        /// Gets a collection of items that belong to this control.
        /// </summary>
        public IList<ExtendedListItemView> Items
        {
            get { return items; }
        }
        private readonly ObservableCollection<ExtendedListItemView> items = new ObservableCollection<ExtendedListItemView>();
        #endregion

        #region Private Fields
        Rectangle fullRectangle = Rectangle.Empty;
        Point initialMousePosition = Point.Empty;
        Point lastMousePosition = Point.Empty;
        Size previousSize = Size.Empty;
        Point offset = Point.Empty;
        ListControlOperation listControlOperation;
        Orientation orientation = Orientation.Vertical;
        Rectangle scrollBarRectangle = Rectangle.Empty;
        Rectangle scrollThumbRectangle = Rectangle.Empty;
        ExtendedListItemView selectedItem;
        bool showScrollbar;
        Point speed = Point.Empty;
        ExtendedListItemView slidingItem;  
        Point targetOffset = Point.Empty;
        bool shouldInvalidate;
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ExtendedListControl"/> class.
        /// </summary>
        public ExtendedListControl()
        {
            AllowSliding = true;
            AllowScrolling = true;

            Theme = new ExtendedListControlTheme();

            items.CollectionChanged += items_CollectionChanged;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating if the contents can be moved behind the limits of
        /// the control.
        /// </summary>
        public bool LockOnBounds
        {
            get { return lockOnBounds; }
            set { lockOnBounds = value; }
        }
        private bool lockOnBounds;

        /// <summary>
        /// Gets or sets a value indicating whether control performs the largest adjustment
        /// possible to make sure that all items are shown on scroll.
        /// </summary>
        public bool ShowEntireItem
        {
            get { return showEntireItem; }
            set { showEntireItem = value; }
        }
        private bool showEntireItem;

        /// <summary>
        /// Gets the point where the first item is drawn inside the client area.
        /// </summary>
        public Point Offset
        {
            get
            {
                return this.offset;
            }
            // Every assignment is clamped first. The items are then moved by the old offset minus
            // the new one, so the contents move opposite to the offset. For example, raising Y
            // from 0 to 30 moves every item up by 30 pixels. The Scrolling event fires before the
            // items move.
            private set
            {
                value = AdjustOffset(value, LockOnBounds);

                // An unchanged offset after clamping raises no Scrolling event and causes no
                // repaint.
                if (offset == value)
                {
                    return;
                }

                int x = offset.X - value.X,
                    y = offset.Y - value.Y;

                OnScrolling(x, y);
                MoveItems(x, y);

                // Set the offset.
                offset = value;
                // Refresh the control.
                this.ExtendedRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the containing list of items.
        /// </summary>
        /// <value>The orientation of the items.</value>
        public Orientation Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                if (value == orientation)
                {
                    return;
                }

                orientation = value;
                ExtendedRefresh();
            }
        }

        /// <summary>
        /// Gets the item that has selection.
        /// </summary>
        public ExtendedListItemView SelectedItem
        {
            get
            {
                return selectedItem;
            }
            // The old item is deselected before the new one is selected, so at most one item
            // carries the Selected flag. If the new item lies above or below the client area, the
            // list scrolls by the overlap without easing. SelectedItemChanged fires even when the
            // new value is null.
            set
            {
                if (selectedItem == value)
                {
                    return;
                }

                if (selectedItem != null)
                {
                    selectedItem.Selected = false;
                }

                selectedItem = value;

                if (selectedItem != null)
                {
                    selectedItem.Selected = true;

                    // Scroll the item into view if it's not visible
                    if (selectedItem.ClientRectangle.Top < 0)
                    {
                        // Item rectangles are already in scrolled coordinates, so a negative Top
                        // is the distance to scroll up.
                        targetOffset = new Point(Offset.X, Offset.Y + selectedItem.ClientRectangle.Top);
                        Offset = targetOffset;
                    }
                    else if (selectedItem.ClientRectangle.Bottom > ClientRectangle.Bottom)
                    {
                        targetOffset = new Point(Offset.X, Offset.Y + (selectedItem.ClientRectangle.Bottom - ClientRectangle.Bottom));
                        Offset = targetOffset;
                    }
                }

                OnSelectedItemChanged();
                ExtendedRefresh();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should draw its scrollbars.
        /// </summary>
        /// <value>
        /// <b>true</b> if the control can draw its scrollbars; otherwise, <b>false</b>.
        /// </value>
        public bool ShowScrollbar
        {
            get
            {
                return showScrollbar;
            }
            set
            {
                showScrollbar = value;
                OnShowScrollbarChanged();
            }
        }
        #endregion

        #region Private Events
        private void Theme_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ExtendedRefresh();
        }

        /// <summary>
        /// Only the first entry of each change is processed. New items get this control as their
        /// parent and force a relayout.
        /// </summary>
        private void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<ExtendedListItemView> e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                e.NewItems[0].Parent = this;
                fullRectangle = Rectangle.Empty;
                ExtendedRefresh();
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Clearing the selection before the item is detached keeps SelectedItem from
                // referring to an item outside the list.
                if (e.OldItems[0] == SelectedItem)
                {
                    SelectedItem = null;
                }

                e.OldItems[0].Parent = null;

                if (items.Count == 0)
                {
                    // An empty list resets the offset and target directly, bypassing the setter,
                    // so no Scrolling event fires and no items are moved.
                    offset = targetOffset = Point.Empty;
                }

                fullRectangle = Rectangle.Empty;
                ExtendedRefresh();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Ajusts an offset to accomodate the constraints of moving and content size.
        /// </summary>
        /// <param name="value">A point that represents the offset to be adjusted.</param>
        /// <param name="lockOnBounds">
        /// <b>true</b> to lock the contents in the bounds of this control; otherwise,
        /// <b>false</b>
        /// </param>
        /// <returns>The adjusted point.</returns>
        protected virtual Point AdjustOffset(Point value, bool lockOnBounds)
        {
            // Until a layout has measured the contents, every offset collapses to zero.
            if (fullRectangle.IsEmpty)
            {
                return Point.Empty;
            }

            // X must be larger than or equal to zero and lesser than or equal to the control's width minus the maximum width of an item.
            if (Orientation == Orientation.Vertical || lockOnBounds)
            {
                if (value.X < 0)
                {
                    value.X = 0;
                }
                else
                {
                    // Math.Max keeps the limit at zero when the content is smaller than the
                    // control, so short content cannot scroll.
                    int max = Math.Max(0, fullRectangle.Width - ClientRectangle.Width);

                    if (value.X > max)
                    {
                        value.X = max;
                    }
                }
            }

            // Y must be larger than or equal to zero and lesser than or equal to the control's height minus the maximum height of an item.
            if (Orientation == Orientation.Horizontal || lockOnBounds)
            {
                if (value.Y < 0)
                {
                    value.Y = 0;
                }
                else
                {
                    int max = Math.Max(0, fullRectangle.Height - ClientRectangle.Height);

                    if (value.Y > max)
                    {
                        value.Y = max;
                    }
                }
            }

            // Return the adjusted offset.
            return value;
        }

        /// <summary>
        /// Draws the background of this control.
        /// </summary>
        protected override void DrawBackground(ImageBasedPaintEventArgs args)
        {
            // Layout is lazy. Any change that empties fullRectangle is laid out again on the next
            // paint, because measuring items needs the paint arguments.
            if (fullRectangle.IsEmpty)
            {
                LayoutItems(args);
            }

            // The thumb is recomputed on every paint because it depends on the current offset.
            UpdateScrollbarThumb();

            args.Graphics.Clear(BackColor);

            if (Theme.BackgroundImage != null)
            {
                args.Graphics.DrawImage(Theme.BackgroundImage, ClientRectangle, new Rectangle(0, 0, Theme.BackgroundImage.Width, Theme.BackgroundImage.Height), GraphicsUnit.Pixel);
            }

            DrawScrollBar(args);
        }

        private void DrawScrollBar(ImageBasedPaintEventArgs args)
        {
            if (ShowScrollbar && !scrollBarRectangle.IsEmpty)
            {
                using (Pen pen = new Pen(Theme.ScrollBarColor))
                {
                    args.Graphics.DrawRectangle(pen, scrollBarRectangle);
                }

                if (!scrollThumbRectangle.IsEmpty)
                {
                    using (Brush brush = Theme.ScrollTextureImage != null ?
                                new TextureBrush(Theme.ScrollTextureImage) :
                                (Brush)new SolidBrush(Theme.ScrollBarColor))
                    {
                        args.Graphics.FillRectangle(brush, scrollThumbRectangle);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the items of this control inside to the specified graphics.
        /// </summary>
        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            foreach (var item in items)
            {
                // Only items that intersect the area being painted are drawn.
                if (args.ClientRectangle.IntersectsWith(item.ClientRectangle))
                {
                    item.DrawItem(args);
                }
            }

            DrawSelectedItem(args);
        }

        private void DrawSelectedItem(ImageBasedPaintEventArgs args)
        {
            // The focus mark is a dashed line inset 3 pixels along the bottom of the selected
            // item. It is drawn only while the control has focus, and focus changes repaint the
            // control to add or remove it.
            if (selectedItem != null && Focused)
            {
                using (Pen pen = new Pen(Theme.FocusedItemRectangleColor))
                {
                    pen.DashStyle = DashStyle.Dash;
                    args.Graphics.DrawLine(pen, selectedItem.ClientRectangle.Left + 3, selectedItem.ClientRectangle.Bottom - 3, selectedItem.ClientRectangle.Right - 3, selectedItem.ClientRectangle.Bottom - 3);
                }
            }
        }

        /// <summary>
        /// Gets an item at a specific point.
        /// </summary>
        /// <param name="point">
        /// A point relative to the top-left corner of the control.
        /// </param>
        /// <returns>The item at the specified point.</returns>
        public ExtendedListItemView GetItemAt(Point point)
        {
            // Converts the point into the coordinates the item rectangles use, which are relative
            // to the client rectangle.
            point = new Point(point.X - ClientRectangle.Left, point.Y - ClientRectangle.Top);

            foreach (var item in Items)
            {
                if (item.ClientRectangle.Contains(point))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Performs the layout for an item that passes through the specified workingRect.
        /// </summary>
        /// <param name="args">Paint event args.</param>
        /// <param name="item">The item that is laied out.</param>
        /// <param name="workingRect">
        /// Contains the parameters for the item that will be laid out.
        /// </param>
        protected virtual void LayoutItem(ImageBasedPaintEventArgs args, ExtendedListItemView item, ref System.Drawing.Rectangle workingRect)
        {
            // A negative preferred dimension means the item takes the full remaining working size
            // on that axis.
            Size s = item.GetPreferredSize(args, workingRect);
            System.Drawing.Rectangle rectangle = new Rectangle(workingRect.Left, workingRect.Top, s.Width >= 0 ? s.Width : workingRect.Width, s.Height >= 0 ? s.Height : workingRect.Height);

            // Each item advances the working rectangle by its size plus a 3-pixel gap. For
            // example, items 50 high in a vertical list start at 0, 53 and 106. The remaining size
            // stops at zero rather than going negative.
            if (Orientation == Orientation.Vertical)
            {
                int height = rectangle.Height + 3;
                workingRect.Offset(0, height);
                workingRect.Height = workingRect.Height < height ? 0 : workingRect.Height - height;
            }
            else
            {
                int width = rectangle.Width + 3;
                workingRect.Offset(width, 0);
                workingRect.Width = workingRect.Width < width ? 0 : workingRect.Width - width;
            }

            item.ClientRectangle = rectangle;
        }

        /// <summary>
        /// Lays out the items that are parts of this control.
        /// </summary>
        protected virtual void LayoutItems(ImageBasedPaintEventArgs args)
        {
            // Set items.
            fullRectangle = Rectangle.Empty; // This is the rectangle that is encompassing all the items.

            System.Drawing.Rectangle workingRect = ClientRectangle;
            workingRect.X = workingRect.Y = 0;

            System.Drawing.Rectangle itemsRectangle = workingRect;

            // Subtract the scrollbar size from the working rectangle
            if (ShowScrollbar)
                if (Orientation == Orientation.Horizontal)
                    itemsRectangle.Height -= 10;
                else
                    itemsRectangle.Width -= 10;

            foreach (var item in items)
            {
                // Perform layout for items in this containing list item.
                LayoutItem(args, item, ref itemsRectangle);

                fullRectangle = Rectangle.Union(fullRectangle, item.ClientRectangle);
            }

            // Adding the client rectangle to the union makes the content at least as large as the
            // control, so the clamp limits never go below zero.
            fullRectangle = Rectangle.Union(fullRectangle, workingRect);
            if (ShowScrollbar)
                UpdateScrollbarRectangle();

            {
                {
                    Point delta;

                    // Reapplies the existing scroll to the freshly laid-out items.
                    if (!Offset.IsEmpty)
                    {
                        MoveItems(-Offset.X, -Offset.Y);
                    }

                    // Scroll the selected item into view if available.
                    if (SelectedItem != null)
                    {
                        // Get the delta X and Y.
                        delta = Point.Empty;

                        // If SelectedItem left is greater than client rectangle.
                        if (ClientRectangle.Left > SelectedItem.ClientRectangle.Left)
                        {
                            delta.X = ClientRectangle.Left - SelectedItem.ClientRectangle.Left;
                        }
                        else if (ClientRectangle.Right < SelectedItem.ClientRectangle.Right)
                        {
                            delta.X = ClientRectangle.Right - SelectedItem.ClientRectangle.Right;
                        }

                        // If SelectedItem top is greater than client rectangle.
                        if (ClientRectangle.Top > SelectedItem.ClientRectangle.Top)
                        {
                            delta.Y = ClientRectangle.Top - SelectedItem.ClientRectangle.Top;
                        }
                        else if (ClientRectangle.Bottom < SelectedItem.ClientRectangle.Bottom)
                        {
                            delta.Y = ClientRectangle.Bottom - SelectedItem.ClientRectangle.Bottom;
                        }

                        // If the scroll is needed, perform the scroll.
                        if (!delta.IsEmpty)
                        {
                            // Trigger the scrolling event.
                            OnScrolling(delta.X, delta.Y);

                            // Move the items.
                            MoveItems(delta.X, delta.Y);

                            // Update the offset.
                            offset = new Point(offset.X - delta.X, offset.Y - delta.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the items that are parts of this control.
        /// </summary>
        ///
        /// <param name="x">The offset by which the x-coordinates will be moved.</param>
        /// <param name="y">The offset by which the y-coordinates will be moved.</param>
        protected virtual void MoveItems(int x, int y)
        {
            System.Drawing.Rectangle rectangle;

            // Set items.
            foreach (var item in items)
            {
                rectangle = item.ClientRectangle;
                rectangle.Offset(x, y);
                item.ClientRectangle = rectangle;
            }
        }

        /// <summary>
        /// Raises the <see cref="ExtendedControlBase.GotFocus"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (SelectedItem == null && items.Count > 0)
            {
                SelectedItem = items[0];
            }

            ExtendedRefresh();
        }

        private void OnItemClick(ExtendedListItemView item)
        {
            var ev = ItemClick;
            if (ev != null)
            {
                ev(this, new ExtendedListItemEventArgs(item));
            }
        }

        private void OnItemSlide(ExtendedListItemView item)
        {
            var ev = ItemSlide;
            if (ev != null)
            {
                ev(this, new ExtendedListItemEventArgs(item));
            }
        }

        /// <summary>
        /// Raises the <see cref="ExtendedControlBase.KeyDown"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    {
                        // The key counts as handled only if the selection actually moved. At
                        // either end of the list, or with no selection, the key is passed to the
                        // base class.
                        if ((e.KeyCode == Keys.Right && SelectNextItem()) || (e.KeyCode == Keys.Left && SelectPreviousItem()))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    break;

                case Keys.Return:
                    {
                        // Enter raises ItemClick for the selection, as a tap does. With nothing
                        // selected, the key goes to the base class.
                        if (SelectedItem != null)
                        {
                            OnItemClick(SelectedItem);
                            e.Handled = true;
                            return;
                        }
                    }
                    break;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the <see cref="ExtendedControlBase.LostFocus"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            ExtendedRefresh();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event and determines if the operation is
        /// selecting an item or changing the control's offset.
        /// </summary>
        /// <param name="e">
        /// A <see cref="MouseEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // request focus
            if (TabStop)
            {
                // Focus is taken only when the control is a tab stop. Getting focus may select the
                // next item and repaint.
                Focus();
            }

            if (e.Button == MouseButtons.Left)
            {
                // Cache the initial position.
                initialMousePosition = lastMousePosition = new Point(e.X, e.Y);

                // Determine if the scrollbar was clicked
                if (scrollBarRectangle.Contains(lastMousePosition))
                    listControlOperation = ListControlOperation.BarScrolling;
                else
                    listControlOperation = ListControlOperation.Undetermined;

                // if bar scrolling, scroller position will jump to mouse cursor
                if (listControlOperation == ListControlOperation.BarScrolling)
                    Offset = targetOffset = ScrollOffset(Offset, e.X, e.Y);
                else
                    targetOffset = Offset;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Moves an item under the mouse pointer or moves the control contents.
        /// </summary>
        /// <param name="e">
        /// A <see cref="MouseEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The first 5 pixels of movement decide the gesture. Here x is the distance along the
            // scrolling axis and y the distance across it; the names are swapped for horizontal
            // lists. Scrolling wins when both distances pass 5, and until one does, the press
            // still counts as a click.
            if (listControlOperation == ListControlOperation.Undetermined)
            {
                // Determine if the user is scrolling or the user is performing a quick
                // operation on the item.
                int x = Math.Abs(initialMousePosition.Y - e.Y);
                int y = Math.Abs(initialMousePosition.X - e.X);

                if (Orientation == Orientation.Horizontal)
                {
                    // Swap x and y if the orientation is horizontal.
                    int temp = x;
                    x = y;
                    y = temp;
                }

                // If the mouse pointer is within some pixels of the starting point and allow
                // scrolling is true.
                if (AllowScrolling && x > 5)
                {
                    listControlOperation = ListControlOperation.TouchScrolling;
                }
                // If the mouse pointer is within some pixels of the starting point and allow
                // sliding is true.
                else if (AllowSliding && y > 5)
                {
                    listControlOperation = ListControlOperation.SlidingItem;
                    // The item is taken from the press point, not the current point, so the item
                    // under the finger at touch-down is the one that slides. Pressing on empty
                    // space slides nothing.
                    slidingItem = GetItemAt(initialMousePosition);
                }
            }

            switch (listControlOperation)
            {
                case ListControlOperation.SlidingItem:
                    if (slidingItem != null)
                    {
                        // Slide this item.
                        Rectangle rectangle = slidingItem.ClientRectangle;

                        if (Orientation == Orientation.Vertical)
                        {
                            // Slides the item only across the scrolling axis, by the movement
                            // since the previous event.
                            rectangle.Offset(e.X - lastMousePosition.X, 0);
                        }
                        else if (Orientation == Orientation.Horizontal)
                        {
                            rectangle.Offset(0, e.Y - lastMousePosition.Y);
                        }

                        slidingItem.ClientRectangle = rectangle;
                    }

                    // Cache the last mouse position.
                    lastMousePosition = new Point(e.X, e.Y);

                    // Refresh the control.
                    ExtendedRefresh();
                    base.OnMouseMove(e);
                    break;

                // targetOffset is set equal to the offset being applied, so ScrollBackInPlace has
                // nothing to animate while the finger is down.
                case ListControlOperation.TouchScrolling:
                    // Set the target offset
                    targetOffset = Offset;

                    // Set the speed
                    speed = lastMousePosition;
                    speed.Offset(-e.X, -e.Y);

                    // Get the delta x and the delta y.
                    if (Orientation == Orientation.Vertical)
                    {
                        // Dragging down by 10 pixels lowers Offset.Y by 10, so the contents follow
                        // the finger.
                        targetOffset.Offset(0, lastMousePosition.Y - e.Y);
                    }
                    else if (Orientation == Orientation.Horizontal)
                    {
                        targetOffset.Offset(lastMousePosition.X - e.X, 0);
                    }

                    // Offset the control.
                    // Cache the last mouse position.
                    lastMousePosition = new Point(e.X, e.Y);

                    Offset = targetOffset;
                    base.OnMouseMove(e);
                    break;
                case ListControlOperation.BarScrolling:
                    // If the mouse is over the scroll bar
                    if (scrollBarRectangle.Contains(e.X, e.Y))
                    {
                        // The target offset = the offset (as targets are used for redraw)
                        Offset = targetOffset = ScrollOffset(Offset, e.X, e.Y);
                    }
                    base.OnMouseMove(e);
                    break;
                default:
                    base.OnMouseMove(e);
                    break;
            }
        }

        /// <summary>
        /// Performs an operation on the item from MouseDown event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                base.OnMouseUp(e);
                return;
            }

            switch (listControlOperation)
            {
                case ListControlOperation.Undetermined:
                    // Select an item
                    SelectedItem = GetItemAt(initialMousePosition);

                    // Trigger ItemClick event.
                    if (SelectedItem != null)
                    {
                        OnItemClick(SelectedItem);
                    }

                    break;
                // ItemSlide is raised while the item is still displaced. After that, the item is
                // moved back by the total slide (initial − last), which returns it to its laid-out
                // position. An item whose Parent was cleared by a handler, for example one the
                // handler removed, is not moved back.
                case ListControlOperation.SlidingItem:
                    // Stop sliding the clicked item.
                    ExtendedListItemView item = slidingItem;

                    // Release sliding item.
                    slidingItem = null;

                    if (item != null)
                    {
                        OnItemSlide(item);
                    }

                    // Set the offset of the sliding item depending on the sliding speeds and the orientation.
                    if (item != null && item.Parent != null)
                    {
                        Rectangle rectangle = item.ClientRectangle;

                        if (Orientation == Orientation.Vertical)
                        {
                            rectangle.Offset(initialMousePosition.X - lastMousePosition.X, 0);
                        }
                        else if (Orientation == Orientation.Horizontal)
                        {
                            rectangle.Offset(0, initialMousePosition.Y - lastMousePosition.Y);
                        }

                        item.ClientRectangle = rectangle;
                        ExtendedRefresh();
                    }

                    break;
                case ListControlOperation.TouchScrolling:
                    // Releasing a touch scroll sets the target, and the ScrollBackInPlace call
                    // below starts easing toward it. Clearing speed keeps a later release from
                    // reusing the fling.
                    UpdateTargetOffset(speed);
                    speed = Point.Empty;
                    break;
                case ListControlOperation.BarScrolling:
                    UpdateTargetOffset(Point.Empty);
                    break;
            }

            // Reset values.
            initialMousePosition = lastMousePosition = Point.Empty;

            // Set operation to none.
            listControlOperation = ListControlOperation.None;
            ScrollBackInPlace();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event and scrolls back contents left out of
        /// screen.
        /// </summary>
        /// <param name="e">
        /// A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ScrollBackInPlace();
        }

        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnResize(EventArgs e)
        {
            // Only a real size change forces a relayout. Resize events with the same size keep the
            // existing layout.
            if (previousSize != Size)
            {
                fullRectangle = Rectangle.Empty;
                previousSize = Size;
            }

            base.OnResize(e);            
        }

        /// <summary>
        /// Raises the <see cref="Scrolling"/> event.
        /// </summary>
        /// <param name="x">
        /// A difference between the current and the last x-coordinate.
        /// </param>
        /// <param name="y">
        /// A difference between the current and the last y-coordinate.
        /// </param>
        protected virtual void OnScrolling(int x, int y)
        {
            var ev = Scrolling;
            if (ev != null)
            {
                // The scroll delta is carried in the X and Y fields of the mouse arguments.
                // Positive values mean the contents moved right or down.
                ev(this, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectedItemChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
            var ev = SelectedItemChanged;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="ShowScrollbarChanged"/> event.
        /// </summary>
        protected virtual void OnShowScrollbarChanged()
        {
            var ev = ShowScrollbarChanged;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Public Methods

        private void ExtendedRefresh()
        {
            if (shouldInvalidate)
                Invalidate();
            else
                Refresh();
        }

        /// <summary>
        /// Performs layout on the items again.
        /// </summary>
        public void ResetLayout()
        {
            fullRectangle = Rectangle.Empty;
            Invalidate();
            Update();
        }

        /// <summary>
        /// Eases offset toward targetOffset by halving the remaining distance on each call, and
        /// snaps once it is within 3 pixels. For example, going from 0 to 100 gives 50, 75, 87, 93,
        /// 96, 98 and then 100. Each step runs from OnPaint, and the invalidate it triggers
        /// schedules the next paint, so the animation keeps going until the offset reaches the
        /// target.
        /// </summary>
        private void ScrollBackInPlace()
        {
            if (offset != targetOffset)
            {
                // Calculate the new offset.
                Point newOffset = new Point(offset.X + (targetOffset.X - offset.X) / 2, offset.Y + (targetOffset.Y - offset.Y) / 2);

                if (Math.Abs(targetOffset.X - newOffset.X) < 3)
                {
                    newOffset.X = targetOffset.X;
                }

                if (Math.Abs(targetOffset.Y - newOffset.Y) < 3)
                {
                    newOffset.Y = targetOffset.Y;
                }

                // The Offset setter repaints through ExtendedRefresh. This flag makes that call
                // Invalidate instead of Refresh, so a step taken inside OnPaint queues the next
                // paint rather than painting again synchronously inside the current one. The
                // finally block restores the flag even if a handler throws.
                shouldInvalidate = true;
                try
                {
                    Offset = newOffset;
                }
                finally
                {
                    shouldInvalidate = false;
                }
            }
        }

        /// <summary>
        /// Maps a pointer position on the bar to an offset so that the thumb's centre follows the
        /// pointer. For example, with a bar 200 high, a thumb 50 high and y = 100, the fraction is
        /// (100 - 25) / 150 = 0.5. With content 1000 high in a client 400 high, the offset becomes
        /// 300.
        /// </summary>
        private Point ScrollOffset(Point offsetPoint, int x, int y)
        {
            float percent;

            // Calculate the new offset
            if (Orientation == Orientation.Horizontal)
            {
                // Don't calculate if the control content fits inside it
                if (scrollBarRectangle.Width > scrollThumbRectangle.Width)
                {
                    percent = (float)(x - scrollBarRectangle.Left - scrollThumbRectangle.Width / 2) / (scrollBarRectangle.Width - scrollThumbRectangle.Width);
                    // Clamps the fraction to 0–1 so that a pointer near either end of the bar
                    // stops at the first or last position.
                    percent = Math.Min(1, Math.Max(0, percent));
                    offsetPoint.X = (int)Math.Floor((fullRectangle.Width - ClientSize.Width) * percent);
                }
            }
            else
            {
                // Don't calculate if the control content fits inside it
                if (scrollBarRectangle.Height > scrollThumbRectangle.Height)
                {
                    percent = (float)(y - scrollBarRectangle.Top - scrollThumbRectangle.Height / 2) / (scrollBarRectangle.Height - scrollThumbRectangle.Height);
                    percent = Math.Min(1, Math.Max(0, percent));
                    offsetPoint.Y = (int)Math.Floor((fullRectangle.Height - ClientSize.Height) * percent);
                }
            }
            return offsetPoint;
        }

        /// <summary>
        /// Makes the item located before the selected item the selected item.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the previous item can be selected; otherwise, <b>false</b>.
        /// </returns>
        public bool SelectPreviousItem()
        {
            if (SelectedItem == null)
            {
                return false;
            }

            // Set the selected item property.
            int index = items.IndexOf(SelectedItem);

            // At the first item this returns false and leaves the selection unchanged.
            if (index > 0)
            {
                SelectedItem = items[--index];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes the item located after the selected item the selected item.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the next item can be selected; otherwise, <b>false</b>.
        /// </returns>
        public bool SelectNextItem()
        {
            if (SelectedItem == null)
            {
                return false;
            }

            // Set the selected item property.
            int index = items.IndexOf(SelectedItem);
            if (index < items.Count - 1)
            {
                SelectedItem = items[++index];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the offset of this control.
        /// </summary>
        /// <param name="offsetPoint">
        /// A <see cref="System.Drawing.Point"/> value that represents the offset of this
        /// control.
        /// </param>
        /// <param name="smooth"><b>true</b> to make smooth scrolling; otherwise, <b>false</b>.</param>
        public void SetOffset(Point offsetPoint, bool smooth)
        {
            // The target is clamped up front. With smooth set, only the first easing step happens
            // here, and later paints carry on until the offset reaches the target.
            targetOffset = AdjustOffset(offsetPoint, LockOnBounds);

            if (smooth)
            {
                ScrollBackInPlace();
            }
            else
            {
                Offset = targetOffset;
            }

            ExtendedRefresh();
        }

        /// <summary>
        /// The bar is placed 8 pixels in from the far edge, across the scrolling axis, and its
        /// thickness is taken from the theme. It is only rebuilt during layout while ShowScrollbar
        /// is set.
        /// </summary>
        private void UpdateScrollbarRectangle()
        {
            // Create a scrollbar
            scrollBarRectangle = ClientRectangle;

            // If the control is viewed left->right
            if (Orientation == Orientation.Horizontal)
            {
                // Move the rectangle to the bottom, width -1
                scrollBarRectangle.Offset(0, scrollBarRectangle.Height - 8);
                scrollBarRectangle.Height = Theme.ScrollBarDepth;
                scrollBarRectangle.Width -= 1;
            }
            // If the control is viewed top->button
            else
            {
                // Move the rectangle to the right, height -1
                scrollBarRectangle.Offset(scrollBarRectangle.Width - 8, 0);
                scrollBarRectangle.Width = Theme.ScrollBarDepth;
                scrollBarRectangle.Height -= 1;
            }
        }

        /// <summary>
        /// Thumb length is bar length × bar length / content length, with a minimum of 5 pixels.
        /// Its position is the offset scaled by bar length / content length. For example, a bar of
        /// 200 and content of 1000 give a thumb of 40, and an offset of 300 puts it 60 pixels down.
        /// </summary>
        private void UpdateScrollbarThumb()
        {
            scrollThumbRectangle = scrollBarRectangle;

            // If the control is viewed left->right
            if (Orientation == Orientation.Horizontal)
            {
                // A zero content size would divide by zero below, so the thumb is hidden instead.
                if (fullRectangle.Width == 0)
                {
                    scrollThumbRectangle = Rectangle.Empty;
                    return;
                }

                // Shorten the thumb width
                scrollThumbRectangle.Width = Math.Max(scrollBarRectangle.Width * scrollBarRectangle.Width / fullRectangle.Width, 5);
                // Offset the thumb
                scrollThumbRectangle.Offset(Offset.X * scrollBarRectangle.Width / fullRectangle.Width, 0);
            }
            // If the control is viewed top->button
            else
            {
                if (fullRectangle.Height == 0)
                {
                    scrollThumbRectangle = Rectangle.Empty;
                    return;
                }

                // Shorten the height
                scrollThumbRectangle.Height = Math.Max(scrollBarRectangle.Height * scrollBarRectangle.Height / fullRectangle.Height, 5);
                // Offset the tumb
                scrollThumbRectangle.Offset(0, Offset.Y * scrollBarRectangle.Height / fullRectangle.Height);
            }
        }

        /// <summary>
        /// Computes where a released drag should settle. The last per-move delta is added along the
        /// scrolling axis as a fling, and the result is clamped to the bounds regardless of
        /// LockOnBounds.
        /// </summary>
        private void UpdateTargetOffset(Point speedParam)
        {
            Point targetOffset = Offset;

            if (Orientation == Orientation.Horizontal)
            {
                targetOffset.Offset(speedParam.X, 0);
            }
            else
            {
                targetOffset.Offset(0, speedParam.Y);
            }

            this.targetOffset = AdjustOffset(targetOffset, true);

            // Snaps the target to the layout origin of the item nearest to it. Adding Offset to an
            // item's current rectangle gives its unscrolled layout position. For example, with
            // Offset.Y 0, items at 0, 53 and 106, and a target of 60, the nearest is 53, so the
            // target becomes 53. A candidate wins only if it is no farther on both axes.
            if (ShowEntireItem)
            {
                // UInt16.MaxValue marks that no candidate has been found yet. While it is still
                // there, the target is left unsnapped.
                Point nearest = new Point(UInt16.MaxValue, UInt16.MaxValue);

                foreach (var item in Items)
                {
                    Point distance = new Point(this.targetOffset.X - (item.ClientRectangle.X + Offset.X), this.targetOffset.Y - (item.ClientRectangle.Y + Offset.Y));

                    if (Math.Abs(distance.X) <= Math.Abs(nearest.X) && Math.Abs(distance.Y) <= Math.Abs(nearest.Y))
                    {
                        nearest = distance;
                    }
                }

                if (nearest.X != UInt16.MaxValue)
                {
                    this.targetOffset.X -= nearest.X;
                    this.targetOffset.Y -= nearest.Y;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides data for an item event.
    /// </summary>
    public class ExtendedListItemEventArgs : EventArgs
    {
        private readonly ExtendedListItemView listItemView;
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedListItemEventArgs"/> class.
        /// </summary>
        /// <param name="item">An <see cref="ExtendedListItemView"/> value.</param>
        /// <exception cref="ArgumentNullException">item is <b>null</b>.</exception>
        public ExtendedListItemEventArgs(ExtendedListItemView item)
        {
            // Item events are raised only with a non-null item, so handlers never need a null
            // check.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this.listItemView = item;
        }

        /// <summary>
        /// Gets an <see cref="ExtendedListItemView"/> value.
        /// </summary>
        public ExtendedListItemView Item
        {
            get { return this.listItemView; }
        }
    }
}
