namespace Torvoto.Obdetor.Commons.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    ///     Items held by weak references: an item no longer used elsewhere drops out (<see cref="RemoveDeadItems"/>),
    ///     and enumerating gives the live items only.
    /// </summary>
    public class WeakCollection<T> : IEnumerable<T> where T : class
    {
        private readonly IList<WeakReference<T>> references;

        public WeakCollection(IList<WeakReference<T>> references)
        {
            ArgumentCheck.IsNotNull(references, "references");

            this.references = references;
        }

        public void Add(T item)
        {
            this.references.Add(new WeakReference<T>(item));
        }

        public void RemoveDeadItems()
        {
            for (int i = this.references.Count - 1; i >= 0; i--)
            {
                T target;
                if (!this.references[i].TryGetTarget(out target))
                {
                    this.references.RemoveAt(i);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (WeakReference<T> reference in this.references)
            {
                T target;
                if (reference.TryGetTarget(out target))
                {
                    yield return target;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
