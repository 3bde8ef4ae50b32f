/*
 * Groups device tags by HmiDeviceType for the tag library. The DTO constructor converts the DTO's
 * device type with FromDto and wraps its tags in a DeviceTagDataList. SaveTo reverses both steps
 * with ToDto and the list's SaveTo.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    [Serializable]
    public class DeviceTagLibraryCategoryData : ReversableBusinessBase<DeviceTagLibraryCategoryData>
    {
        public static readonly PropertyInfo<HmiDeviceType> DeviceTypesProperty =
            RegisterProperty<HmiDeviceType>(c => c.DeviceType);

        public static readonly PropertyInfo<DeviceTagDataList> TagsProperty =
            RegisterProperty<DeviceTagDataList>(c => c.Tags, RelationshipTypes.Child);

        public DeviceTagLibraryCategoryData()
        {
            // Unlike the DTO constructor, this sets Tags outside BypassPropertyChecks, so
            // SetProperty's checks run here.
            Tags = new DeviceTagDataList(new List<DeviceTagDataDto>());
        }

        public DeviceTagLibraryCategoryData([NotNull] DeviceTagLibraryCategoryDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                DeviceType = dto.DeviceType.FromDto();
                Tags = new DeviceTagDataList(dto.Tags);
            }
        }

        public HmiDeviceType DeviceType
        {
            get { return GetProperty(DeviceTypesProperty); }
            set { SetProperty(DeviceTypesProperty, value); }
        }

        [NotNull]
        public DeviceTagDataList Tags
        {
            get { return GetProperty(TagsProperty); }
            // Tags has a public setter, so callers can replace the whole list. SaveTo then writes
            // whichever list is current.
            set { SetProperty(TagsProperty, value); }
        }

        [NotNull]
        public DeviceTagLibraryCategoryDto SaveTo()
        {
            return new DeviceTagLibraryCategoryDto
                       {
                           DeviceType = DeviceType.ToDto(),
                           Tags = Tags.SaveTo()
                       };
        }
    }
}
