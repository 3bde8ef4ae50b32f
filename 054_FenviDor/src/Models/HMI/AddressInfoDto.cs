/*
 * Describes one register address in an older serialized form and converts it to the newer
 * AddressDto. GetWordAddress and GetBitAddress both start from one private default that turns on
 * the visibility flags, assigns a fresh Id and sets Version 4. ToNewAddress copies fields into an
 * AddressDto and its AddressRawDto, and calls itself on the nested station, index and sub-index
 * addresses. Members without an Order are written first, followed by Order groups 1 to 5.
 */
using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Every member has EmitDefaultValue false, so false, zero, null and Guid.Empty are not written
    /// and come back as those defaults when read. A Version missing from the XML therefore reads as
    /// 0.
    /// </summary>
    [Serializable]
    [DataContract(Name = "AddressInfo", Namespace = DataContractConstants.Namespace)]
    public class AddressInfoDto
    {
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "AddressType", EmitDefaultValue = false)]
        public AddressTypeDto AddressType { get; set; }

        [DataMember(Name = "IsLabelAddress", EmitDefaultValue = false)]
        public bool IsLabelAddress { get; set; }

        [DataMember(Name = "AddressLabelId", EmitDefaultValue = false)]
        public Guid AddressLabelId { get; set; }

        [DataMember(Name = "DeviceId", EmitDefaultValue = false)]
        public Guid DeviceId { get; set; }

        [DataMember(Name = "StationNO", EmitDefaultValue = false)]
        public int StationNO { get; set; }

        [DataMember(Name = "UseStationReference", EmitDefaultValue = false)]
        public bool UseStationReference { get; set; }

        [DataMember(Name = "StationAddress", EmitDefaultValue = false)]
        public AddressInfoDto StationAddress { get; set; }

        [DataMember(Name = "UseByteReference", EmitDefaultValue = false)]
        public bool UseByteReference { get; set; }

        /// <summary>
        /// Packs two values: the low 16 bits are the register id and the high 16 bits are the
        /// address width, which ToNewAddress splits apart.
        /// </summary>
        [DataMember(Name = "RegisterId", EmitDefaultValue = false)]
        public uint RegisterId { get; set; }

        [DataMember(Name = "SubAddressIndex", EmitDefaultValue = false)]
        public uint SubAddressIndex { get; set; }

        [DataMember(Name = "MainAddress", EmitDefaultValue = false)]
        public uint MainAddress { get; set; }

        [DataMember(Name = "SubAddress", EmitDefaultValue = false)]
        public uint SubAddress { get; set; }

        [DataMember(Name = "WordCount", EmitDefaultValue = false)]
        public int WordCount { get; set; }

        [DataMember(Name = "Speed", EmitDefaultValue = false)]
        public SpeedTypeDto Speed { get; set; }

        [DataMember(Name = "DataType", EmitDefaultValue = false)]
        public DataTypeDto DataType { get; set; }

        [DataMember(Name = "IsCombinedBits", EmitDefaultValue = false)]
        public bool IsCombinedBits { get; set; }

        [DataMember(Name = "CombinedBitsCount", EmitDefaultValue = false)]
        public int CombinedBitsCount { get; set; }

        [DataMember(Name = "MultiBitCombineDataType", EmitDefaultValue = false)]
        public MultiBitCombineDataTypeDto MultiBitCombineDataType { get; set; }

        [DataMember(Name = "UseAddressReference", EmitDefaultValue = false)]
        public bool UseAddressReference { get; set; }

        [DataMember(Name = "AddressReference", EmitDefaultValue = false)]
        public AddressInfoDto AddressReference { get; set; }

        [DataMember(Name = "AddressLabelIsVisible", EmitDefaultValue = false)]
        public bool AddressLabelIsVisible { get; set; }

        [DataMember(Name = "UseStationReferenceIsVisible", EmitDefaultValue = false)]
        public bool UseStationReferenceIsVisible { get; set; }

        [DataMember(Name = "UseAddressReferenceIsVisible", EmitDefaultValue = false)]
        public bool UseAddressReferenceIsVisible { get; set; }

        [DataMember(Name = "WordCountIsSet", EmitDefaultValue = false)]
        public bool WordCountIsSet { get; set; }

        [DataMember(Name = "WordCountIsVisible", EmitDefaultValue = false)]
        public bool WordCountIsVisible { get; set; }

        [DataMember(Name = "SpeedIsVisible", EmitDefaultValue = false)]
        public bool SpeedIsVisible { get; set; }

        [DataMember(Name = "DataTypeIsVisible", EmitDefaultValue = false)]
        public bool DataTypeIsVisible { get; set; }

        [DataMember(Name = "SysRegIsEnabled", EmitDefaultValue = false)]
        public bool SysRegIsEnabled { get; set; }

        [DataMember(Name = "SysRegIsVisible", EmitDefaultValue = false)]
        public bool SysRegIsVisible { get; set; }

        [DataMember(Name = "Abbreviation", EmitDefaultValue = false)]
        public string Abbreviation { get; set; }

        [DataMember(Name = "DeviceAndAbbreviation", EmitDefaultValue = false)]
        public string DeviceAndAbbreviation { get; set; }

        [DataMember(Name = "RegCount", EmitDefaultValue = false)]
        public uint RegCount { get; set; }

        [DataMember(Name = "FomulaId", EmitDefaultValue = false, Order = 1)]
        public Guid FomulaId { get; set; }

        [DataMember(Name = "FormulaRegisterType", EmitDefaultValue = false, Order = 1)]
        public FormulaRegisterTypeDto FormulaRegisterType { get; set; }
        
        [DataMember(Name = "BitCount", EmitDefaultValue = false, Order = 2)]
        public int BitCount { get; set; }

        /// <summary>
        /// Values below 4 trigger the sub-index reset in ToNewAddress, and 0 is what an absent
        /// value reads as.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 2)]
        public int Version { get; set; }

        [DataMember(Name = "TagName", EmitDefaultValue = false, Order = 3)]
        public string TagName { get; set; }

        [DataMember(Name = "UseOffset", EmitDefaultValue = false, Order = 4)]
        public bool UseOffset { get; set; }

        [DataMember(Name = "Offset", EmitDefaultValue = false, Order = 4)]
        public int Offset { get; set; }

        [DataMember(Name = "IndexPosition", EmitDefaultValue = false, Order = 4)]
        public int IndexPosition { get; set; }

        [DataMember(Name = "NewSubAddressIndexType", EmitDefaultValue = false, Order = 5)]
        public NumberTypeDto NewSubAddressIndexType { get; set; }

        [DataMember(Name = "NewSubAddressIndex", EmitDefaultValue = false, Order = 5)]
        public AddressInfoDto NewSubAddressIndex { get; set; }

        /// <summary>
        /// Carries Order 4 even though it is declared after Order 5 members. The serialized order
        /// follows Order and then name, so it is written with the other Order 4 members.
        /// </summary>
        [DataMember(Name = "WordOffset", EmitDefaultValue = false, Order = 4)]
        public int WordOffset { get; set; }

        [DataMember(Name = "UseTagByteReference", EmitDefaultValue = false, Order = 4)]
        public bool UseTagByteReference { get; set; }

        /// <summary>
        /// Returns a new default typed as Word. ToNewAddress also uses it as the placeholder
        /// sub-index for data older than version 4.
        /// </summary>
        [NotNull]
        public static AddressInfoDto GetWordAddress()
        {
            var item = Default();
            item.AddressType = AddressTypeDto.Word;
            return item;
        }

        [NotNull]
        public static AddressInfoDto GetBitAddress()
        {
            var item = Default();
            item.AddressType = AddressTypeDto.Bit;
            return item;
        }

        /// <summary>
        /// Sets Version 4 because a plain new instance has Version 0, which ToNewAddress would
        /// treat as old data. The text fields start as empty strings instead of null, and every
        /// visibility flag and SysRegIsEnabled starts true.
        /// </summary>
        private static AddressInfoDto Default()
        {
            return new AddressInfoDto
            {
                Abbreviation = string.Empty,
                AddressLabelIsVisible = true,
                DataTypeIsVisible = true,
                DeviceAndAbbreviation = string.Empty,
                Id = Guid.NewGuid(),
                SpeedIsVisible = true,
                SysRegIsVisible = true,
                SysRegIsEnabled = true,
                UseAddressReferenceIsVisible = true,
                UseStationReferenceIsVisible = true,
                WordCountIsVisible = true,
                NewSubAddressIndexType = NumberTypeDto.Constant,
                Version = 4,
            };
        }

        /// <summary>
        /// The result always has Version 4. Id, Abbreviation, DeviceAndAbbreviation, the visibility
        /// flags, SysRegIsEnabled, WordCountIsSet, the combined-bits fields, RegCount,
        /// IndexPosition, WordOffset and UseTagByteReference are not copied.
        /// </summary>
        public AddressDto ToNewAddress()
        {
            // Older data is normalized by rewriting this instance itself: the sub-index type
            // becomes Constant and the sub-index becomes a new word address. Version is not raised
            // on this object, so every call on it repeats the rewrite with a fresh Id. Because the
            // type is now Constant, the converted result carries no sub-index.
            if(Version < 4)
            {
                NewSubAddressIndexType = NumberTypeDto.Constant;
                NewSubAddressIndex = GetWordAddress();
            }

            // RegisterId is split, so 0x00020005 gives RegisterId 5 and an AddressWidth cast from
            // 2. The station and index addresses are converted only when their Use switch is on.
            // The sub-index also needs a non-label address of Variable type, and a null stays
            // null. OccupiedWord takes BitCount for bit addresses and WordCount otherwise, with 0
            // becoming 1: a word address with WordCount 0 occupies 1, and a bit address with
            // BitCount 8 occupies 8.
            return new AddressDto
            {
                AddressType = AddressType,
                IsLabelAddress = IsLabelAddress,
                AddressLabelId = AddressLabelId,
                Raw = new AddressRawDto
                {
                    DeviceId = DeviceId,
                    StationNo = StationNO,
                    UseStationAddress = UseStationReference,
                    StationAddress = UseStationReference ? StationAddress?.ToNewAddress() : null,
                    UseWordRegisterAsBit = UseByteReference,
                    RegisterId = RegisterId & 0xFFFF,
                    AddressWidth = (AddressWidthTypeDto)(((RegisterId & 0xFFFF0000) >> 16)),
                    FomulaId = FomulaId,
                    FormulaRegisterType = FormulaRegisterType,
                    SubAddressIndex = SubAddressIndex,
                    MainAddress = MainAddress,
                    SubAddress = SubAddress,
                    TagName = TagName,
                    NewSubAddressIndexType = NewSubAddressIndexType,
                    NewSubAddressIndex = !IsLabelAddress && NewSubAddressIndexType == NumberTypeDto.Variable ? NewSubAddressIndex?.ToNewAddress() : null,
                },
                Speed = Speed,
                UseIndex = UseAddressReference,
                IndexAddress = UseAddressReference ? AddressReference?.ToNewAddress():null,
                DataType = DataType,
                UseOffset = UseOffset,
                Offset = Offset,
                OccupiedWord = AddressType == AddressTypeDto.Bit ? BitCount == 0 ? 1 : BitCount : WordCount == 0 ? 1 : WordCount,
                Version = 4,
            };
        }
    }
}
