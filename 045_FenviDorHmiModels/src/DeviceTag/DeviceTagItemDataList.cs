/*
 * Holds the tag items of one device and converts them to and from DTOs. Both constructors add
 * their items inside SuppressReverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    [Serializable]
    public class DeviceTagItemDataList : ReversableBusinessListBase<DeviceTagItemDataList, DeviceTagItemData>
    {
        /// <summary>
        /// A new list starts with one default item rather than empty. The DTO constructor, by
        /// contrast, adds exactly one item per DTO.
        /// </summary>
        public DeviceTagItemDataList()
        {
            using (SuppressReverse)
            {
                this.Add(new DeviceTagItemData());
            }
        }

        public DeviceTagItemDataList([NotNull] IEnumerable<DeviceTagItemDataDto> tagItems)
        {
            if (tagItems == null) throw new ArgumentNullException("tagItems");

            using (SuppressReverse)
            {
                foreach (DeviceTagItemDataDto item in tagItems)
                {
                    this.Add(new DeviceTagItemData(item));
                }
            }
        }

        [NotNull]
        public List<DeviceTagItemDataDto> SaveTo()
        {
            // Items are converted in list order, so the saved DTOs keep the order in which items
            // were loaded or added.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
