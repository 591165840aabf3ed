/*
 * ButtonedMenu keeps items and buttons as parallel lists matched by index. Draw appends a button
 * for each item past the current button count and then copies every item's text onto its button.
 * Each button is added to the owner's Controls, and its click events are forwarded to the menu's
 * events with the item as sender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norterio.Common.Drawing;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// Lays out one ButtonedMenuButton per item on its owner, in a grid of the given number of
    /// columns inside its bounds, each cell as high as it is wide at most. Draw creates the
    /// buttons of new items and takes the items' texts again whenever ItemsSynchronized is false.
    /// </summary>
    public class ButtonedMenu
    {
        private const int Gap = 3;
        private readonly Control owner;
        private readonly Rectangle bounds;
        private readonly int columns;
        private readonly List<ButtonedMenuItem> items = new List<ButtonedMenuItem>();
        private readonly List<ButtonedMenuButton> buttons = new List<ButtonedMenuButton>();

        public event EventHandler MenuItemBeforeClick;

        public event MenuClickEventHandler MenuItemClicked;

        public ButtonedMenu(Control owner, Rectangle bounds)
            : this(owner, bounds, 2)
        {
        }

        public ButtonedMenu(Control owner, Rectangle bounds, int columns)
        {
            this.owner = owner;
            this.bounds = bounds;
            this.columns = columns;
        }

        public IList<ButtonedMenuItem> Items
        {
            get { return items; }
        }

        public bool ItemsSynchronized { get; set; }

        public void Draw(Graphics graphics)
        {
            // The count check makes Draw run after an item is added, even while ItemsSynchronized
            // is still true.
            if (ItemsSynchronized && buttons.Count == items.Count)
                return;

            // Ceiling division gives the row count: 5 items in 2 columns give (5 + 1) / 2 = 3
            // rows. Math.Max keeps the divisor at least 1 when the list is empty. For 200x240
            // bounds this gives cells 100 wide and min(240 / 3, 100) = 80 high.
            int rows = Math.Max(1, (items.Count + columns - 1) / columns);
            int width = bounds.Width / columns;
            int height = Math.Min(bounds.Height / rows, width);
            for (int i = 0; i < items.Count; i++)
            {
                // Buttons are only appended in order. Existing buttons keep the cell they were
                // given when created, so a later change in the row count does not move them.
                if (i == buttons.Count)
                    buttons.Add(CreateButton(items[i], new Rectangle(bounds.Left + i % columns * width, bounds.Top + i / columns * height, width, height)));
                buttons[i].Text = items[i].Text;
            }
            ItemsSynchronized = true;
        }

        private ButtonedMenuButton CreateButton(ButtonedMenuItem item, Rectangle cell)
        {
            // Inflating by -3 trims each side: a 100x80 cell becomes a 94x74 button, offset by 3
            // on both axes.
            cell.Inflate(-Gap, -Gap);
            ButtonedMenuButton button = new ButtonedMenuButton { ButtonedMenuItem = item, Bounds = cell, ForeColor = Color.White };
            if (!string.IsNullOrEmpty(item.ImageResourceId))
                button.AdditionalImage = new AlphaImage(ResourceBitmapsFactory.GetBitmap(item.ImageResourceId, owner));
            button.BeforeClick += (sender, e) => { if (MenuItemBeforeClick != null) MenuItemBeforeClick(item, e); };
            button.Click += (sender, e) => { if (MenuItemClicked != null) MenuItemClicked(item, e); };
            owner.Controls.Add(button);
            return button;
        }
    }
}
