using System.Collections.Generic;
using Opc.Ua;
using Opc.Ua.Client;

namespace Torvoto.Opc.Ua.Client
{
    /// <summary>
    /// 在一个会话上遍历服务器的节点
    /// </summary>
    public class OpcuaClientService
    {
        private readonly Session session;

        public OpcuaClientService(Session session)
        {
            this.session = session;
        }

        /// <summary>
        /// 从 Objects 文件夹开始遍历：全遍历时含标准命名空间 (ns=0) 的节点，否则只取服务器自己的节点
        /// </summary>
        public List<OpcuaNodeData> GetAllNodeData(bool fullTraverse)
        {
            var nodes = new List<OpcuaNodeData>();
            Browse(ObjectIds.ObjectsFolder, fullTraverse, nodes, new HashSet<string>());
            return nodes;
        }

        private void Browse(NodeId parent, bool fullTraverse, List<OpcuaNodeData> nodes, HashSet<string> seen)
        {
            foreach (var reference in session.Browse(parent))
            {
                if (!fullTraverse && reference.NodeId.NamespaceIndex == 0)
                    continue;
                // A node reached a second time (a cycle, or a second parent) is listed once.
                if (!seen.Add(reference.NodeId.ToString()))
                    continue;
                nodes.Add(new OpcuaNodeData
                {
                    NodeId = reference.NodeId.ToString(),
                    BrowseName = reference.BrowseName,
                    DisplayName = reference.DisplayName,
                    NodeClass = reference.NodeClass.ToString(),
                    DataType = reference.DataType,
                    Organizes = parent.ToString(),
                });
                if (reference.NodeClass == NodeClass.Object || reference.NodeClass == NodeClass.View)
                    Browse(reference.NodeId, fullTraverse, nodes, seen);
            }
        }
    }
}
