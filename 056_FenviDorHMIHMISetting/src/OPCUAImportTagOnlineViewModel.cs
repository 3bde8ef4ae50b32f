/*
 * Lets the user compare a device's stored OPC UA variable tags with the live tag tree from its
 * server, adjust which tags are checked and save the result. When the view loads, the stored tags
 * are read from the database as JSON and shown as a tree with every node selected. GetTagOnline
 * replaces that tree with the server's tree, at most once per GET_TAG_INTERVAL seconds. It then
 * marks the nodes whose names match stored tags, level by level, and works out each parent's state
 * from its children. ImportTag saves the tree as shown, and RemoveUnimportTag replaces it with the
 * remaining tags that VariableTagManagerV2 returns.
 */
using Torvoto.Presentation.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.HMISetting
{
    public class OPCUAImportTagOnlineViewModel : Caliburn.Micro.Screen
    {
        /// <summary>
        /// Seconds between online fetches. It is multiplied by 1000 for the millisecond comparison
        /// and also formatted into the warning text.
        /// </summary>
        private const int GET_TAG_INTERVAL = 60;
        private OPCUAImportTagOnlineView _view;
        Guid _deviceId;
        string _serverPara;
        /// <summary>
        /// Null until the first fetch returns, so the first GetTagOnline call is never throttled.
        /// </summary>
        DateTime? _lastGetTagTime = null;
        /// <summary>
        /// Root level of the tree bound to the view. Each assignment raises change notification, so
        /// the view rebinds the whole list.
        /// </summary>
        private List<OpcUaVariableTagInfo> _variableTagNode;
        public List<OpcUaVariableTagInfo> VariableTagNode
        {
            get { return _variableTagNode; }
            set { _variableTagNode = value; NotifyOfPropertyChange(() => VariableTagNode); }
        }

        /// <summary>
        /// Holds at most one node, the one last passed to DataTypeDisplay.
        /// </summary>
        private List<OpcUaVariableTagInfo> _opcUaVariablenList;

        public List<OpcUaVariableTagInfo> OpcUaVariablenList
        {
            get { return _opcUaVariablenList; }
            set { _opcUaVariablenList = value; NotifyOfPropertyChange(() => OpcUaVariablenList); }
        }

        /// <summary>
        /// Passed to OPCUAVariableTagInit on import and may be null.
        /// </summary>
        public int? PLCID { get; set; }

        public OPCUAImportTagOnlineViewModel(Guid deviceId, string serverPara, int? plcId)
        {
            DisplayName = "${res:FenviDor.HMI.HMISetting.OPCUAServerTag}".Parse();
            _deviceId = deviceId;
            _serverPara = serverPara;
            PLCID = plcId;
            OpcUaVariablenList = new List<OpcUaVariableTagInfo>();
        }

        public void GetTagOnline()
        {
            if (_lastGetTagTime.HasValue)
            {
                // Example: the last fetch was at 10:00:00 and this call comes at 10:00:45, so
                // 45000 < 60000. The warning is shown and the tree stays unchanged.
                if ((DateTime.Now - _lastGetTagTime.Value).TotalMilliseconds < GET_TAG_INTERVAL * 1000)
                {
                    MessageService.Show(string.Format("${res:FenviDor.HMI.HMISetting.GetTagTooOften}".Parse(), GET_TAG_INTERVAL));
                    return;
                }
            }

            VariableTagNode = new List<OpcUaVariableTagInfo>();

            // The server tree replaces whatever was shown. The timestamp is set only after the
            // call returns, so a call that throws does not start the throttle.
            this.VariableTagNode = OPCUATagManager.Instance.GetVariableTagNodeInfoListByExe2(_deviceId, _serverPara);
            _lastGetTagTime = DateTime.Now;



            // Stored tags are re-read from the database, so matching reflects the last save and
            // not unsaved checkbox edits.
            List<VariableTagNode> opcuaImportedTag = GetOpcuaImportedData(_deviceId);


            List<OpcUaVariableTagInfo> selectNodes = new List<OpcUaVariableTagInfo>();

            selectNodes=ConvertToOpcUaVariableTagInfo(opcuaImportedTag);

            // Only sets IsSelected to true on matched nodes. Server nodes with no stored
            // counterpart keep whatever state they arrived with.
            MarkSelectedVariableTagNode(selectNodes, VariableTagNode);

            //递归处理父节点
            foreach (var node in VariableTagNode)
            {
                // Example: server parent P has children A and B, and only P/A is stored. P and A
                // get marked, B does not, so P ends up unselected.
                UpdateParentSelection(node);
            }
        }

        /// <summary>
        /// Works bottom-up: children are settled before the parent is set. Every child is
        /// visited. Leaves keep their own state.
        /// </summary>
        private void UpdateParentSelection(OpcUaVariableTagInfo node)
        {
            if (node.SubVariableTags != null && node.SubVariableTags.Count > 0)
            {
                bool allChildrenSelected = true;
                foreach (var child in node.SubVariableTags)
                {
                    UpdateParentSelection(child);
                    if (!child.IsSelected)
                    {
                        allChildrenSelected = false;
                    }
                }
                node.IsSelected = allChildrenSelected;
            }
        }

        /// <summary>
        /// Matches stored roots to server roots by Name alone. FindIndex takes the first match, so
        /// with duplicate names at one level only the first is marked. Stored names missing from
        /// the server are skipped, and the walk descends only where the stored item has children.
        /// </summary>
        private void MarkSelectedVariableTagNode(List<OpcUaVariableTagInfo> nodes, List<OpcUaVariableTagInfo> allNodes)
        {
            foreach (var item in nodes)
            {
                int index = allNodes.FindIndex(x => x.Name == item.Name);
                if (index != -1)
                {
                    allNodes[index].IsSelected = true;
                    if (item.SubVariableTags != null && item.SubVariableTags.Any())
                    {
                        MarkSelectedSubVariableTags(item.SubVariableTags, allNodes[index].SubVariableTags);
                    }
                }
            }
        }

        /// <summary>
        /// Same name matching one level down, recursing into the matched server node's children.
        /// </summary>
        private void MarkSelectedSubVariableTags(List<OpcUaVariableTagInfo> subNodes, List<OpcUaVariableTagInfo> allSubNodes)
        {
            foreach (var subItem in subNodes)
            {
                var index = allSubNodes.FindIndex(x => x.Name == subItem.Name);
                if (index != -1)
                {
                    allSubNodes[index].IsSelected = true;

                    if (subItem.SubVariableTags != null && subItem.SubVariableTags.Any())
                    {
                        MarkSelectedSubVariableTags(subItem.SubVariableTags, allSubNodes[index].SubVariableTags);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the shared OPCUATagItems cache, then shows the remaining tags computed from the
        /// current tree as a fresh tree with every node selected.
        /// </summary>
        public void RemoveUnimportTag()
        {
            VariableTagManager.Instance.OPCUATagItems?.Clear();
            var opcuaImportedTag = VariableTagManagerV2.Instance.OPCUAVariableRemainTags(VariableTagNode);

            VariableTagNode = new List<OpcUaVariableTagInfo>();

            VariableTagNode = ConvertToOpcUaVariableTagInfo(opcuaImportedTag);


        }

        /// <summary>
        /// Recursively copies stored nodes into view nodes, each marked selected. StringLength
        /// becomes a string and OPCUAId becomes Id. ArrayDims is always a new list, empty when the
        /// source has none. SubVariableTags is left unset when the source list is null or empty.
        /// </summary>
        private List<OpcUaVariableTagInfo> ConvertToOpcUaVariableTagInfo(List<VariableTagNode> tagNodes)
        {
            List<OpcUaVariableTagInfo> opcUaVariableTags = new List<OpcUaVariableTagInfo>();

            foreach (var item in tagNodes)
            {

                OpcUaVariableTagInfo opcTag = new OpcUaVariableTagInfo();
                opcTag.Name = item.Name;
                opcTag.DataType = item.DataType;
                opcTag.StringLength = item.StringLength.ToString();
                opcTag.IsSelected = true;

                opcTag.ArrayDims = new List<ArrayDimInfo>();
                if (item.ArrayDims != null)
                {

                    foreach (var arrItem in item.ArrayDims)
                    {
                        ArrayDimInfo arrayDimInfo = new ArrayDimInfo();

                        arrayDimInfo.ArrStart = arrItem.ArrStart;
                        arrayDimInfo.ArrEnd = arrItem.ArrEnd;
                        opcTag.ArrayDims.Add(arrayDimInfo);
                    }
                }


                opcTag.Comment = item.Comment;
                opcTag.Id = item.OPCUAId;


                if (item.SubVariableTags != null && item.SubVariableTags.Any())
                {
                    opcTag.SubVariableTags = ConvertToOpcUaVariableTagInfo(item.SubVariableTags);
                }

                opcUaVariableTags.Add(opcTag);
            }

            return opcUaVariableTags;
        }

        /// <summary>
        /// Saves the tree as currently shown, IsSelected flags included, under the device and PLC.
        /// It then logs a debug entry and reports success.
        /// </summary>
        public void ImportTag()
        {
          
            VariableTagManagerV2.Instance.OPCUAVariableTagInit(_deviceId, this.PLCID, this.VariableTagNode);
            PerfLog.AddPerfLog("Import OPC UA Tags:" + _deviceId.ToString(), LogType.Debug);
            MessageService.Show("${res:Hmi.Mqtt.ImportSuccess}".Parse());
        }

        public void Help()
        {
        }

        public void OK()
        {
            TryClose(true);
        }

        /// <summary>
        /// Creates a new view on every call and keeps the last one in _view.
        /// </summary>
        public override object GetView(object context = null)
        {
            _view = new OPCUAImportTagOnlineView();
            return _view;
        }

        /// <summary>
        /// Loading shows the stored tags only and makes no server call. The shared cache is cleared
        /// first.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            VariableTagManager.Instance.OPCUATagItems?.Clear();

            List<VariableTagNode> opcuaImportedTag = GetOpcuaImportedData(_deviceId);

            this.VariableTagNode = new List<OpcUaVariableTagInfo>();

            VariableTagNode = ConvertToOpcUaVariableTagInfo(opcuaImportedTag);
           
        }

        /// <summary>
        /// Returns an empty list when the DAL yields null or an empty string. Otherwise the JSON
        /// array is deserialized, and Newtonsoft exceptions on malformed text propagate.
        /// </summary>
        private List<VariableTagNode> GetOpcuaImportedData(Guid deviceId)
        {
            List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();

            var data = DAL.VariableTagV2DAL.GetVariableTagByDeviceId(deviceId.ToString());

            if (!string.IsNullOrEmpty(data))
            {
                variableTagNodes = JsonConvert.DeserializeObject<List<VariableTagNode>>(data);
            }

            return variableTagNodes;
        }

        /// <summary>
        /// Replaces the list rather than editing it, so one change notification fires. The new list
        /// holds only the given node, or is empty when obj is not an OpcUaVariableTagInfo.
        /// </summary>
        public void DataTypeDisplay(object obj)
        {
            this.OpcUaVariablenList = new List<OpcUaVariableTagInfo>();
            if (obj is OpcUaVariableTagInfo)
            {
                OpcUaVariableTagInfo opcUtag = new OpcUaVariableTagInfo();
                opcUtag = obj as OpcUaVariableTagInfo;
                this.OpcUaVariablenList.Add(opcUtag);
                
            }
        }

        /// <summary>
        /// Example: unchecking leaf A under P sets P false. Checking A again while sibling B is
        /// checked sets P true.
        /// </summary>
        public void SelectedCheck(object obj)
        {
            if(obj is OpcUaVariableTagInfo)
            {
                OpcUaVariableTagInfo opcUtag = new OpcUaVariableTagInfo();
                opcUtag = obj as OpcUaVariableTagInfo;
                // 同步所有子集
                UpdateSelectedCheck(opcUtag.SubVariableTags, opcUtag.IsSelected);
            }
            //递归处理父节点
            foreach (var node in VariableTagNode)
            {
                UpdateParentSelection(node);
            }
        }


        /// <summary>
        /// Depth-first; every descendant receives the same value as the toggled node.
        /// </summary>
        private void UpdateSelectedCheck(List<OpcUaVariableTagInfo> opcUaVariableTags,bool isSelected)
        {
            foreach (var child in opcUaVariableTags)
            {
                
                child.IsSelected = isSelected;
                UpdateSelectedCheck(child.SubVariableTags,child.IsSelected);
            }

        }
    }
}
