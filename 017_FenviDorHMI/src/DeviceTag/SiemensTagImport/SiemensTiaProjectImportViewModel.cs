/*
 * Drives a dialog that lets the user pick a Siemens TIA Portal project file (.ap12 to .ap18),
 * parse it into symbol items for one device, show them as a checkable tree, and import the checked
 * tags. Browse parses the file through SiemensSymbolsLoader into parsedAddrItemList and publishes
 * that list on VariableTagManager.Instance.SiemensSymbolItems, where the tree nodes read it to
 * build their children on demand. Import checks that every checked leaf belongs to one PLC, then
 * gathers the checked node ids. It adds each one's ancestors and descendants to a flat list,
 * expands string tags into per-character entries and hands the list to VariableTagManager. Browse
 * must succeed before Import has anything to work on.
 */
using Torvoto.Obdetor.Commons;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.DBModel;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Utility;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Hmi.DeviceTag.SiemensTagImport;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
    public class SiemensTiaProjectImportViewModel : ScreenBase<object>
    {
        /// <summary>
        /// Set in CreateView; validation and import read the tree model from its _tree control and
        /// treat a missing view as nothing parsed.
        /// </summary>
        private SiemensTiaProjectImportView view;
        /// <summary>
        /// Flat list of every symbol from the current project, replaced on each Browse; items are
        /// linked into a hierarchy only through their Id and ParentId.
        /// </summary>
        private List<SiemensSymbolItem> parsedAddrItemList;
        /// <summary>
        /// Browse reads .Value without checking, so a null id throws InvalidOperationException
        /// there; Import checks for null first in ValidateBeforeImport.
        /// </summary>
        private Guid? _deviceId;
        private bool _fromVariableTagLibView;
        private Visibility _btnImportVisibility;
        private string _projectFileName;

        /// <summary>
        /// Set only after a successful import, so the caller can tell once the dialog has closed
        /// whether tags were added.
        /// </summary>
        public bool IsNewDataImported { get; private set; }

        public Visibility BtnImportVisibility
        {
            get { return _btnImportVisibility; }
            set
            {
                _btnImportVisibility = value;
                NotifyOfPropertyChange(() => BtnImportVisibility);
            }
        }

        public string ProjectFileName
        {
            get { return _projectFileName; }
            set
            {
                _projectFileName = value;
                NotifyOfPropertyChange(() => ProjectFileName);
            }
        }

        public SiemensTiaProjectImportViewModel(Guid? deviceId, bool fromVariableTagLibView)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            _fromVariableTagLibView = fromVariableTagLibView;
            // The Import button stays hidden until Browse has accepted a project file.
            BtnImportVisibility = Visibility.Hidden;
            parsedAddrItemList = new List<SiemensSymbolItem>();
        }

        protected override object CreateView()
        {
            view = new SiemensTiaProjectImportView();
            return view;
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // The view's Parent is expected to be the hosting Window; if it is not, the as-cast
            // yields null and the next line throws.
            var viewRoot = (view as SiemensTiaProjectImportView).Parent as System.Windows.Window;
            viewRoot.ResizeMode = System.Windows.ResizeMode.NoResize;
            viewRoot.ShowInTaskbar = false;
        }

        protected override void OnViewClosed()
        {
            // Tree nodes build children from this shared list, so clearing it here drops the
            // parsed symbols once the dialog is gone.
            VariableTagManager.Instance.SiemensSymbolItems = null;
            base.OnViewClosed();
        }

        public void Browse()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                DefaultExt = "*.ap16",
                AddExtension = true,
                Filter = "Import Files|*.ap12;*.ap13;*.ap14;*.ap15;*.ap16;*.ap17;*.ap18",
                CheckPathExists = true
            };
            if ((bool)openFileDialog.ShowDialog())
            {
                if (string.IsNullOrEmpty(openFileDialog.FileName) || !System.IO.File.Exists(openFileDialog.FileName)) return;
                // The file name and Import button are set before parsing, so they stay in place
                // even if parsing fails below.
                ProjectFileName = openFileDialog.FileName;
                BtnImportVisibility = Visibility.Visible;
                using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_ParsingData}")))
                {
                    monitor.Progress = double.NaN;

                    // The .ag file is per device, named after the device id, and its folder is
                    // created before the path is handed to ParseProject.
                    string agFilePath = System.IO.Path.Combine(VariableTagManager.Instance.AgLinkFileDir, $"{_deviceId.Value}.ag");
                    if (!System.IO.Directory.Exists(VariableTagManager.Instance.AgLinkFileDir))
                        System.IO.Directory.CreateDirectory(VariableTagManager.Instance.AgLinkFileDir);

                    // Cleared before parsing so that, if parsing fails or finds nothing, tree
                    // nodes never read symbols left over from a previously parsed project.
                    VariableTagManager.Instance.SiemensSymbolItems = null;
                    parsedAddrItemList = new List<SiemensSymbolItem>();
                    // Address type names mapped to numbers for this device, given to the loader
                    // for the parsed items.
                    Dictionary<string, int> addressTypeNameDic = VariableTagManager.Instance.GetAddressTypeNameDictionary(_deviceId.Value);
                    SiemensSymbolsLoader loader = new SiemensSymbolsLoader(ProjectFileName, addressTypeNameDic);
                    var errorCode = loader.ParseProject(parsedAddrItemList, agFilePath);
                    // Any nonzero code aborts with a message and leaves the tree showing whatever
                    // model it already had.
                    if (errorCode != 0)
                    {
                        MessageService.Show($"Project could not be parsed.");
                        return;
                    }
                    // An empty result leaves the shared list null and the tree unchanged.
                    if (parsedAddrItemList.Count > 0)
                    {
                        VariableTagManager.Instance.SiemensSymbolItems = parsedAddrItemList;
                        var treeData = new SiemensTiaProjectTreeNode();
                        // Only PLC root items become top-level nodes. Each root's own Id is passed
                        // as its PlcId and GetChildren copies it down to every descendant, which
                        // is how validation tells PLCs apart.
                        foreach (var addrItem in parsedAddrItemList.Where(x => x.IsPLCRoot).ToList())
                        {
                            var node = new SiemensTiaProjectTreeNode(addrItem, addrItem.Id);
                            treeData.SubNodes.Add(node);
                        }
                        view._tree.Model = treeData;
                    }
                }
            }
        }

        public void Import()
        {
            // Validation shows its own message, so a failed check simply returns with the dialog
            // still open.
            if (ValidateBeforeImport())
            {
                PerfLog.AddPerfLog($"Import SiemensTiaProject:{_deviceId.Value}", LogType.Debug);
                ImportSimensTiaSymblic(_deviceId.Value, parsedAddrItemList, view?._tree.Model as SiemensTiaProjectTreeNode);
                MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
                IsNewDataImported = true;
                TryClose();
            }
        }

        /// <summary>
        /// Returns true only when a view with a tree model exists, a device id is set, at least one
        /// item was parsed and all checked leaves share one PlcId; each failure shows a message and
        /// returns false.
        /// </summary>
        private bool ValidateBeforeImport()
        {
            bool isValid = false;
            if (view?._tree.Model is SiemensTiaProjectTreeNode rootNode && _deviceId != null)
            {
                if (parsedAddrItemList?.Count > 0)
                {
                    string plcId = null;
                    bool isExistMultiPlc = false;
                    IsMultiPlcNodesSelected(rootNode, ref plcId, ref isExistMultiPlc);

                    // An empty plcId after the walk means no checked leaf was found anywhere in
                    // the tree.
                    if (string.IsNullOrEmpty(plcId))
                    {
                        MessageService.Show("请选择任意PLC下的标签!");
                    }
                    else if (isExistMultiPlc)
                    {
                        MessageService.Show("标签导入仅限一台PLC!");
                    }
                    else
                    {
                        isValid = true;
                    }
                }
                else
                {
                    MessageService.Show("AP工程未解析!");
                }
            }
            else
            {
                MessageService.Show("AP工程未解析!");
            }
            return isValid;
        }

        /// <summary>
        /// Depth-first walk in which a leaf is any node with no created SubNodes, so a checked but
        /// never-expanded PLC root counts with its own PlcId. The first checked leaf fixes plcId
        /// and any later one with a different PlcId sets the flag. Example: roots A and B both
        /// checked and collapsed; A sets plcId to A's id, B differs, so isExistMultiPlc becomes
        /// true.
        /// </summary>
        public void IsMultiPlcNodesSelected(SiemensTiaProjectTreeNode node, ref string plcId, ref bool isExistMultiPlc)
        {
             if (node.SubNodes == null || node.SubNodes.Count == 0)
             {
                 if (node.IsChecked)
                 {
                     if (string.IsNullOrEmpty(plcId) )
                     {
                         plcId = node.PlcId;
                     }
                     else if (plcId != node.PlcId)
                     {
                         isExistMultiPlc = true;
                     }
                 }
             }
             else
             {
                 foreach (var childNode in node.SubNodes)
                 {
                     IsMultiPlcNodesSelected(childNode, ref plcId, ref isExistMultiPlc);
                     // A conflict cannot be undone, so the walk stops; each enclosing level sees
                     // the flag after its recursive call and breaks as well.
                     if (isExistMultiPlc)
                     {
                         break; 
                     }
                 }
             }
        }
        /// <summary>
        /// Builds a flat VariableTagNodeInfo list for the checked part of the tree and imports it;
        /// it returns true whenever it completes.
        /// </summary>
        public bool ImportSimensTiaSymblic(Guid deviceId, List<SiemensSymbolItem> addrItems, SiemensTiaProjectTreeNode rootNode)
        {
            using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_Importing}")))
            {
                monitor.Progress = double.NaN;
                List<string> importNodeIdList = new List<string>();
                // Collapsed nodes count as leaves here, so one checked PLC root yields a single id
                // whose whole subtree is pulled in below.
                GetTiaProjectSelectedLeafNodeIds(rootNode, importNodeIdList);

                // Parent id to direct children lookup, used to reach every descendant of a
                // selected node, including ones the tree never created.
                Dictionary<string, List<SiemensSymbolItem>> addrDic = this.ConvertAddrItemsToDictionary(addrItems);
                List<VariableTagNodeInfo> infoList = new List<VariableTagNodeInfo>();
                foreach (string nodeId in importNodeIdList)
                {
                    // Ancestors are added first so every imported tag has its parent chain
                    // present, then all descendants of the node.
                    GenerateAddressTagParentNodeInfoList(infoList, addrItems, nodeId);
                    GenerateAddressTagChildNodeInfoList(infoList, addrDic, nodeId);
                }
                if (infoList.Count > 0)
                {
                    VariableTagManager.Instance.ImportVariableTags(deviceId, infoList, _fromVariableTagLibView);
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same notion of leaf as IsMultiPlcNodesSelected; checked inner nodes contribute
        /// only through their leaves.
        /// </summary>
        private void GetTiaProjectSelectedLeafNodeIds(SiemensTiaProjectTreeNode node, List<String> idList)
        {
            if(node.SubNodes == null || node.SubNodes.Count == 0)
            {
                if (node.IsChecked)
                {
                    idList.Add(node.Id);
                }
            }
            else
            {
                foreach(SiemensTiaProjectTreeNode childNode in node.SubNodes)
                {
                    GetTiaProjectSelectedLeafNodeIds(childNode, idList);
                }
            }
        }
        /// <summary>
        /// Adds the item with nodeId, then climbs ParentId adding each ancestor. The duplicate
        /// check ends the climb at the first item already in infoList, so ancestors shared by
        /// several selections appear once; an id not in addrItems also ends it.
        /// </summary>
        private void GenerateAddressTagParentNodeInfoList(List<VariableTagNodeInfo> infoList, List<SiemensSymbolItem> addrItems, string nodeId)
        {
            SiemensSymbolItem matchedItem = addrItems.FirstOrDefault(x => x.Id == nodeId);
            if (matchedItem != null)
            {
                // A string leaf becomes an array of characters, ArrEnd = ArrStart + length - 1
                // with length 80 when StringLength is null. Example: ArrStart 0 and StringLength
                // 10 give ArrEnd 9 and ten element entries. The change is made on the shared item,
                // so it persists in parsedAddrItemList.
                bool isStringLeaf = IsStringDataType(matchedItem.DataType) && matchedItem.IsLeafNode;
                if (isStringLeaf)
                {
                    matchedItem.IsLeafNode = false;
                    matchedItem.IsArray = true;
                    matchedItem.ArrEnd = matchedItem.ArrStart + (matchedItem.StringLength ?? 80) - 1;

                }
                if (infoList.FirstOrDefault(x => x.Id == matchedItem.Id.ToString()) == null)
                {
                    infoList.Add(matchedItem);

                    if (isStringLeaf)
                    {
                        GenerateStringTagChildNodeInfoList(infoList, matchedItem);
                    }
                    if (!string.IsNullOrEmpty(matchedItem.ParentId))
                    {
                        GenerateAddressTagParentNodeInfoList(infoList, addrItems, matchedItem.ParentId);
                    }
                }
            }
        }
        /// <summary>
        /// Adds every descendant of parentId depth-first, each parent before its children; non-leaf
        /// items recurse, string leaves become arrays as in the parent walk, other leaves are added
        /// as they are. No duplicate check is made here.
        /// </summary>
        private void GenerateAddressTagChildNodeInfoList(List<VariableTagNodeInfo> infoList, Dictionary<string, List<SiemensSymbolItem>> addrDic, string parentId)
        {
            if (addrDic.ContainsKey(parentId))
            {
                foreach (SiemensSymbolItem item in addrDic[parentId])
                {
                    if (!item.IsLeafNode)
                    {
                        infoList.Add(item);
                        GenerateAddressTagChildNodeInfoList(infoList, addrDic, item.Id);
                    }
                    else if (IsStringDataType(item.DataType))
                    {
                        item.IsLeafNode = false;
                        item.IsArray = true;
                        item.ArrEnd = item.ArrStart + (item.StringLength ?? 80) - 1;
                        infoList.Add(item);
                        GenerateStringTagChildNodeInfoList(infoList, item);

                    }
                    else
                    {
                        infoList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Groups items by ParentId and also gives every item's own Id an entry, empty for leaves,
        /// so lookups by any parsed id succeed. Null or empty input yields an empty dictionary.
        /// </summary>
        private Dictionary<string, List<SiemensSymbolItem>> ConvertAddrItemsToDictionary(List<SiemensSymbolItem> addrItems)
        {
            Dictionary<string, List<SiemensSymbolItem>> addrDic = new Dictionary<string, List<SiemensSymbolItem>>();
            if (addrItems != null && addrItems.Count > 0)
            {
                foreach (SiemensSymbolItem item in addrItems)
                {
                    if (!string.IsNullOrEmpty(item.ParentId))
                    {
                        if (addrDic.ContainsKey(item.ParentId))
                        {
                            addrDic[item.ParentId].Add(item);
                        }
                        else
                        {
                            addrDic.Add(item.ParentId, new List<SiemensSymbolItem>() { item });
                        }
                    }

                    if (!addrDic.ContainsKey(item.Id))
                    {
                        addrDic.Add(item.Id, new List<SiemensSymbolItem>());
                    }
                }
            }
            return addrDic;
        }
        
        /// <summary>
        /// Adds one element entry per index from ArrStart to ArrEnd inclusive, named "[i]", placed
        /// one level below the string item; when ArrEnd is below ArrStart nothing is added.
        /// </summary>
        private void GenerateStringTagChildNodeInfoList(List<VariableTagNodeInfo> infoList, SiemensSymbolItem item)
        {
            if (item != null)
            {
                for (int i = item.ArrStart; i <= item.ArrEnd; i++)
                {
                    infoList.Add(new VariableTagNodeInfo(item.Id, $"[{i}]", item.FullName, item.DataType, item.AddressType, item.Comments, item.Level+1, true, true, 0, 80, i));
                }
            }
        }

        /// <summary>
        /// Case-insensitive match on "string" or "wstring"; null or empty gives false.
        /// </summary>
        private bool IsStringDataType(string dataType)
        {
            bool isStringDataType = false;
            if (!string.IsNullOrEmpty(dataType))
            {
                isStringDataType = dataType.Equals("string", StringComparison.OrdinalIgnoreCase)
                            || dataType.Equals("wstring", StringComparison.OrdinalIgnoreCase);
            }
            return isStringDataType;
        }
    }
}
