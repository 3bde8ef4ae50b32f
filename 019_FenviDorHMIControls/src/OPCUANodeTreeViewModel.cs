using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using FenviDor.OPCUA;
using FenviDor.View;
using Newtonsoft.Json;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// The OPC UA node manager dialog (OPCUANodeTreeView) that OPCUANodeService, 056's network service
    /// page and the Library menu open modally: the node tree of the chosen server, read from the project
    /// database (OPCUANodeTreeInfo.LoadData over OPCUAServerDAL), with groups and nodes added, edited and
    /// deleted through CreateOrEditOPCUANodeGroupViewModel and the DAL, and the server's nodes exported to
    /// and imported from a JSON file.
    /// </summary>
    public class OPCUANodeTreeViewModel : Screen
    {
        /// <summary>The parent of the top-level nodes: the server's Objects folder.</summary>
        public const string RootOrganizes = "i=85";

        private readonly OPCUANodeTreeInfo _treeInfo = new OPCUANodeTreeInfo();
        // The OPCUANodeTreeView, held as an object so that the tree's logic runs where WPF does not (Mono).
        private object _view;

        public OPCUANodeTreeViewModel()
        {
            DisplayName = "OPC UA";
            var servers = OPCUAServerDAL.GetAllOPCUAServers();
            Servers = servers == null ? new List<string>() : servers.Rows.Cast<DataRow>().Select(r => r["ServerId"].ToString()).ToList();
            _standardNames = servers == null ? new Dictionary<string, string>() : servers.Rows.Cast<DataRow>().GroupBy(r => r["ServerId"].ToString()).ToDictionary(g => g.Key, g => g.First()["StandardName"].ToString());
            SelectedServer = Servers.FirstOrDefault();
        }

        // Each server's OPC UA standard, whose node names the address selector offers.
        private readonly Dictionary<string, string> _standardNames;

        /// <summary>The ids of the project's OPC UA servers.</summary>
        public List<string> Servers { get; }

        public string SelectedServer { get; set; }

        /// <summary>The node picked in the tree (null when none).</summary>
        public OPCUANodeTreeItem SelectedNode { get; private set; }

        /// <summary>The view is made with the load, select and edit callbacks it calls.</summary>
        public override object GetView(object context = null)
        {
            return _view ?? (_view = new OPCUANodeTreeView(LoadNodes, node => SelectedNode = node, EditNode));
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            LoadNodes();
        }

        /// <summary>Reads the selected server's nodes into the tree.</summary>
        public OPCUANodeEntityInfo LoadNodes()
        {
            var info = new OPCUANodeEntityInfo();
            if (SelectedServer != null)
            {
                _treeInfo.LoadData(SelectedServer, RootOrganizes);
                info.OPCUANodes = _treeInfo.NodeTreeList;
            }
            SelectedNode = null;
            if (_view != null)
                ReloadView(info);
            return info;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReloadView(OPCUANodeEntityInfo info)
        {
            ((OPCUANodeTreeView)_view).ReloadList(info);
        }

        public void AddGroup()
        {
            AddNode(OPCUANodeType.Object);
        }

        public void AddNode()
        {
            AddNode(OPCUANodeType.Variable);
        }

        /// <summary>A new node under the selected group (or at the top level), with the next free numeric id; a variable
        /// takes its name, id, device address and data type in the address selector.</summary>
        private void AddNode(OPCUANodeType nodeClass)
        {
            if (SelectedServer == null)
                return;
            var parent = SelectedNode != null && SelectedNode.NodeClass == OPCUANodeType.Object ? SelectedNode.NodeIdStr : RootOrganizes;
            if (nodeClass == OPCUANodeType.Variable)
            {
                var info = OPCUAAddressSelectorInfo.CreateAsChild();
                info.NodeId = new NodeId((uint)_treeInfo.NextNodeId(), 1);
                info.ServerId = SelectedServer;
                info.Organizes = parent;
                var variable = SelectAddress(info);
                if (variable != null)
                {
                    OPCUAServerDAL.InsertNode(variable.BrowseName, variable.NodeId, parent, variable.AddressInfo, variable.DataType, variable.NodeClass, SelectedServer, variable.DeviceAddrInfo);
                    LoadNodes();
                }
                return;
            }
            var dialog = new CreateOrEditOPCUANodeGroupViewModel(parent, new NodeId((uint)_treeInfo.NextNodeId(), 1), SelectedServer);
            if (IoC.Get<IWindowManager>().ShowDialog(dialog, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                OPCUAServerDAL.InsertNode(dialog.Name, dialog._nodeId.Format(), parent, null, null, nodeClass.ToString(), SelectedServer, null);
                LoadNodes();
            }
        }

        /// <summary>The address selector over a variable's settings; on OK the node's record, else null.</summary>
        private OPCUANodeDto SelectAddress(OPCUAAddressSelectorInfo info)
        {
            string standardName;
            _standardNames.TryGetValue(SelectedServer, out standardName);
            var dialog = new OPCUAAddressSelectorViewModel(info, standardName);
            if (IoC.Get<IWindowManager>().ShowDialog(dialog, null, WindowManagerSettings.DefaultShowDialogSettings) != true)
                return null;
            var node = new OPCUANodeTreeItem { BrowseName = info.BrowseName, NodeId = info.NodeId, NodeClass = OPCUANodeType.Variable, DataType = info.NewDataType, AddressInfo = info };
            var dto = new OPCUANodeDto();
            node.Save(dto);
            return dto;
        }

        /// <summary>Renames or re-numbers the selected node (a variable also its address and type); its children follow a new id.</summary>
        public void EditNode()
        {
            var node = SelectedNode;
            if (node == null)
                return;
            var oldNodeId = node.NodeIdStr;
            if (node.NodeClass == OPCUANodeType.Variable)
            {
                var info = OPCUAAddressSelectorInfo.CreateAsChild();
                info.LoadFromDto(string.IsNullOrEmpty(node.AddressInfoStr) ? null : JsonConvert.DeserializeObject<OPCUAAddressInfoDto>(node.AddressInfoStr));
                info.BrowseName = node.BrowseName;
                info.NodeId = NodeId.Parse(oldNodeId);
                info.IsEdit = true;
                info.OldNodeId = NodeId.Parse(oldNodeId);
                info.OldBrowseName = node.BrowseName;
                info.ServerId = SelectedServer;
                info.Organizes = node.Organizes;
                var variable = SelectAddress(info);
                if (variable != null)
                {
                    OPCUAServerDAL.UpdateNode(node.Id, variable.BrowseName, variable.NodeId, node.Organizes, variable.AddressInfo, variable.DataType, variable.NodeClass, variable.DeviceAddrInfo);
                    LoadNodes();
                }
                return;
            }
            var dialog = new CreateOrEditOPCUANodeGroupViewModel(node.Organizes, NodeId.Parse(oldNodeId), SelectedServer, node.BrowseName, true);
            if (IoC.Get<IWindowManager>().ShowDialog(dialog, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
            {
                var newNodeId = dialog._nodeId.Format();
                OPCUAServerDAL.UpdateNode(node.Id, dialog.Name, newNodeId, node.Organizes, node.AddressInfoStr, node.DataType.ToString(),
                    node.NodeClass.ToString(), node.DeviceAddrInfo == null ? null : JsonConvert.SerializeObject(node.DeviceAddrInfo));
                if (newNodeId != oldNodeId)
                    OPCUAServerDAL.UpdateNodeOrganizes(oldNodeId, newNodeId);
                LoadNodes();
            }
        }

        /// <summary>Deletes the selected node with everything under it.</summary>
        public void DelNode()
        {
            if (SelectedNode == null)
                return;
            var nodeIds = new List<string>();
            CollectNodeIds(SelectedNode, nodeIds);
            OPCUAServerDAL.DeletedNodeByNodeId(nodeIds, SelectedServer);
            LoadNodes();
        }

        private static void CollectNodeIds(OPCUANodeTreeItem node, List<string> nodeIds)
        {
            nodeIds.Add(node.NodeIdStr);
            foreach (var child in node.ChildrenNodes ?? Enumerable.Empty<OPCUANodeTreeItem>())
                CollectNodeIds(child, nodeIds);
        }

        /// <summary>Deletes all nodes of the selected server.</summary>
        public void DelAllLabel()
        {
            if (SelectedServer == null)
                return;
            OPCUAServerDAL.DeletedAllNode(SelectedServer);
            LoadNodes();
        }

        public void Export()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "JSON|*.json" };
            if (SelectedServer != null && dialog.ShowDialog() == true)
                ExportTo(dialog.FileName);
        }

        public void Import()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "JSON|*.json" };
            if (SelectedServer != null && dialog.ShowDialog() == true)
                ImportFrom(dialog.FileName);
        }

        /// <summary>Writes the selected server's nodes as a JSON list of node records.</summary>
        public void ExportTo(string fileName)
        {
            _treeInfo.LoadNodeFromDB(SelectedServer);
            var nodes = _treeInfo.NodeList.Select(n => new OPCUANodeDto
            {
                BrowseName = n.BrowseName, NodeId = n.NodeIdStr, Organizes = n.Organizes, AddressInfo = n.AddressInfoStr,
                DataType = n.DataType.ToString(), NodeClass = n.NodeClass.ToString(),
                DeviceAddrInfo = n.DeviceAddrInfo == null ? null : JsonConvert.SerializeObject(n.DeviceAddrInfo),
            });
            File.WriteAllText(fileName, JsonConvert.SerializeObject(nodes));
        }

        /// <summary>Adds the nodes of such a file to the selected server; a node whose id the server has is skipped.</summary>
        public void ImportFrom(string fileName)
        {
            foreach (var node in JsonConvert.DeserializeObject<List<OPCUANodeDto>>(File.ReadAllText(fileName)))
            {
                if (!OPCUAServerDAL.IsNodeIdExist(node.NodeId, SelectedServer))
                    OPCUAServerDAL.InsertNode(node.BrowseName, node.NodeId, node.Organizes, node.AddressInfo, node.DataType, node.NodeClass, SelectedServer, node.DeviceAddrInfo);
            }
            LoadNodes();
        }
    }
}
