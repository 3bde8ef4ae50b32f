/*
 * Models a single monitored data point with public get/set properties. These hold its identity,
 * device and station, data type, register addressing and unit. They also carry dead zone, bit
 * index, digit counts, privilege, type string and PLC id. Nested serial, string and
 * value-transform settings and a register list are created at construction.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class MqttMonitorBuild
    {
        /// <summary>
        /// Builds the serial settings, register list, string settings and value transform first, so
        /// no member that holds an object is null on a fresh instance.
        /// </summary>
        public MqttMonitorBuild()
        {
            serial = new Serial();
            registers = new List<RegistersItem>();
            stringSetting = new StringSetting();
            valueTransform = new ValueTransform();
        }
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
    }

    /// <summary>
    /// Serial line settings held as integers with no validation, so any value, including zero, is
    /// accepted.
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
