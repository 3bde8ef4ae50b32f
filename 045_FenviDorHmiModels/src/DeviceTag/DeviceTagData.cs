/*
 * Models one device's tags as a CSLA business object: a device id, a child list of tag items and a
 * child list of data type categories. The DTO constructor fills each list through that list's
 * constructor. SaveTo rebuilds a DTO by asking each list for its own DTOs, so loading and saving
 * walk the same tree. Through IDeviceTagData, the tag items are exposed only as an enumerable of
 * IDeviceTagItemData.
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
    public class DeviceTagData : ReversableBusinessBase<DeviceTagData>, IDeviceTagData
    {
        public static readonly PropertyInfo<int> DeviceIdProperty = RegisterProperty<int>(c => c.DeviceId);

        public static readonly PropertyInfo<DeviceTagItemDataList> TagItemsProperty =
            RegisterProperty<DeviceTagItemDataList>(c => c.TagItemsData, RelationshipTypes.Child);

        /// <summary>
        /// Registered as a child, like TagItemsProperty, so CSLA counts edits inside the list
        /// toward this object's dirty and valid state.
        /// </summary>
        public static readonly PropertyInfo<DataTypeCategoryDataList> ChildrenProperty =
            RegisterProperty<DataTypeCategoryDataList>(c => c.Children, RelationshipTypes.Child);

        public DeviceTagData()
        {
            using (BypassPropertyChecks)
            {
                // Both lists start from empty DTO lists, so the properties are not null after
                // construction. SaveTo dereferences them without checks.
                TagItemsData = new DeviceTagItemDataList(new List<DeviceTagItemDataDto>());
                Children = new DataTypeCategoryDataList(new List<DataTypeCategoryDataDto>());
            }
        }

        public DeviceTagData([NotNull] DeviceTagDataDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                DeviceId = dto.DeviceId;
                TagItemsData = new DeviceTagItemDataList(dto.TagItems);
                Children = new DataTypeCategoryDataList(dto.Children);
            }
        }

        public int DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            set { SetProperty(DeviceIdProperty, value); }
        }

        [NotNull]
        public DeviceTagItemDataList TagItemsData
        {
            get { return GetProperty(TagItemsProperty); }
            private set { SetProperty(TagItemsProperty, value); }
        }

        /// <summary>
        /// This explicit interface member returns the same list, so callers going through
        /// IDeviceTagData see the live items, not a copy.
        /// </summary>
        IEnumerable<IDeviceTagItemData> IDeviceTagData.TagItemsData
        {
            get { return TagItemsData; }
        }

        public DataTypeCategoryDataList Children
        {
            get { return GetProperty(ChildrenProperty); }
            private set { SetProperty(ChildrenProperty, value); }
        }

        [NotNull]
        public DeviceTagDataDto SaveTo()
        {
            return new DeviceTagDataDto
                       {
                           DeviceId = DeviceId,
                           TagItems = TagItemsData.SaveTo(),
                           Children = Children.SaveTo()
                       };
        }
    }
}
