/*
 * Keeps items sorted by ignoring the requested index on every insert, Add included. It
 * binary-searches the current items with the comparer, which may be null, and inserts the new item
 * at its sorted place; an item equal to an existing one throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Annotations;

namespace FenviDor.HMI.Window
{
    class OrderedWindowObservableCollection<T> : ObservableCollection<T>
    {
        private readonly IComparer<T> _comparer;

        public OrderedWindowObservableCollection([CanBeNull]IComparer<T> comparer = null)
        {
            this._comparer = comparer;
        }

        protected override void InsertItem(int index, T item)
        {
            index = Array.BinarySearch(Items.ToArray(), item, this._comparer);
            if (index >= 0)
                throw new ArgumentException("Cannot insert duplicated items");
            // For example, inserting 4 into [1,3,5] makes the search return ~2, so the item goes
            // in at index 2.
            base.InsertItem(~index, item);
        }
    }
}
