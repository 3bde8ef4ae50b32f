/*
 * Models MQTT monitor points and the list that holds them. Each point keeps a name, address type,
 * data type, decimal places, string length, read/write type and a nested AddressData as Csla
 * managed properties. Points are built from and saved to MqttMonitorPointDto. The enums are
 * converted by their extension classes, and the address by AddressData's own constructor and
 * SaveTo. The list does the same for a whole sequence of DTOs, keeping their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Csla;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Mqtt
{
    /// <summary>
    ///     Mqtt监控点数据。
    /// </summary>
    public class MqttMonitorPointData : ReversableBusinessBase<MqttMonitorPointData>
    {
        /// <summary>
        ///     监控点名称。
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);
        /// <summary>
        ///     监控点地址类型。
        /// </summary>
        public static readonly PropertyInfo<Hmi.Address.AddressType> AddressTypeProperty =
            RegisterProperty<Hmi.Address.AddressType>(c => c.AddressType);
        /// <summary>
        ///     数据类型。
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);
        /// <summary>
        ///     小数位。
        /// </summary>
        public static readonly PropertyInfo<int> DecimalBitProperty =
            RegisterProperty<int>(c => c.DecimalBit);
        /// <summary>
        ///     字符串配置。
        /// </summary>
        public static readonly PropertyInfo<int> StringLengthProperty =
            RegisterProperty<int>(c => c.StringLength);
        /// <summary>
        ///     读写类型。
        /// </summary>
        public static readonly PropertyInfo<ReadAndWriteType> IsReadAndWriteProperty =
            RegisterProperty<ReadAndWriteType>(c => c.IsReadAndWrite);
        /// <summary>
        ///     地址。
        /// </summary>
        public static readonly PropertyInfo<Models.Address.AddressData> AddressProperty =
            RegisterProperty<Models.Address.AddressData>(c => c.Address);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public Hmi.Address.AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            set { SetProperty(AddressTypeProperty, value); }
        }

        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public int DecimalBit
        {
            get { return GetProperty(DecimalBitProperty); }
            set { SetProperty(DecimalBitProperty, value); }
        }

        public int StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }

        public ReadAndWriteType IsReadAndWrite
        {
            get { return GetProperty(IsReadAndWriteProperty); }
            set { SetProperty(IsReadAndWriteProperty, value); }
        }

        /// <summary>
        /// A nested business object; SaveTo calls Address.SaveTo directly, so Address must be set
        /// before saving.
        /// </summary>
        public Models.Address.AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// For building a point from scratch; properties start at their registered defaults.
        /// </summary>
        public MqttMonitorPointData()
        {
        }

        public MqttMonitorPointData(FenviDor.Mqtt.MqttMonitorPointDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // Rule and authorization checks are bypassed during loading, so DTO values are taken
            // as they are.
            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                // The three enum fields go through FromDto converters, while Name, DecimalBit and
                // StringLength are copied directly.
                AddressType = Hmi.Address.AddressTypeExtension.FromDto(dto.AddressType);
                DataType = DataTypeExtension.FromDto(dto.DataType);
                DecimalBit = dto.DecimalBit;
                StringLength = dto.StringLength;
                IsReadAndWrite = ReadAndWriteTypeExtension.FromDto(dto.IsReadAndWrite);
                // Address is always replaced by a new AddressData built from the DTO's address.
                Address = new Models.Address.AddressData(dto.Address);
            }
        }

        /// <summary>
        /// Returns a new DTO on each call; the enum fields go back through ToDto and the address
        /// through its own SaveTo.
        /// </summary>
        public FenviDor.Mqtt.MqttMonitorPointDto SaveTo()
        {
            return new FenviDor.Mqtt.MqttMonitorPointDto()
            {
                Name = Name,
                AddressType = Hmi.Address.AddressTypeExtension.ToDto(AddressType),
                DataType = DataTypeExtension.ToDto(DataType),
                DecimalBit = DecimalBit,
                StringLength = StringLength,
                IsReadAndWrite = ReadAndWriteTypeExtension.ToDto(IsReadAndWrite),
                Address = Address.SaveTo(),
            };
        }
    }

    /// <summary>
    ///     Mqtt监控点数据集合。
    /// </summary>
    public class MqttMonitorPointDataList : ReversableBusinessListBase<MqttMonitorPointDataList, MqttMonitorPointData>
    {
        /// <summary>
        /// An empty list for adding points one by one.
        /// </summary>
        public MqttMonitorPointDataList()
        {

        }

        /// <summary>
        /// Throws on a null sequence before adding anything.
        /// </summary>
        public MqttMonitorPointDataList([NotNull] IEnumerable<FenviDor.Mqtt.MqttMonitorPointDto> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            // Adds run inside the base list's SuppressReverse scope, which the using block ends
            // even if a conversion throws.
            using (SuppressReverse)
            {
                foreach (var item in items)
                {
                    // A null element makes the item constructor throw, so construction of the
                    // whole list fails.
                    Add(new MqttMonitorPointData(item));
                }
            }
        }

        [NotNull]
        public List<FenviDor.Mqtt.MqttMonitorPointDto> SaveTo()
        {
            // Maps Items in order into a new list, and an empty collection gives an empty list;
            // each item's SaveTo needs its Address set.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
