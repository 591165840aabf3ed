/*
 * Collection<T> routes Add, Insert and Remove through InsertItem and RemoveItem. The overrides
 * here make the base change first and then raise CollectionChanged with the single affected item.
 * Clear and assigning through the indexer go through other members that are not overridden, so
 * they raise no event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Norterio.Common.Objects.Collections
{
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove
    }

    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, T item)
        {
            Action = action;
            // Only the list that matches Action is set; the other stays null, so handlers must
            // check Action before reading NewItems or OldItems.
            IList<T> items = new List<T> { item };
            if (action == NotifyCollectionChangedAction.Add)
                NewItems = items;
            else
                OldItems = items;
        }

        public NotifyCollectionChangedAction Action { get; private set; }

        public IList<T> NewItems { get; private set; }

        public IList<T> OldItems { get; private set; }
    }

    /// <summary>
    /// A list that reports every item added (Add) and removed (Remove).
    /// </summary>
    public class ObservableCollection<T> : Collection<T>
    {
        public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            // Raised after the base insert, so handlers already find the item in the collection.
            base.InsertItem(index, item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, item);
        }

        protected override void RemoveItem(int index)
        {
            // Read before the base removal, because afterwards the index points at the next item.
            T item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item);
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, T item)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null call.
            EventHandler<NotifyCollectionChangedEventArgs<T>> handler = CollectionChanged;
            if (handler != null)
                handler(this, new NotifyCollectionChangedEventArgs<T>(action, item));
        }
    }
}
