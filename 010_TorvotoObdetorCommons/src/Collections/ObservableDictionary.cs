namespace Torvoto.Obdetor.Commons.Collections
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    ///     A dictionary that keeps its entries in the order they were added (a list of choices bound to a view) and
    ///     reports its changes. A null key is allowed. Lookups search the entries, which suits short lists.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly List<KeyValuePair<TKey, TValue>> entries = new List<KeyValuePair<TKey, TValue>>();
        private readonly IEqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;

        public ObservableDictionary()
        {
        }

        /// <summary>A copy of the given entries, in their order; later changes to either don't reach the other.</summary>
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
        {
            this.entries.AddRange(dictionary);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get { return this.entries.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public ICollection<TKey> Keys
        {
            get { return this.entries.Select(e => e.Key).ToList(); }
        }

        public ICollection<TValue> Values
        {
            get { return this.entries.Select(e => e.Value).ToList(); }
        }

        public TValue this[TKey key]
        {
            get
            {
                int index = this.IndexOf(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException();
                }

                return this.entries[index].Value;
            }

            set
            {
                int index = this.IndexOf(key);
                if (index < 0)
                {
                    this.Add(key, value);
                    return;
                }

                var oldEntry = this.entries[index];
                var newEntry = new KeyValuePair<TKey, TValue>(key, value);
                this.entries[index] = newEntry;
                this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newEntry, oldEntry, index));
            }
        }

        public void Add(TKey key, TValue value)
        {
            if (this.IndexOf(key) >= 0)
            {
                throw new System.ArgumentException("An entry with the same key is already there.", "key");
            }

            var entry = new KeyValuePair<TKey, TValue>(key, value);
            this.entries.Add(entry);
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entry, this.entries.Count - 1));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            int index = this.IndexOf(key);
            if (index < 0)
            {
                return false;
            }

            var entry = this.entries[index];
            this.entries.RemoveAt(index);
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, entry, index));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return this.Contains(item) && this.Remove(item.Key);
        }

        public void Clear()
        {
            this.entries.Clear();
            this.OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key)
        {
            return this.IndexOf(key) >= 0;
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            int index = this.IndexOf(item.Key);
            return index >= 0 && EqualityComparer<TValue>.Default.Equals(this.entries[index].Value, item.Value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            int index = this.IndexOf(key);
            value = index < 0 ? default(TValue) : this.entries[index].Value;
            return index >= 0;
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            this.entries.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private int IndexOf(TKey key)
        {
            return this.entries.FindIndex(e => this.comparer.Equals(e.Key, key));
        }

        private void OnChanged(NotifyCollectionChangedEventArgs args)
        {
            var collectionChanged = this.CollectionChanged;
            if (collectionChanged != null)
            {
                collectionChanged(this, args);
            }

            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs("Count"));
                propertyChanged(this, new PropertyChangedEventArgs("Item[]"));
                propertyChanged(this, new PropertyChangedEventArgs("Keys"));
                propertyChanged(this, new PropertyChangedEventArgs("Values"));
            }
        }
    }
}
