/*
 * Carries one label record as a flat set of string properties with no logic of its own. Every
 * value, including counts, flags, offsets and ids, is stored as text, so whoever fills or reads an
 * instance has to format and parse it. Besides the unprefixed fields there are groups prefixed
 * AddressReference, StationAddress and BlockAddress, each repeating part of the same field set
 * such as device alias, register name, register types, station number, main address and plc id.
 */
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    public class SimpleOPCUAALabel
    {
        public string NetServiceName { get; set; }
        public string ServerId { get; set; }
        public string NodeClass { get; set; }
        public string BrowseName { get; set; }
        public string NodeId { get; set; }
        public string Organizes { get; set; }
        public string DeviceAddrInfo { get; set; }
        /// <summary>
        /// Counts like this one are strings, so an empty or non-numeric value is only found when a
        /// reader parses it.
        /// </summary>
        public string WordCount { get; set; }
        public string ConditionModel { get; set; }
        public string NewDataType { get; set; }
        public string IsLabelAddress { get; set; }
        public string AddressLabelId { get; set; }
        public string IsUseOffset { get; set; }
        public string Offset { get; set; }
        public string DeviceAlias { get; set; }
        public string RegName { get; set; }
        public string Speed { get; set; }
        public string RegisterTypes { get; set; }
        public string StationNo { get; set; }
        public string IsUseStationNoIndex { get; set; }
        public string MainAddress { get; set; }
        public string SubAddress { get; set; }
        public string BlockAddress { get; set; }
        public string IsUseBlockAddressIndex { get; set; }
        public string UseWordAsBit { get; set; }
        public string UseAddressReference { get; set; }
        /// <summary>
        /// The property is spelled TagNmae; anything that reads or writes it by name through
        /// reflection must use that exact spelling.
        /// </summary>
        public string TagNmae { get; set; }
        public string AddressDataType { get; set; }
        public string AddressWordCount { get; set; }
        public string AddressReferenceDeviceAlias { get; set; }
        public string AddressReferenceRegName { get; set; }
        public string AddressReferenceSpeed { get; set; }
        public string AddressReferenceRegisterTypes { get; set; }
        public string AddressReferenceStationNo { get; set; }
        public string AddressReferenceIsUseStationNoIndex { get; set; }
        public string AddressReferenceMainAddress { get; set; }
        public string AddressReferenceCount { get; set; }
        public string AddressReferenceDataType { get; set; }
        public string AddressReferenceSubAddress { get; set; }
        public string AddressReferenceBlockAddress { get; set; }
        public string AddressReferenceIsUseBlockAddressIndex { get; set; }
        public string AddressReferenceUseWordAsBit { get; set; }
        public string AddressReferenceTagName { get; set; }
        public string IsLabelAddressReference { get; set; }
        public string AddressReferenceLabelId { get; set; }
        public string IsAddressReferenceUseOffset { get; set; }
        public string AddressReferenceOffset { get; set; }
        public string StationAddressDeviceAlias { get; set; }
        public string StationAddressRegName { get; set; }
        public string StationAddressRegisterTypes { get; set; }
        public string StationAddressStationNo { get; set; }
        public string StationAddressMainAddress { get; set; }
        public string StationAddressBlockAddress { get; set; }
        public string StationAddressSpeed { get; set; }
        public string StationAddressTagName { get; set; }
        /// <summary>
        /// Spelled IsLabelStationAddres, and like TagNmae it is found by reflection only under that
        /// exact name.
        /// </summary>
        public string IsLabelStationAddres { get; set; }
        public string StationAddressLabelId { get; set; }
        public string IsStationAddressUseOffset { get; set; }
        public string StationAddressOffset { get; set; }
        public string StationAddressWordCount { get; set; }
        public string StationAddressDataType { get; set; }

        /// <summary>
        /// The BlockAddress group has fewer fields than the StationAddress group: no speed, tag
        /// name, label id, offset, word count or data type.
        /// </summary>
        public string BlockAddressDeviceAlias { get; set; }
        public string BlockAddressRegName { get; set; }
        public string BlockAddressRegisterTypes { get; set; }
        public string BlockAddressStationNo { get; set; }
        public string BlockAddressMainAddress { get; set; }
        public string BlockAddressBlockAddress { get; set; }

        /// <summary>
        /// Plc ids for the main address and each prefixed group, kept as text like the rest.
        /// </summary>
        public string PlcId { get; set; }
        public string StationAddressPlcId { get; set; }
        public string BlockAddressPlcId { get; set; }
        public string AddressReferenceAddressPlcId { get; set; }

    }
}
