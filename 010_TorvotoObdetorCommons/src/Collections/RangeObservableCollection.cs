namespace Torvoto.Obdetor.Commons.Collections
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    ///     An <see cref="ObservableCollection{T}"/> that reports a change only where its items change:
    ///     clearing an empty collection raises no Reset (a Reset tells its listeners nothing of the items).
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public RangeObservableCollection()
        {
        }

        public RangeObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        protected override void ClearItems()
        {
            if (this.Count == 0)
            {
                return;
            }

            base.ClearItems();
        }
    }

    /// <summary>
    ///     The read-only view of a <see cref="RangeObservableCollection{T}"/>, following its changes.
    /// </summary>
    public class ReadOnlyRangeObservableCollection<T> : ReadOnlyObservableCollection<T>
    {
        public ReadOnlyRangeObservableCollection(RangeObservableCollection<T> list)
            : base(list)
        {
        }
    }
}
