/*
 * Plain property bag describing one node, mostly as strings. It carries no data-contract
 * attributes, unlike the surrounding contract types, and has no behavior.
 */
namespace FenviDor.OPCUA
{
    public class OPCUANodeDto
    {
        public int Id { get; set; }

        public string BrowseName { get; set; }

        public string NodeId { get; set; }

        public string Organizes { get; set; }

        public string NodeClass { get; set; }

        public string AddressInfo { get; set; }

        public string DeviceAddrInfo { get; set; }

        public string DataType { get; set; }

        public string ServerId { get; set; }

    }
}
