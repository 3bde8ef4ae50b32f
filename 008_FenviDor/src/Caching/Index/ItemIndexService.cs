/*
 * Gives each address descriptor a stable number starting at 1: an unseen descriptor is added with
 * the next number, and a repeated one gets back the number it already holds. Keys and count are
 * read only after CheckIsFrozen is called.
 */
namespace Caching.Index
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.Build.Services;
    using QX4cB2mxH8GE8eu1BHm;
    using IC4fatUqFLoogVf7VHN;

    internal class ItemIndexService : FreezableService, IItemIndex
    {
        private readonly Dictionary<IAddressDescriptor, int> items;

        public IEnumerable<IAddressDescriptor> GetKeys()
        {
            CheckIsFrozen();
            return items.Keys;
        }

        public int GetIndex(IAddressDescriptor item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            int order;
            if (items.TryGetValue(item, out order))
            {
                return order;
            }

            // The new number is the count before adding plus one, so with two stored entries a new
            // descriptor gets 3.
            items.Add(item, order = (items.Count) + 1);
            return order;
        }

        public int GetCount()
        {
            CheckIsFrozen();
            return items.Count;
        }
    }
}
