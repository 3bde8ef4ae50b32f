// Stand-in for Csla's read-only lookup list (Csla.NameValueListBase<K,V>): key/value pairs that a list fills in
// its DataPortal_Fetch (with IsReadOnly off) and callers look up by key or by value.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Csla
{
    [Serializable]
    public abstract class NameValueListBase<K, V> : ObservableCollection<NameValueListBase<K, V>.NameValuePair>, Core.IBusinessObject
    {
        protected NameValueListBase() { }

        /// <summary>While true, adding, removing or replacing items throws.</summary>
        public bool IsReadOnly { get; protected set; } = true;

        /// <summary>When true, items may be removed even while the list is read only.</summary>
        public bool AllowRemove { get; set; }

        /// <summary>When false, the list raises no CollectionChanged/PropertyChanged (e.g. while it is filled).</summary>
        public bool RaiseListChangedEvents { get; set; } = true;

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (RaiseListChangedEvents)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (RaiseListChangedEvents)
                base.OnPropertyChanged(e);
        }

        public V Value(K key)
        {
            var item = GetItemByKey(key);
            return item == null ? default(V) : item.Value;
        }

        public K Key(V value)
        {
            var item = GetItemByValue(value);
            return item == null ? default(K) : item.Key;
        }

        public bool ContainsKey(K key) => this.Any(i => Equals(i.Key, key));

        public bool ContainsValue(V value) => this.Any(i => Equals(i.Value, value));

        public NameValuePair GetItemByKey(K key) => this.FirstOrDefault(i => Equals(i.Key, key));

        public NameValuePair GetItemByValue(V value) => this.FirstOrDefault(i => Equals(i.Value, value));

        protected override void InsertItem(int index, NameValuePair item)
        {
            CheckWritable();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (!AllowRemove)
                CheckWritable();
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, NameValuePair item)
        {
            CheckWritable();
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            CheckWritable();
            base.ClearItems();
        }

        private void CheckWritable()
        {
            if (IsReadOnly)
                throw new NotSupportedException("The list is read only.");
        }

        protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex) { }

        [Serializable]
        public class NameValuePair
        {
            public NameValuePair(K key, V value)
            {
                Key = key;
                Value = value;
            }

            public K Key { get; }

            public V Value { get; }

            public override string ToString() => Value?.ToString();
        }
    }
}
