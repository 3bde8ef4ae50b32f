namespace Torvoto.Collection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     A keyed, read-only view that shadows a live source (an observable collection or a continuous query): every
    ///     lookup reads the source as it is now, so items added to or removed from the source are found or missed
    ///     at once.
    /// </summary>
    public class KeyBasedShadowCollection<TKey, TItem> : IKeyBasedReadonlyCollection<TKey, TItem>
    {
        private readonly IEnumerable<TItem> source;
        private readonly Func<TItem, TKey> keySelector;
        private readonly Action<TKey, string> checkKeyArgument;
        private readonly Func<TKey, string> notFoundMessage;

        public KeyBasedShadowCollection(IEnumerable<TItem> source, Func<TItem, TKey> keySelector, Action<TKey, string> checkKeyArgument, Func<TKey, string> notFoundMessage)
        {
            ArgumentCheck.IsNotNull(source, "source");
            ArgumentCheck.IsNotNull(keySelector, "keySelector");

            this.source = source;
            this.keySelector = keySelector;
            this.checkKeyArgument = checkKeyArgument;
            this.notFoundMessage = notFoundMessage;
        }

        public int Count
        {
            get { return this.source.Count(); }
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
            return this.source.GetEnumerator();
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
            foreach (TItem item in this.source)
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
