/*
 * Represents one tag item with a name, a type string and a PLC station number. The DTO constructor
 * upgrades old data. SaveTo always stamps Version 1, so a DTO written by this class is read back
 * with its StationNo kept.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.DeviceTag;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.DeviceTag
{
    [Serializable]
    public class DeviceTagItemData : ReversableBusinessBase<DeviceTagItemData>, IDeviceTagItemData
    {
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        public static readonly PropertyInfo<string> TypeProperty =
            RegisterProperty<string>(c => c.Type);

        public static readonly PropertyInfo<int> StationNoProperty = RegisterProperty<int>(c => c.StationNo);

        public DeviceTagItemData()
        {
        }

        /// <summary>
        /// Type is set outside BypassPropertyChecks, so SetProperty runs its rules here, unlike in
        /// the DTO constructor.
        /// </summary>
        public DeviceTagItemData(string type)
        {
            Type = type;
        }

        public DeviceTagItemData([NotNull] DeviceTagItemDataDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            // The passed DTO is changed in place. For example, a DTO with Version 0 and StationNo
            // 5 leaves with StationNo 0, and the item takes 0. A DTO with Version 1 keeps 5.
            if (dto.Version < 1)
                dto.StationNo = 0; //注意,DeviceTagItem从没有PLC站号之后变为有PLC站号,老版本的Dto全部没有PLC站号

            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                Type = dto.Type;
                StationNo = dto.StationNo;
            }
        }

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public string Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value); }
        }

        public int StationNo
        {
            get { return GetProperty(StationNoProperty); }
            set { SetProperty(StationNoProperty, value); }
        }

        [NotNull]
        public DeviceTagItemDataDto SaveTo()
        {
            // Version 1 marks the output as carrying a station number, for the check in the DTO
            // constructor.
            return new DeviceTagItemDataDto
                       {
                           Name = Name,
                           Type = Type,
                           StationNo = StationNo,
                           Version = 1
                       };
        }
    }
}
