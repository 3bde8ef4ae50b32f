/*
 * Describes one monitored data point as a flat set of settable properties. These cover its id,
 * name and description, the owning device and station number, and the data type. They also hold
 * the register name and address parts, unit, dead zone, bit index, digit counts, privilege, type
 * string and PLC id. Nested string, value-transform and serial settings and a list of register
 * items complete the point.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class MqttMonitorBuild
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public Guid deviceId { get; set; }
        public int stationNo { get; set; }
        public int dataType { get; set; }
        public StringSetting stringSetting { get; set; }
        public string registerName { get; set; }
        public uint mainAddress { get; set; }
        public uint subAddress { get; set; }
        public uint subIndex { get; set; }
        public string unit { get; set; }
        public decimal deadZone { get; set; }
        public bool enabledIndex { get; set; }
        public uint bitIndex { get; set; }
        public int integerDigits { get; set; }
        public int fractionDigits { get; set; }
        public int privilege { get; set; }
        public ValueTransform valueTransform { get; set; }
        public string type { get; set; }

        public Serial serial { get; set; }
        public int plcId { get; set; }
        public List<RegistersItem> registers { get; set; }
        /// <summary>
        /// Creates each nested object and the register list up front, so a new instance has no null
        /// members and callers can set sub-properties or add registers directly.
        /// </summary>
        public MqttMonitorBuild()
        {
            stringSetting = new StringSetting();
            valueTransform = new ValueTransform();
            serial = new Serial();
            registers = new List<RegistersItem>();
        }
    }

    /// <summary>
    /// Serial port parameters stored as plain integers; each is zero until set.
    /// </summary>
    public class Serial
    {
        public int portNo { get; set; }
        public int workMode { get; set; }
        public int baudRate { get; set; }
        public int dataBits { get; set; }
        public int stopBits { get; set; }
        public int parity { get; set; }
    }
}
