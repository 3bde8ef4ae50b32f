/*
 * Plain data holder for a name, a node id and a node type, all as strings.
 */
namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OPCUA普通节点
    /// </summary>
    public class OPCUAStandardNode
    {
        public string Name { get; set; }

        public string NodeId { get; set; }

        public string NodeType { get; set; }
    }
}
