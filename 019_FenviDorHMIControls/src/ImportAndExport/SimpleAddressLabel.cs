/*
 * Flat record of one address label for import and export, with every field, including flags,
 * numbers and versions, held as a string. The StationAddress- and BlockAddress-prefixed groups
 * repeat the device alias, register name, register types, station number, main address, block
 * address and PlcId parts for two further addresses.
 */
using System;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    public class SimpleAddressLabel
    {
        public string Sn { get; set; }

        public string LabelName { get; set; }

        public string DeviceAlias { get; set; }

        public string RegName { get; set; }

        public string RegisterTypes { get; set; }

        public string StationNo { get; set; }

        /// <summary>
        /// Flag fields such as this one hold text, not bool, so whoever reads the record must parse
        /// them.
        /// </summary>
        public string IsUseStationNoIndex { get; set; }

        public string MainAddress { get; set; }

        public string SubAddress { get; set; }

        public string BlockAddress { get; set; }

        public string IsUseBlockAddressIndex { get; set; }

        public string UseWordAsBit { get; set; }

        /// <summary>
        /// Start of the StationAddress group; it has no SubAddress field, unlike the main address.
        /// </summary>
        public string StationAddressDeviceAlias { get; set; }

        public string StationAddressRegName { get; set; }

        public string StationAddressRegisterTypes { get; set; }

        public string StationAddressStationNo { get; set; }

        public string StationAddressMainAddress { get; set; }

        public string StationAddressBlockAddress { get; set; }

        /// <summary>
        /// Start of the BlockAddress group, with the same parts as the StationAddress group.
        /// </summary>
        public string BlockAddressDeviceAlias { get; set; }

        public string BlockAddressRegName { get; set; }

        public string BlockAddressRegisterTypes { get; set; }

        public string BlockAddressStationNo { get; set; }

        public string BlockAddressMainAddress { get; set; }

        public string BlockAddressBlockAddress { get; set; }

        /// <summary>
        /// Each of the three addresses carries its own PlcId, given here and in the two fields that
        /// follow.
        /// </summary>
        public string PlcId { get; set; }

        public string StationAddressPlcId { get; set; }

        public string BlockAddressPlcId { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public string IsMqttLabel { get; set; }

        public string GroupName { get; set; }

        public string AccessRight { get; set; }
    }
}
