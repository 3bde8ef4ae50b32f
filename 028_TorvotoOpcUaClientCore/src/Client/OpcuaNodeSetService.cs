using System.Collections.Generic;
using System.Threading.Tasks;
using Opc.Ua;

namespace Torvoto.Opc.Ua.Client
{
    /// <summary>
    /// 数据采集器类：读取服务器的节点集（命名空间、全部节点及变量的当前值）
    /// </summary>
    public class OpcuaNodeSetService
    {
        public async Task<OpcuaNodeSet> GetNodeSetDataAsync(string endpointUrl)
        {
            using (var session = await OpcuaService.GetInstance("").ConnectServerAsync(endpointUrl, "", ""))
            {
                var nodeSet = new OpcuaNodeSet { NamespaceUris = session.NamespaceUris };
                foreach (var node in new OpcuaClientService(session).GetAllNodeData(true))
                {
                    nodeSet.Nodes.Add(node);
                    if (node.NodeClass == nameof(NodeClass.Variable))
                        nodeSet.Values[node.NodeId] = session.ReadValue(new NodeId(node.NodeId)).Value;
                }
                return nodeSet;
            }
        }
    }

    public class OpcuaNodeSet
    {
        public IList<string> NamespaceUris { get; set; }
        public List<OpcuaNodeData> Nodes { get; } = new List<OpcuaNodeData>();
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}
