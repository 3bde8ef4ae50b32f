// Stand-in for ContinuousLinq.ReadOnlyContinuousCollection<T>: the read-only result of a live query, which
// raises CollectionChanged as it follows its source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ContinuousLinq
{
    public abstract class ReadOnlyContinuousCollection<T> : IList<T>, IList, IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        internal readonly List<T> Output = new List<T>();

        internal ReadOnlyContinuousCollection() { }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count { get { return Output.Count; } }

        public T this[int index]
        {
            get { return Output[index]; }
            set { throw ReadOnly(); }
        }

        public int IndexOf(T item) { return Output.IndexOf(item); }

        public bool Contains(T item) { return Output.Contains(item); }

        public void CopyTo(T[] array, int arrayIndex) { Output.CopyTo(array, arrayIndex); }

        public IEnumerator<T> GetEnumerator() { return Output.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return Output.GetEnumerator(); }

        bool ICollection<T>.IsReadOnly { get { return true; } }
        bool IList.IsReadOnly { get { return true; } }
        bool IList.IsFixedSize { get { return false; } }
        object ICollection.SyncRoot { get { return ((ICollection)Output).SyncRoot; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object IList.this[int index] { get { return Output[index]; } set { throw ReadOnly(); } }
        int IList.IndexOf(object value) { return value is T || value == null ? Output.IndexOf((T)value) : -1; }
        bool IList.Contains(object value) { return ((IList)this).IndexOf(value) >= 0; }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Output).CopyTo(array, index); }
        void ICollection<T>.Add(T item) { throw ReadOnly(); }
        void ICollection<T>.Clear() { throw ReadOnly(); }
        bool ICollection<T>.Remove(T item) { throw ReadOnly(); }
        void IList<T>.Insert(int index, T item) { throw ReadOnly(); }
        void IList<T>.RemoveAt(int index) { throw ReadOnly(); }
        int IList.Add(object value) { throw ReadOnly(); }
        void IList.Clear() { throw ReadOnly(); }
        void IList.Insert(int index, object value) { throw ReadOnly(); }
        void IList.Remove(object value) { throw ReadOnly(); }
        void IList.RemoveAt(int index) { throw ReadOnly(); }

        private static NotSupportedException ReadOnly()
        {
            return new NotSupportedException("The result of a continuous query is read-only.");
        }

        /// <summary>Brings the output in line with <paramref name="target"/> by inserts, moves and removes.</summary>
        internal void Sync(IList<T> target)
        {
            var comparer = EqualityComparer<T>.Default;
            var countBefore = Output.Count;
            for (var i = 0; i < target.Count; i++)
            {
                var item = target[i];
                if (i < Output.Count && comparer.Equals(Output[i], item)) continue;
                var at = -1;
                for (var j = i + 1; j < Output.Count; j++)
                    if (comparer.Equals(Output[j], item)) { at = j; break; }
                if (at >= 0)
                {
                    Output.RemoveAt(at);
                    Output.Insert(i, item);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, i, at));
                }
                else
                {
                    Output.Insert(i, item);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, i));
                }
            }
            for (var i = Output.Count - 1; i >= target.Count; i--)
            {
                var item = Output[i];
                Output.RemoveAt(i);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, i));
            }
            if (countBefore != Output.Count) OnPropertyChanged("Count");
        }

        /// <summary>Puts <paramref name="item"/> in place of the output item at <paramref name="index"/>.</summary>
        internal void Replace(int index, T item)
        {
            var old = Output[index];
            Output[index] = item;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var handler = CollectionChanged;
            if (handler != null) handler(this, e);
            OnPropertyChanged("Item[]");
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
