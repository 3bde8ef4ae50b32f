/*
 * Plain data holder describing a register: identity, address width and range, types, byte order,
 * and optional sub-address and sub-index limits. It has no logic, so nothing here checks that the
 * flags match their length or limit fields.
 */
namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    using FenviDor.Hmi.Device.Configuration;

    public class RegistersItem
    {
        // Propreties
        public uint id { get; set; }
        public string name { get; set; }
        public int addressWidth { get; set; }
        public uint mainAddrWidth { get; set; }
        /// <summary>
        /// Uses the addressing-mode type from the HMI device configuration namespace, which is why
        /// that namespace is imported.
        /// </summary>
        public AddressingModeType mainAddress { get; set; }
        /// <summary>
        /// Signed, unlike maxAddress, and nothing here checks that it is at most maxAddress.
        /// </summary>
        public int minAddress { get; set; }
        public uint maxAddress { get; set; }
        public int mainType { get; set; }
        public int subType { get; set; }
        public bool bigEndian { get; set; }
        public uint subAddressLength { get; set; }
        public bool hasSubAddress { get; set; }
        public int subIndexType { get; set; }
        public uint subIndexMin { get; set; }
        public uint subIndexMax { get; set; }
        public bool hasSubIndex { get; set; }
    }
}
