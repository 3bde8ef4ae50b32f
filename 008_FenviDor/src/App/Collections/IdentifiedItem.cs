/*
 * Pairs a record with a second record that acts as its identifier. The constructor rejects a null
 * for either one. The item is then set once through a private setter and read back through
 * GetItem.
 */
using System;

namespace App.Collections
{
    internal class IdentifiedItem<TItem, TId>
        where TItem : RecordBase
        where TId : RecordBase
    {
        private TItem item;

        public IdentifiedItem(TItem item, TId id)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            SetItem(item);
            Id = id;
        }

        public TItem GetItem()
        {
            return item;
        }

        private void SetItem(TItem value)
        {
            item = value;
        }

        public TId Id { get; private set; }
    }
}
