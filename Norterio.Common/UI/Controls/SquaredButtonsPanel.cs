/*
 * Items is an ObservableCollection, and its change events keep the child controls and the Click
 * subscriptions in step with the list. Every add, remove and resize lays the buttons out again.
 */
using System;
using System.Collections.Generic;
using Norterio.Common.Objects.Collections;
using Norterio.Common.UI.Forms;

namespace Norterio.Common.UI.Controls
{
    /// <summary>
    /// A strip of square buttons as high as the panel, centred side by side; ButtonClicked tells
    /// which was clicked.
    /// </summary>
    public class SquaredButtonsPanel : DoubleBufferingControl
    {
        private readonly ObservableCollection<ExtendedImageButton> items = new ObservableCollection<ExtendedImageButton>();

        public event ButtonsPanelClickEventHandler ButtonClicked;

        public SquaredButtonsPanel()
        {
            items.CollectionChanged += items_CollectionChanged;
        }

        public IList<ExtendedImageButton> Items
        {
            get { return items; }
        }

        private void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<ExtendedImageButton> e)
        {
            // NewItems and OldItems each hold exactly the one changed button.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                e.NewItems[0].Click += button_Click;
                Controls.Add(e.NewItems[0]);
            }
            else
            {
                // Unhooking Click stops a removed button from still raising ButtonClicked.
                e.OldItems[0].Click -= button_Click;
                Controls.Remove(e.OldItems[0]);
            }
            LayoutButtons();
        }

        private void button_Click(object sender, EventArgs e)
        {
            ButtonsPanelClickEventHandler handler = ButtonClicked;
            if (handler != null)
                handler((ExtendedImageButton)sender, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutButtons();
        }

        private void LayoutButtons()
        {
            // A panel 240 wide and 34 high holding 3 buttons gives left (240 - 102) / 2 = 69,
            // placing buttons at 69, 103 and 137. Too many buttons make left negative.
            int left = (Width - items.Count * Height) / 2;
            for (int i = 0; i < items.Count; i++)
                items[i].SetBounds(left + i * Height, 0, Height, Height);
        }
    }
}
