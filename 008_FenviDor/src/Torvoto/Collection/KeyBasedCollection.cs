namespace Torvoto.Collection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Items found by their key.
    /// </summary>
    public interface IKeyBasedReadonlyCollection<TKey, out TItem> : IEnumerable<TItem>
    {
        int Count { get; }

        /// <exception cref="KeyNotFoundException">No item has the key.</exception>
        TItem GetValue(TKey key);

        /// <summary>The item of the key, or the default when there is none.</summary>
        TItem TryGetValue(TKey key);

        bool Contains(TKey key);
    }

    /// <summary>
    ///     Items found by the key that <c>keySelector</c> reads from each; a key is checked by <c>checkKeyArgument</c>
    ///     before it is looked up. Given a list of items, the collection reads through to it, so it follows the
    ///     list's later changes.
    /// </summary>
    public class KeyBasedCollection<TKey, TItem> : IKeyBasedReadonlyCollection<TKey, TItem>
    {
        private readonly ICollection<TItem> items;
        private readonly Func<TItem, TKey> keySelector;
        private readonly Action<TKey, string> checkKeyArgument;
        private readonly Func<TKey, string> notFoundMessage;

        public KeyBasedCollection(Func<TItem, TKey> keySelector, Action<TKey, string> checkKeyArgument, Func<TKey, string> notFoundMessage)
            : this(new List<TItem>(), keySelector, checkKeyArgument, notFoundMessage)
        {
        }

        public KeyBasedCollection(IEnumerable<TItem> items, Func<TItem, TKey> keySelector, Action<TKey, string> checkKeyArgument, Func<TKey, string> notFoundMessage)
        {
            ArgumentCheck.IsNotNull(items, "items");
            ArgumentCheck.IsNotNull(keySelector, "keySelector");

            this.items = items as ICollection<TItem> ?? items.ToList();
            this.keySelector = keySelector;
            this.checkKeyArgument = checkKeyArgument;
            this.notFoundMessage = notFoundMessage;
        }

        public int Count
        {
            get { return this.items.Count; }
        }

        public void Add(TItem item)
        {
            this.items.Add(item);
        }

        public void AddRange(IEnumerable<TItem> range)
        {
            foreach (var item in range)
            {
                this.items.Add(item);
            }
        }

        public TItem GetValue(TKey key)
        {
            TItem item;
            if (!this.TryFind(key, out item))
            {
                throw new KeyNotFoundException(this.notFoundMessage != null ? this.notFoundMessage(key) : Convert.ToString(key));
            }

            return item;
        }

        public TItem TryGetValue(TKey key)
        {
            TItem item;
            this.TryFind(key, out item);
            return item;
        }

        public bool Contains(TKey key)
        {
            TItem item;
            return this.TryFind(key, out item);
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private bool TryFind(TKey key, out TItem result)
        {
            if (this.checkKeyArgument != null)
            {
                this.checkKeyArgument(key, "key");
            }

            var comparer = EqualityComparer<TKey>.Default;
            foreach (TItem item in this.items)
            {
                if (comparer.Equals(this.keySelector(item), key))
                {
                    result = item;
                    return true;
                }
            }

            result = default(TItem);
            return false;
        }
    }
}
