/*
 * Represents one address-map setting as a CSLA business object and converts it to and from
 * AddressMapSettingDto. A list type converts whole collections in the same way. The DTO
 * constructor sets every property inside BypassPropertyChecks, and SaveTo builds a fresh DTO from
 * the current values. On both sides, ReadWriteTypeExtension maps the read/write type and
 * AddressData converts the nested map address. AddrMapFileChecker checks a set of file paths and
 * adds a warning to the rule context for each file whose name is not a GUID once "Serial" or
 * "Ethernet" and ".cfg" are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.AddrMap;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.AddrMap
{
    /// <summary>
    /// Every value is a registered CSLA property read and written through GetProperty and
    /// SetProperty, so CSLA's change tracking and rules see each assignment.
    /// </summary>
    public class AddressMapSettingData : FenviDor.Hmi.Models.Common.ReversableBusinessBase<AddressMapSettingData>
    {
        public static readonly Csla.PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        public string Description
        {
            get
            {
                return GetProperty(DescriptionProperty);
            }
            set
            {
                SetProperty(DescriptionProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<AddressType> AddressTypeProperty =
            RegisterProperty<AddressType>(c => c.AddressType);

        public AddressType AddressType
        {
            get
            {
                return GetProperty(AddressTypeProperty);
            }
            set
            {
                SetProperty(AddressTypeProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<ReadWriteType> ReadWriteTypeProperty =
            RegisterProperty<ReadWriteType>(c => c.ReadWriteType);

        public ReadWriteType ReadWriteType
        {
            get
            {
                return GetProperty(ReadWriteTypeProperty);
            }
            set
            {
                SetProperty(ReadWriteTypeProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<uint> RegIdProperty = RegisterProperty<uint>(c => c.RegId);

        public uint RegId
        {
            get
            {
                return GetProperty(RegIdProperty);
            }
            set
            {
                SetProperty(RegIdProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<int> MainAddressProperty = RegisterProperty<int>(c => c.MainAddress);

        public int MainAddress
        {
            get
            {
                return GetProperty(MainAddressProperty);
            }
            set
            {
                SetProperty(MainAddressProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<int> LengthProperty = RegisterProperty<int>(c => c.Length);

        public int Length
        {
            get
            {
                return GetProperty(LengthProperty);
            }
            set
            {
                SetProperty(LengthProperty, value);
            }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the AddressData as a child object of
        /// this setting rather than as a plain value.
        /// </summary>
        public static readonly Csla.PropertyInfo<AddressData> MapAddressProperty =
            RegisterProperty<AddressData>(c => c.MapAddress, Csla.RelationshipTypes.Child);

        public AddressData MapAddress
        {
            get
            {
                return GetProperty(MapAddressProperty);
            }
            set
            {
                SetProperty(MapAddressProperty, value);
            }
        }

        /// <summary>
        /// Byte-order values are kept as plain ints and copied unchanged in both conversion
        /// directions; nothing here checks their range.
        /// </summary>
        public static readonly Csla.PropertyInfo<int> WordByteOrderProperty =
            RegisterProperty<int>(c => c.WordByteOrder);

        public int WordByteOrder
        {
            get
            {
                return GetProperty(WordByteOrderProperty);
            }
            set
            {
                SetProperty(WordByteOrderProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<int> DWordByteOrderProperty =
            RegisterProperty<int>(c => c.DWordByteOrder);

        public int DWordByteOrder
        {
            get
            {
                return GetProperty(DWordByteOrderProperty);
            }
            set
            {
                SetProperty(DWordByteOrderProperty, value);
            }
        }

        public static readonly Csla.PropertyInfo<int> AddrMapIdProperty =
            RegisterProperty<int>(c => c.AddrMapId);

        public int AddrMapId
        {
            get
            {
                return GetProperty(AddrMapIdProperty);
            }
            set
            {
                SetProperty(AddrMapIdProperty, value);
            }
        }

        /// <summary>
        /// Sets nothing itself; every property keeps its registered default.
        /// </summary>
        public AddressMapSettingData()
        {

        }

        /// <summary>
        /// dto must not be null. A ReadWriteType other than ReadAndWrite or Read makes FromDto
        /// throw InvalidCastException before the object is complete.
        /// </summary>
        public AddressMapSettingData(AddressMapSettingDto dto)
        {
            // BypassPropertyChecks lets the setters store DTO values without running authorization
            // and business rules on each assignment.
            using (BypassPropertyChecks)
            {
                Description = dto.Description;
                AddressType = dto.AddressType.FromDto();
                ReadWriteType = dto.ReadWriteType.FromDto();
                RegId = dto.RegId;
                MainAddress = dto.MainAddress;
                Length = dto.Length;
                MapAddress = new AddressData(dto.MapAddress);
                WordByteOrder = dto.WordByteOrder;
                DWordByteOrder = dto.DWordByteOrder;
                AddrMapId = dto.AddrMapId;
            }
        }

        /// <summary>
        /// Builds a new DTO from the current values. MapAddress must be set, because its SaveTo is
        /// called directly and a null child would throw NullReferenceException.
        /// </summary>
        public AddressMapSettingDto SaveTo()
        {
            return new AddressMapSettingDto()
            {
                Description = this.Description,
                AddressType = this.AddressType.ToDto(),
                ReadWriteType = this.ReadWriteType.ToDto(),
                RegId = this.RegId,
                MainAddress = this.MainAddress,
                Length = this.Length,
                MapAddress = this.MapAddress.SaveTo(),
                WordByteOrder = this.WordByteOrder,
                DWordByteOrder = this.DWordByteOrder,
                AddrMapId = this.AddrMapId
            };
        }
    }

    public class AddressMapSettingDataList : FenviDor.Hmi.Models.Common.ReversableBusinessListBase<AddressMapSettingDataList, AddressMapSettingData>
    {
        public AddressMapSettingDataList()
        {

        }

        /// <summary>
        /// A null sequence throws ArgumentNullException. Otherwise each DTO becomes a new setting,
        /// added in the sequence's order.
        /// </summary>
        public AddressMapSettingDataList([NotNull]IEnumerable<AddressMapSettingDto> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // All adds run inside the SuppressReverse scope, which is disposed when the loop ends,
            // even if a conversion throws partway through.
            using (SuppressReverse)
            {
                foreach (var item in items)
                {
                    this.Add(new AddressMapSettingData(item));
                }
            }
        }

        [NotNull]
        public List<AddressMapSettingDto> SaveTo()
        {
            // Keeps the list order; an empty list yields an empty List rather than null.
            return this.Items.Select(item => item.SaveTo()).ToList();
        }
    }

    #region 业务规则
    /// <summary>
    /// 文件检查
    /// </summary>
    public class AddrMapFileChecker : FenviDor.Hmi.Models.Rule.IChecker
    {
        /// <summary>
        /// Holds the array passed to the constructor, not a copy, so later changes by the caller
        /// show up in Check.
        /// </summary>
        private readonly string[] _files;

        public AddrMapFileChecker([NotNull] string[] files)
        {
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            _files = files;
        }

        public void Check([NotNull]IRuleContext ruleContext, [NotNull]Location parentLocation)
        {
            // Each path is judged alone; duplicates in the array produce one warning each.
            foreach (var file in _files)
            {
                // The last segment after splitting on backslashes is taken as the file name; a
                // path with no backslash is used whole.
                var filePath = file.Split('\\');
                Guid serialGuid, ethernetGuid;
                // A warning is raised only when both parses fail. For "Ethernet<guid>.cfg", the
                // first strip leaves "Ethernet<guid>" and fails, but the second strip leaves the
                // GUID, so no warning. For "notes.cfg", both strips leave "notes", so a warning is
                // raised. Replace removes every occurrence anywhere in the name, not only a prefix
                // or suffix.
                if (
                    (!Guid.TryParse(
                        filePath[filePath.Length - 1].Replace("Serial", "").Replace(".cfg", ""),
                        out serialGuid)) &&
                    (!Guid.TryParse(
                        filePath[filePath.Length-1]
                            .Replace("Ethernet", "")
                            .Replace(".cfg", ""),
                        out ethernetGuid)))
                {
                    // The warning location carries the full original path, not just the file name.
                    var location = new Location { fileLocation = file };
                    // The warning text is produced by StringParser.Parse from a resource key
                    // rather than written inline.
                    ruleContext.AddWarningResult(FenviDor.Services.Fs.StringParser.Parse("${res:Build_InvalidFileDetected}"), location);
                }
            }
        }
    }
    #endregion

    public static class ReadWriteTypeExtension
    {
        /// <summary>
        /// Only ReadAndWrite and Read are mapped. Any other value, such as an undefined number cast
        /// to the enum, throws InvalidCastException naming the type and the value.
        /// </summary>
        public static ReadWriteTypeDto ToDto(this ReadWriteType readAndWriteType)
        {
            switch (readAndWriteType)
            {
                case ReadWriteType.ReadAndWrite: return ReadWriteTypeDto.ReadAndWrite;
                case ReadWriteType.Read: return ReadWriteTypeDto.Read;
                default: throw new InvalidCastException("unknown type:" + readAndWriteType.GetType() + "." + readAndWriteType);
            }
        }

        /// <summary>
        /// Mirrors ToDto in reverse, with the same two mapped values and the same exception for
        /// anything else.
        /// </summary>
        public static ReadWriteType FromDto(this ReadWriteTypeDto readWriteTypeDto)
        {
            switch (readWriteTypeDto)
            {
                case ReadWriteTypeDto.ReadAndWrite: return ReadWriteType.ReadAndWrite;
                case ReadWriteTypeDto.Read: return ReadWriteType.Read;
                default: throw new InvalidCastException("unknown type:" + readWriteTypeDto.GetType() + "." + readWriteTypeDto);
            }
        }
    }
}
