using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// Editable list of the device types of the tag library, in stored order; converts to and from the list of DeviceTagLibraryCategoryDtos.
    /// </summary>
    [Serializable]
    public class DeviceTagLibraryCategoryDataList : ReversableBusinessListBase<DeviceTagLibraryCategoryDataList, DeviceTagLibraryCategoryData>
    {
        public DeviceTagLibraryCategoryDataList([NotNull] IEnumerable<DeviceTagLibraryCategoryDto> categorys)
        {
            if (categorys == null) throw new ArgumentNullException("categorys");

            using (SuppressReverse)
            {
                foreach (DeviceTagLibraryCategoryDto item in categorys)
                {
                    this.Add(new DeviceTagLibraryCategoryData(item));
                }
            }
        }

        [NotNull]
        public List<DeviceTagLibraryCategoryDto> SaveTo()
        {
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
