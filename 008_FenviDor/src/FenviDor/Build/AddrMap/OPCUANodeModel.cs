// The OPC UA server's nodes as the address-map export (AddrMapService) reads them, and the item list it
// writes to opcua_item.json.
namespace FenviDor.Build
{
    using System.Collections.Generic;
    using System.Data;
    using FenviDor.DAL;
    using FenviDor.OPCUA;

    /// <summary>
    /// The nodes of one OPC UA server (the service's device id), read from the project's OPCUANodes
    /// table in the order the table returns them.
    /// </summary>
    internal class OPCUANodeModel
    {
        public OPCUANodeModel(string serverId)
        {
            OPCUANodes = new List<OPCUANodeDto>();
            DataTable table = OPCUAServerDAL.GetNodes(serverId);
            if (table == null)
            {
                return;
            }

            foreach (DataRow row in table.Rows)
            {
                OPCUANodes.Add(new OPCUANodeDto
                {
                    Id = int.Parse(row["Id"].ToString()),
                    BrowseName = row["BrowseName"].ToString(),
                    NodeId = row["NodeId"].ToString(),
                    DataType = row["DataType"].ToString(),
                    Organizes = row["Organizes"].ToString(),
                    NodeClass = row["NodeClass"].ToString(),
                    AddressInfo = row["AddressInfo"].ToString(),
                    ServerId = row["ServerId"].ToString(),
                    DeviceAddrInfo = row["DeviceAddrInfo"].ToString()
                });
            }
        }

        public List<OPCUANodeDto> OPCUANodes { get; private set; }
    }

    /// <summary>The nodes the device's OPC UA server publishes, as written to opcua_item.json.</summary>
    internal class OPCUAItemList
    {
        public OPCUAItemList()
        {
            Items = new List<OPCUAItem>();
        }

        public List<OPCUAItem> Items { get; set; }
    }

    /// <summary>One published node; a variable node also names its data type and its entry in the OPC UA map list.</summary>
    internal class OPCUAItem
    {
        public string BrowseName { get; set; }

        public string NodeClass { get; set; }

        public string NodeId { get; set; }

        public string Organizes { get; set; }

        public string DataType { get; set; }

        public string PlcRegIndex { get; set; }
    }
}
