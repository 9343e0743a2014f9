/*
 * Wraps ObservableCollection so that one parameterless event fires on collection changes and on
 * any item's PropertyChanged. Insert, remove and clear keep item subscriptions in step with
 * membership, and both kinds of change go through one raise method. An item added twice is
 * subscribed twice, so each of its property changes raises the event twice.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Galmeria.VideoFrameExplorer.Common
{
    /// <summary>
    /// An observable collection that also tells when one of its items raises PropertyChanged.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after every collection change and every property change of an item in it.
        /// </summary>
        public event Action CollectionOrElementChanged;

        protected override void InsertItem(int index, T item)
        {
            // Hooking the item before base.InsertItem means it is already watched when
            // CollectionChanged reaches listeners.
            item.PropertyChanged += Item_PropertyChanged;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Unhook before the base removal, while this[index] still holds the item being
            // removed.
            this[index].PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                // Clearing raises only a Reset with no old items, so handlers must be detached
                // here first.
                item.PropertyChanged -= Item_PropertyChanged;
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            RaiseCollectionOrElementChanged();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseCollectionOrElementChanged();
        }

        private void RaiseCollectionOrElementChanged()
        {
            if (CollectionOrElementChanged != null)
            {
                CollectionOrElementChanged();
            }
        }
    }
}
