using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// Editable list of the tags of one device type, in stored order; converts to and from the list of DeviceTagDataDtos.
    /// </summary>
    [Serializable]
    public class DeviceTagDataList : ReversableBusinessListBase<DeviceTagDataList, DeviceTagData>
    {
        public DeviceTagDataList([NotNull] IEnumerable<DeviceTagDataDto> tags)
        {
            if (tags == null) throw new ArgumentNullException("tags");

            using (SuppressReverse)
            {
                foreach (DeviceTagDataDto item in tags)
                {
                    this.Add(new DeviceTagData(item));
                }
            }
        }

        [NotNull]
        public List<DeviceTagDataDto> SaveTo()
        {
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
