/*
 * Loads a server's OPC UA nodes from the database into a flat NodeList and builds a tree from it,
 * matching each node's Organizes value against a parent's NodeIdStr. LoadData runs the two steps
 * in order, because the tree is built only from NodeList and is empty until that list is filled.
 * NextNodeId also reads NodeList to choose the lowest free numeric node identifier.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Csla;
using ContinuousLinq;
using FenviDor.DAL;
using FenviDor.Model;
using FenviDor.OPCUA;

namespace FenviDor.Models.HMI
{
    public class OPCUANodeTreeInfo : ModelBase<OPCUANodeTreeInfo>
    {
        public OPCUANodeTreeInfo()
        {
            NodeList = new Collection<OPCUANodeTreeItem>();
            NodeTreeList = new Collection<OPCUANodeTreeItem>();
        }
        public Collection<OPCUANodeTreeItem> NodeList { get; set; }  // 全部节点
        public Collection<OPCUANodeTreeItem> NodeTreeList { get; set; } // 带树形关系的节点集合
        public void LoadData(string serverId, string nodeId)
        {
            LoadNodeFromDB(serverId);
            NodeTreeList.Clear();
            NodeTreeList = GetOPCUATagNode(nodeId);
        }

        /// <summary>
        /// Recursively collects the nodes whose Organizes equals nodeId and fills each one's
        /// children. The items in NodeList themselves therefore gain ChildrenNodes, and a leaf gets
        /// an empty collection.
        /// </summary>
        public Collection<OPCUANodeTreeItem> GetOPCUATagNode(string nodeId)
        {
            List<OPCUANodeTreeItem> list = NodeList.Where(x => x.Organizes == nodeId).ToList();

            if (list == null)
                return null;

            var treeList = new Collection<OPCUANodeTreeItem>();
            foreach (var node in list)
            {
                node.ChildrenNodes = GetOPCUATagNode(node.NodeIdStr);
                treeList.Add(node);
            }

            return treeList;
        }

        /// <summary>
        /// 从数据库加载节点到 NodeList
        /// </summary>
        public void LoadNodeFromDB(string serverId)
        {
            DataTable dtNodes = OPCUAServerDAL.GetNodes(serverId);
            this.NodeList.Clear();
            // NodeList is cleared first, so a null or empty table leaves it empty. Each column
            // goes through ToString, so a database null becomes an empty string, and a non-numeric
            // Id makes int.Parse throw.
            if (dtNodes != null && dtNodes.Rows.Count > 0)
            {
                foreach (DataRow dr in dtNodes.Rows)
                {
                    OPCUANodeDto node = new OPCUANodeDto()
                    {
                        Id = int.Parse(dr["Id"].ToString()),
                        BrowseName = dr["BrowseName"].ToString(),
                        NodeId = dr["NodeId"].ToString(),
                        DataType = dr["DataType"].ToString(),
                        Organizes = dr["Organizes"].ToString(),
                        NodeClass = dr["NodeClass"].ToString(),
                        AddressInfo = dr["AddressInfo"].ToString(),
                        ServerId = dr["ServerId"].ToString(),
                        DeviceAddrInfo = dr["DeviceAddrInfo"].ToString()
                    };
                    this.NodeList.Add(new OPCUANodeTreeItem(node));
                }
            }
        }

        /// <summary>
        /// 下一可用的节点 ID
        /// </summary>
        /// <returns></returns>
        public int NextNodeId()
        {
            // Returns 1 when the list is empty or 1 is unused, and otherwise the first gap after a
            // used id. For example, ids 4, 1, 2 sort to 1, 2, 4: after 1 comes 2, which exists,
            // and after 2 comes 3, which does not, so 3 is returned. Ids 2, 3 return 1.
            int nextNodeId = 1;
            if (this.NodeList.Any())
            {
                // Every node identifier must parse as an int, or int.Parse throws. ToArray runs
                // the parse and sort once, so the Contains checks in the loop do not repeat them.
                IEnumerable<int> nodeIds = this.NodeList.Select(x => int.Parse(x.NodeId.Identifier.ToString()));
                nodeIds = nodeIds.OrderBy(x => x).ToArray();
                if (nodeIds.First() == nextNodeId)
                {
                    foreach (int id in nodeIds)
                    {
                        int tmpNextNodeId = id + 1;
                        if (!nodeIds.Contains(tmpNextNodeId))
                        {
                            nextNodeId = tmpNextNodeId;
                            break;
                        }
                    }
                }
            }
            return nextNodeId;
        }
    }
}
