/*
 * Plain data holders with no logic: a register range, a subscription naming topics and a Format, a
 * time format with zone, and MonitorPointBuilderInfo, which gathers one monitored point's
 * identity, address, data type, sizes and scaling settings. Nothing here validates the values.
 */
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using System;

namespace FenviDor.Build.IotMqttBuilder
{
    public class Client_d_reg
    {

        public string reg_type { get; set; }
        public uint addr { get; set; }
        /// <summary>
        /// Stored as given; nothing here rejects a zero or negative count.
        /// </summary>
        public int nRegs { get; set; }
    }

    public class Sub
    {
        public string topic { get; set; }
        public string cache_topic { get; set; }
        public Format format { get; set; }
    }

    public class Timestamp_format
    {
        public string time_format { get; set; }
        public string time_zone { get; set; }
    }

    public class MonitorPointBuilderInfo
    {

        public Guid Id { get; set; }

        public string Item_id { get; set; }

        public int TagId { get; set; }

        public AddressMonitorInternalType MonitorInternalTagType { get; set; }

        public string Name { get; set; }

        public FenviDor.Hmi.Address.AddressType AddressType { get; set; }

        /// <summary>
        /// Raw address text, kept apart from VariableAddressDto; nothing here keeps the two in
        /// step.
        /// </summary>
        public String VariableAddress { get; set; }

        public AddressInfoDto VariableAddressDto { get; set; }

        public DataType DataType { get; set; }

        public int DecimalPlace { get; set; }

        public int IntergerPlace { get; set; }

        public int StringLength { get; set; }

        public string Encode { get; set; }

        public bool IsPossibleHighLow { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly can assign the group.
        /// </summary>
        public string GroupName { get; internal set; }

        public int ReadWriteType { get; set; }

        public string Unit { get; set; }
        public int Conversion { get; set; }
        /// <summary>
        /// The limits, gain, offset, proportions and dead zone are strings, so parsing them falls
        /// to the code that reads them.
        /// </summary>
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public string GainValue { get; set; }
        public string OffsetValue { get; set; }
        public string MinProportion { get; set; }
        public string MaxProportion { get; set; }
        public string DeadZone { get; set; }
    }
}
