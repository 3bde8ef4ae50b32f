/*
 * Keeps, per device, a tree of PLC variables stored as one JSON document through VariableTagV2DAL,
 * and serves it to tag pickers as tree nodes, list rows and name lookups. Import and the
 * driver-specific *Init methods stage parsed trees in tempVariableTagDic. SaveVariableChanges
 * writes those trees and rebuilds the cache, and RevertVariableChanges discards them. Each cached
 * device maps a parent row id to its child rows, with Guid.Empty as the key of the top level. A
 * separate full-name-to-comment overlay wins over the comment stored in each row. The static
 * addCacheObj lock guards both caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Torvoto.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Utility;
using ICSharpCode.Core;
using System.Data;
using System.Windows;
using System.IO;
using Newtonsoft.Json;
using Microsoft.Win32;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Project;
using System.Diagnostics;
using CsvHelper;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using FenviDor.Asynchronous;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp;
using FenviDor.Hmi.Device.Configuration;
using LoggingService = ICSharpCode.Core.LoggingService;
using MessageService = ICSharpCode.Core.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Singleton reached through Instance. Most public readers use only the in-memory cache and
    /// return empty or null results for a device that isn't cached. LoadVariableTagTreeNodes, the
    /// public FillSubVariableNodeList and Initial are the members that load a missing device from
    /// storage.
    /// </summary>
    public class VariableTagManagerV2 : VariableTagManager
    {
        public static Dictionary<Guid, Dictionary<string, VariableTagListItemV2>> cacheChildListNameDic = new Dictionary<Guid, Dictionary<string, VariableTagListItemV2>>();
        /// <summary>
        /// Per-name row lookup used by GetVariableTagDataByTagName. Its key is the device id text
        /// followed directly by the full name. It is static and is cleared whenever a device's tree
        /// is imported with a tree node, saved or permanently deleted, because the rows it holds
        /// belong to one cache build.
        /// </summary>
        public static Dictionary<string, VariableTagListItemV2> VariableTagListItemV2Dic = new Dictionary<string, VariableTagListItemV2>();
        /// <summary>
        /// Device id → (parent row id → child rows), with top-level rows under Guid.Empty. Every
        /// build gives rows fresh Guids, so ids kept from an earlier build, in tree nodes or list
        /// rows, no longer resolve after a rebuild.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, List<VariableTagListItemV2>>> cacheVariableTagDic;
        /// <summary>
        /// Device id → (full name → comment). Readers prefer this overlay to a row's own Comments.
        /// GenerateStructTagVariableCache reloads it from the database after each build, and
        /// SaveVariableTagComments edits it in place.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, string>> cacheVariableTagComments;
        /// <summary>
        /// Guards both caches above. Because it is static, it is the same object for every instance
        /// Instance has returned, including one created after VariableTagCacheClear. Monitor locks
        /// are reentrant, so Initial can hold it while GenerateStructTagVariableCache takes it
        /// again on the same thread.
        /// </summary>
        private static object addCacheObj = new object();

        /// <summary>
        /// 用于各个插件生成的新数据，等待保存时更新到缓存或者数据库
        /// </summary>
        private Dictionary<Guid, List<VariableTagNode>> tempVariableTagDic;
        /// <summary>
        /// Set by Instance and reset to null by VariableTagCacheClear. The next Instance call after
        /// that builds a new manager with empty caches and nothing staged.
        /// </summary>
        private static VariableTagManagerV2 instance;
        /// <summary>
        /// Guards only the creation in Instance, not the caches.
        /// </summary>
        private static object obj = new object();

        /// <summary>
        /// 用于更新结构体类型变量ID的过渡字典
        /// </summary>
        private Dictionary<Guid, List<VariableTagListItemV2>> additionalStorageModifiedTags = new Dictionary<Guid, List<VariableTagListItemV2>>();

        /// <summary>
        /// Double-checked creation. The outer null test skips the lock once a manager exists, and
        /// the inner test stops two threads that both saw null from each building one.
        /// </summary>
        public static VariableTagManagerV2 Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new VariableTagManagerV2();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to get a manager. The three per-device
        /// dictionaries start empty and are filled by Initial, by Import and by the *Init methods.
        /// </summary>
        private VariableTagManagerV2()
        {
            cacheVariableTagDic = new Dictionary<Guid, Dictionary<Guid, List<VariableTagListItemV2>>>();
            cacheVariableTagComments = new Dictionary<Guid, Dictionary<string, string>>();
            tempVariableTagDic = new Dictionary<Guid, List<VariableTagNode>>();
        }

        /// <summary>
        /// Resolves the device to its PLC driver id first. A device that can't be resolved gives 0;
        /// for 0 the OPC UA client check is skipped, so the answer rests on the id sets alone.
        /// </summary>
        public bool IsNewVariableTagDriver(Guid deviceId)
        {
            int driverId = GetDriverIdByDeviceId(deviceId);
            return IsNewVariableTagDriver(driverId);
        }

        public bool IsNewVariableTagDriver(int driverId)
        {
            // The drivers whose tags use the new JSON tree storage: those that the tag library's
            // new-format import branches handle (the OPC UA client is an Ethernet driver marked so).
            return VariableTagUtil.CodeSysDriverIds.Contains(driverId)
                || VariableTagUtil.PrivalixVariableTagDriverIds.Contains(driverId)
                || VariableTagUtil.ABCompactVariableTagDriverIds.Contains(driverId)
                || VariableTagUtil.SuperConVariableTagDriverIds.Contains(driverId)
                || VariableTagUtil.OmronVariableTagDriverIds.Contains(driverId)
                || VariableTagUtil.KEYENCEKV8000DriverIds.Contains(driverId)
                || VariableTagUtil.KEYENCEKVX520DriverIds.Contains(driverId)
                || VariableTagUtil.IconCipDriverIds.Contains(driverId)
                || VariableTagUtil.INVTDriverIds.Contains(driverId)
                || driverId != 0 && OPCUATagManager.Instance.IsOpcUaClientDevice(Guid.Empty, driverId);
        }

        /// <summary>
        /// ProjectService创建完毕时Initial存储结构体变量状态
        /// </summary>
        public void Initial()
        {
            ResetManager();
            // One-time migration from the old row-per-node tag tables to the JSON store. The
            // MigradeVariableTagV2 setting is written after the device loop whether or not any
            // device had old data, so the migration runs at most once per database. Devices with
            // no old mapping or no rows are left as they are.
            if (!SystemSettingDAL.IsSystemSettingExists("MigradeVariableTagV2")
                && currentProject.Services.DeviceService.VariableTagDevices.Count > 0)
            {
                foreach (var device in currentProject.Services.DeviceService.VariableTagDevices)
                {
                    if (this.IsNewVariableTagDriver(device.Id))
                    {
                        // Only devices that still have an old-format mapping are migrated. The
                        // mapping id is also what the old nodes are deleted by afterwards.
                        var mapping = VariableTagDAL.GetTagMappingByDeviceId(device.Id.ToString());
                        if (mapping != null)
                        {
                            // Drops the device from the tag cache of the
                            // VariableTagManager.Instance object before its old rows are read.
                            VariableTagManager.Instance.RemoveVariableTagCache(device.Id);
                            var models = VariableTagDAL.GetVariableTagNodeInfoListByDeviceId(device.Id.ToString(), RootNodeId);
                            if (models != null && models.Count > 0)
                            {
                                // Builds a parent id → children map from the flat rows. Each row
                                // also gets an entry under its own id, empty if it has no
                                // children, so GenerateChildTree can look up any node. Example:
                                // row R with ParentId RootNodeId and row C with ParentId R give
                                // RootNodeId→[R], R→[C], C→[]. The order inside each list follows
                                // the order the query returned the rows in.
                                var nodeChildrenDic = new Dictionary<string, List<VariableTagNodeInfo>>();
                                foreach (var variableTag in models)
                                {
                                    if (!string.IsNullOrEmpty(variableTag.ParentId))
                                    {
                                        if (nodeChildrenDic.ContainsKey(variableTag.ParentId))
                                        {
                                            nodeChildrenDic[variableTag.ParentId].Add(variableTag);
                                        }
                                        else
                                        {
                                            nodeChildrenDic.Add(variableTag.ParentId, new List<VariableTagNodeInfo>() { variableTag });
                                        }
                                    }
                                    if (!nodeChildrenDic.ContainsKey(variableTag.Id))
                                    {
                                        nodeChildrenDic.Add(variableTag.Id, new List<VariableTagNodeInfo>());
                                    }
                                }
                                // Converts the old tree into the nested node form, starting at the
                                // old root id. False means the top level is not treated as the
                                // inside of an array.
                                List<VariableTagNode> structVariableTags = GenerateChildTree(nodeChildrenDic, RootNodeId, false);
                                // The whole device tree becomes one JSON string. The stored row is
                                // deleted before the insert so the device keeps a single tree.
                                string variableTagJson = JsonConvert.SerializeObject(structVariableTags);
                                VariableTagV2DAL.DeleteVariableTagByDeviceId(device.Id.ToString());
                                VariableTagV2DAL.InsertVariableTag(device.Id.ToString(), variableTagJson);
                                // Fills the cache straight from the in-memory tree, so the JSON
                                // just written is not read back.
                                GenerateStructTagVariableCache(device.Id, structVariableTags);

                                //删除旧变量表数据库中特定数据
                                VariableTagDAL.DeleteTagNodesByMapId(mapping.Id);
                                VariableTagDAL.DeleteTagMappingById(mapping.Id);

                                // Runs once for each migrated device, right after that device's
                                // old nodes and mapping are deleted.
                                DALInit.VacuumDB();
                            }
                        }
                    }
                }
                SystemSettingDAL.InsertSystemSetting("MigradeVariableTagV2", "true");
            }

            // Loads every device id that the V2 store reports as active into the cache, skipping
            // ids already cached, for example by the migration above. Guid.Parse throws
            // FormatException on a malformed id, and nothing here catches it.
            var deviceIds = VariableTagV2DAL.GetActiveDeviceId();
            if (deviceIds != null && deviceIds.Count > 0)
            {
                foreach (var deviceId in deviceIds)
                {
                    var tempDeviceId = Guid.Parse(deviceId);
                    // The check and the load share one lock, so a concurrent GetCachedTags(…,
                    // true) cannot build the same device at the same time. Because the lock is
                    // reentrant, Initial can take it again.
                    lock (addCacheObj)
                    {
                        if (!cacheVariableTagDic.ContainsKey(tempDeviceId))
                        {
                            Initial(tempDeviceId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 导入变量表数据
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <param name="driverId">驱动程序ID</param>
        /// <param name="tagTreeNode">变量表Rootnode</param>
        /// <returns>导入是否成功</returns>
        public bool Import(Guid deviceId, int driverId, VariableTagTreeNode tagTreeNode)
        {
            // No filter is set, so the user can pick any file. The parser chosen by driver id
            // decides whether the file can be read.
            var openFileDialog = new OpenFileDialog
            {
                AddExtension = true,
                CheckPathExists = true,
            };
            var result = openFileDialog.ShowDialog();			
            // Cancel (ShowDialog returning false or null), an empty name or a file that no longer
            // exists ends the import with false and no message.
            if (!(result == true) ||
                string.IsNullOrEmpty(openFileDialog.FileName) ||
                !File.Exists(openFileDialog.FileName))
            {
                return false;
            }

			PerfLog.AddPerfLog("Import VariableTag V2:" + deviceId.ToString(), LogType.PerfLog);
			
			var bResult = false;
            try
            {
                // Callers may pass 0 to have the driver looked up from the device's PLC
                // configuration. A device without one still gives 0.
                if (driverId == 0)
                {
                    driverId = GetDriverIdByDeviceId(deviceId);
                }
                // VariableTagHelper picks the file parser for the driver id. A null tree from it
                // means the file could not be read; that is reported with a resource message and
                // the method returns false.
                VariableTagHelper tagHelper = new VariableTagHelper(driverId);
                var structVariableTags = tagHelper.StructVariableTagParser.GetStructVariableTagsFromFile(openFileDialog.FileName);
                if (structVariableTags == null)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.FileError}"), null);
                    return false;
                }

                // With a tree node the import takes effect at once: the JSON row is replaced, the
                // name caches are cleared, a fresh root is added under tagTreeNode and the cache
                // is rebuilt on a background thread. Without a tree node the tree is only staged,
                // and it takes effect at SaveVariableChanges.
                if (tagTreeNode != null)
                {
                    //直接保存数据库
                    var variableTagJson = JsonConvert.SerializeObject(structVariableTags);
                    VariableTagV2DAL.DeleteVariableTagByDeviceId(deviceId.ToString());
                    VariableTagV2DAL.InsertVariableTag(deviceId.ToString(), variableTagJson);
                    ResetCacheVariableTagNameDicClearByDeviceId(deviceId);
                    VariableTagListItemV2Dic.Clear();
                    LoadVariableTagRootTreeNode(deviceId, tagTreeNode);
                    // The thread removes the device's cache entry and adds the new one only if no
                    // entry exists by then. A build made in the meantime by GetCachedTags(…, true)
                    // from the stored JSON can therefore be the one kept; both builds describe the
                    // tree just stored.
                    System.Threading.Thread thread = new System.Threading.Thread(() =>
                    {
                        GenerateStructTagVariableCache(deviceId, structVariableTags);
                    });
                    thread.Start();
                }
                else
                {
                    //保存变量表时更新
                    if (tempVariableTagDic.ContainsKey(deviceId))
                    {
                        tempVariableTagDic.Remove(deviceId);
                    }
                    // Re-importing before a save replaces the tree staged earlier for the device,
                    // and so do the *Init methods, which share this dictionary.
                    tempVariableTagDic.Add(deviceId, structVariableTags);
                }
                // Any exception from parsing or storing is logged and shown, and the method
                // returns false.
                bResult = true;
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Import Variable Tag: " + ex);
                FenviDor.Services.Fs.MessageService.ShowMessage(ex.Message, null);
            }
            return bResult;
        }

        #region 变量表数据查询-字段列多选

        /// <summary>
        /// 根据设备ID生成变量树根节点
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <returns>变量树根节点</returns>
        public VariableTagTreeNode LoadVariableTagTreeNodes(Guid deviceId, AddressType? addressType, bool clearNodeSelectedStatus, bool IsFilterReadOnly = false)
        {
            // The returned node is only a holder. When the device has top-level rows, the device
            // root (empty tag id, named RootNodeName) is added under it and one level of children
            // is filled below that root. With an empty device id, no cache or no rows, the holder
            // comes back empty. On an exception it is returned as far as it was filled.
            VariableTagTreeNode rootNode = new VariableTagTreeNode();     
            try
            {
                // initial: true loads the device from the JSON store on a cache miss before the
                // lookup.
                var structVariableTagDic = GetCachedTags(deviceId, true);
                if (deviceId != Guid.Empty && structVariableTagDic != null)
                {
                    using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Fs.ShowDialog.LoadDataMessage}"), false, false))
                    {
                        monitor.Progress = double.NaN;
                        // Guid.Empty is the parent key of top-level rows, so its presence means
                        // the device has at least one.
                        if (structVariableTagDic.ContainsKey(Guid.Empty))
                        {
                            VariableTagTreeNode rootNo = new VariableTagTreeNode(Guid.Empty.ToString(), RootNodeName, 0, deviceId, addressType);
                            rootNode.AddChild(rootNo);
                            this.FillSubVariableNodeList(rootNo, addressType, structVariableTagDic, deviceId, IsFilterReadOnly);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Load Variable Tag Tree: " + ex);
                MessageService.ShowError(ex.Message);
            }
            return rootNode;
        }

        /// <summary>
        /// Fills one level below parentNode, using the node's own device id and address type.
        /// Unlike the root loader it always passes the default IsFilterReadOnly of false, so
        /// read-only rows are never filtered here.
        /// </summary>
        public void FillSubVariableNodeList(VariableTagTreeNode parentNode)
        {
            var deviceId = parentNode.DeviceId;
            try
            {
                var structVariableTagDic = GetCachedTags(deviceId, true);
                if (structVariableTagDic != null)
                {
                    FillSubVariableNodeList(parentNode, parentNode.AddressType, structVariableTagDic, deviceId);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Get Variable Tag List By ParentId: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 根据树节点获取变量列表
        /// </summary>
        /// <returns>变量列表</returns>
        public List<VariableTagListItem> GetVariableTagListByParentId(VariableTagTreeNode selectedNode)
        {
            // Returns the rows shown for a selected tree node. Errors are logged and shown, and
            // the rows gathered up to that point are returned.
            var listItems = new List<VariableTagListItem>();
            try
            {
                var deviceId = selectedNode.DeviceId;
                // No initial flag here: a device that isn't cached gives no rows rather than a
                // load.
                var structTagDic = GetCachedTags(deviceId);
                var commentsDic = GetCachedComments(deviceId);
                if (structTagDic != null)
                {
                    var addressTypeList = GetAddressTypeList(selectedNode.AddressType);

                    // string and wstring, in any case, count as strings. A string array that has
                    // tree children is listed from its cached element rows in the else branch. A
                    // string array without children, and any other typed array, gets its element
                    // rows generated from ArrStart to ArrEnd.
                    bool isStringType = false;
                    if (!string.IsNullOrEmpty(selectedNode.DataType))
                    {
                        isStringType = selectedNode.DataType.Equals("string", StringComparison.OrdinalIgnoreCase) ||
                                       selectedNode.DataType.Equals("wstring", StringComparison.OrdinalIgnoreCase);
                    }

                    // Example: a typed array node with ArrStart 1 and ArrEnd 3 yields rows "[1]",
                    // "[2]" and "[3]" with Index 1 to 3. Each row carries the array's full name
                    // and a new random id, so these ids match nothing in the cache.
                    if (!string.IsNullOrEmpty(selectedNode.DataType) && selectedNode.IsArray && (!isStringType || selectedNode.ChildCount == 0))
                    {
                        VariableTagListItemV2 structVariableTagItem = null;
                        // The full name comes from the cached row whose id equals the node's TagId
                        // in its parent's child list. If the parent isn't a tag node or no such
                        // row exists, TagName is used instead.
                        if (selectedNode.Parent is VariableTagTreeNode parentVariableTagTreeNode)
                        {
                            if (parentVariableTagTreeNode != null)
                            {
                                Guid parentId = new Guid(parentVariableTagTreeNode.TagId);
                                if (structTagDic.ContainsKey(parentId))
                                {
                                    structVariableTagItem = structTagDic[parentId].FirstOrDefault(item => item.Id == selectedNode.TagId);
                                }
                            }
                        }
                        for (int i = selectedNode.ArrStart; i <= selectedNode.ArrEnd; i++)
                        {
                            var tagListItem = new VariableTagListItem();
                            var id = Guid.NewGuid();
                            tagListItem.Id = id.ToString();
                            tagListItem.Name = string.Format("[{0}]", i);
                            tagListItem.FullName = structVariableTagItem == null ? selectedNode.TagName : structVariableTagItem.FullName;
                            tagListItem.DataType = selectedNode.DataType;
                            tagListItem.IsArray = selectedNode.IsArray;
                            tagListItem.Start = selectedNode.ArrStart;
                            tagListItem.End = selectedNode.ArrEnd;
                            tagListItem.Index = i;
                            tagListItem.IsLeafNode = true;
                            tagListItem.Comments = selectedNode.Comments;
                            // An overlay comment for the array's full name replaces the node's
                            // comment on every element row.
                            if (commentsDic != null && commentsDic.ContainsKey(tagListItem.FullName))
                            {
                                tagListItem.Comments = commentsDic[tagListItem.FullName];
                            }
                            listItems.Add(tagListItem);
                        }
                    }
                    else
                    {
                        // new Guid throws FormatException for a TagId that isn't a Guid, and the
                        // outer catch then reports it.
                        Guid tagId = new Guid(selectedNode.TagId);
                        if (structTagDic.ContainsKey(tagId))
                        {
                            foreach (var item in structTagDic[tagId])
                            {
                                if (addressTypeList.Contains(item.AddressType))
                                {
                                    // Rows whose address type isn't in the list for the node's
                                    // AddressType are hidden, which is the same filter the tree
                                    // uses. A row is a leaf only when it has a data type and isn't
                                    // an array; structs and arrays open further levels.
                                    var tagListItem = new VariableTagListItem
                                    {
                                        Id = item.Id.ToString(),
                                        Name = item.Name,
                                        FullName = item.FullName,
                                        DataType = item.DataType,
                                        IsArray = item.IsArray,
                                        Start = item.Start,
                                        End = item.End,
                                        IsLeafNode = string.IsNullOrEmpty(item.DataType) || item.IsArray ? false : true,
                                        Comments = item.Comments,
                                        CfgUUID = item.CfgUUID,
                                        IPAddrA = item.IPAddrA,
                                        IPAaddrB = item.IPAaddrB,
                                        ReduFlag = item.ReduFlag,
                                        Index_Z = item.Index_Z,
                                        BitOffset = item.BitOffset,
                                        Offset = item.Offset,
                                        IsSafety = item.IsSafety,
                                        AccessRight = item.AccessRight
                                    };
                                    if (commentsDic != null && commentsDic.ContainsKey(tagListItem.FullName))
                                    {
                                        tagListItem.Comments = commentsDic[tagListItem.FullName];
                                    }
                                    listItems.Add(tagListItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Get Variable Tag List By ParentId: " + ex);
                MessageService.ShowError(ex.Message);
            }
            return listItems;
        }

        /// <summary>
        /// Looks a full name up in three steps: the base class's per-device name cache, then the
        /// static per-name row cache, then a scan of each child list. The first typed row found is
        /// converted, added to the name cache and returned. Rows without a data type, such as
        /// structs, are passed over. Returns null when nothing matches, when the device isn't
        /// cached, or on any exception.
        /// </summary>
        public VariableTagItemData GetVariableTagDataByTagName(Guid deviceId, string tagName)
        {
            try
            {

                VariableTagItemData tagItemData = null;
                // There is no initial flag, so an uncached device can still be answered from the
                // name cache, but the scan is skipped.
                var structTagDic = GetCachedTags(deviceId);
                if (cacheVariableTagNameDic.ContainsKey(deviceId) && cacheVariableTagNameDic[deviceId].ContainsKey(tagName))
                {
                    tagItemData = cacheVariableTagNameDic[deviceId][tagName];
                }
                else if (structTagDic != null)
                {
                    foreach (var tagAryAry in structTagDic.Values)
                    {
                        VariableTagListItemV2 tagItem = null;
                        // The key is the device id text followed directly by the full name, with
                        // no separator.
                        string key = deviceId.ToString() + tagName;
                        if (VariableTagListItemV2Dic.ContainsKey(key))
                        {
                            tagItem = VariableTagListItemV2Dic[key];
                        }
                        else
                        {
                            // Linear search of one parent's children. The first row whose full
                            // name is equal, case included, wins.
                            tagItem = tagAryAry.FirstOrDefault(item => item.FullName == tagName);
                            if (tagItem != null)
                            {
                                VariableTagListItemV2Dic.Add(key, tagItem);
                            }
                        }
                        if (tagItem != null && tagItem.DataType != null)
                        {
                            tagItemData = new VariableTagItemData
                            {
                                Name = tagItem.FullName,
                                DataType = tagItem.DataType,
                                IsArray = tagItem.IsArray,
                                Start = tagItem.Start,
                                End = tagItem.End,
                                OPCUAId = tagItem.OPCUAId,
                                CfgUUID = tagItem.CfgUUID,
                                IPAddrA = tagItem.IPAddrA,
                                IPAaddrB = tagItem.IPAaddrB,
                                ReduFlag = tagItem.ReduFlag,
                                Index_Z = tagItem.Index_Z,
                                BitOffset = tagItem.BitOffset,
                                Offset = tagItem.Offset,
                                IsSafety = tagItem.IsSafety,
                                AccessRight = tagItem.AccessRight
                            };

                            // tagNameDicLockObj, from the base class, guards the name cache. If
                            // another thread added the same name between the check above and this
                            // lock, that thread's entry is kept and no second add happens.
                            lock (tagNameDicLockObj)
                            {
                                if (cacheVariableTagNameDic.ContainsKey(deviceId) && !cacheVariableTagNameDic[deviceId].ContainsKey(tagName))
                                {
                                    cacheVariableTagNameDic[deviceId].Add(tagName, tagItemData);
                                }
                                else if (!cacheVariableTagNameDic.ContainsKey(deviceId))
                                {
                                    cacheVariableTagNameDic.Add(deviceId, new Dictionary<string, VariableTagItemData> { [tagName] = tagItemData });
                                }
                            }
                            break;
                        }
                    }
                }
                return tagItemData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 根据变量名称获取变量列表
        /// </summary>
        public List<VariableTagListItem> GetVariableTagListByTagName(string tagName, Guid? deviceId, AddressType? addressType)
        {
            // The first search takes every cached row whose full name contains tagName, ignoring
            // case, and whose address type passes the filter. Only when that finds nothing and the
            // text ends in an index, such as "Motor[2]", is the name split into a base name and an
            // index to look up one element.
            var listItems = new List<VariableTagListItem>();
            var structTagDic = deviceId != null ? GetCachedTags(deviceId.Value) : null;
            if (structTagDic != null)
            {
                var addressTypeList = GetAddressTypeList(addressType);
                foreach (var item in structTagDic.Values)
                {
                    foreach (var child in item)
                    {
                        if (addressTypeList.Contains(child.AddressType) && child.FullName.ToLower().Contains(tagName.ToLower()))
                        {
                            // The cached row itself is added, not a copy, so changes made to
                            // returned rows also change the cache.
                            listItems.Add(child);
                        }
                    }
                }
            }
            // The fallback search over the cache runs only when a device id is given.
            if (listItems.Count == 0)
            {
                var forbiddenListItems = new List<VariableTagListItem>();
                int arrayIndex = 0;
                string keyword = tagName;
                // Example: "Motor[12]" splits on '[' into "Motor" and "12]". The last part without
                // its final character gives "12", and keyword drops that text plus the two
                // brackets, leaving "Motor". For "A[1][2]" only the last index, "2", is used, and
                // keyword is "A[1]".
                if (tagName.Contains("[") && tagName.Contains("]") && tagName.EndsWith("]"))
                {
                    string[] strAry = tagName.Split('[');
                    string indexStr = strAry[strAry.Length - 1].Substring(0, strAry[strAry.Length - 1].Length - 1);
                    try
                    {
                        // A non-numeric index, as in "Motor[x]", is logged and an empty list is
                        // returned.
                        arrayIndex = Convert.ToInt32(indexStr);
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error("Search Tag Failed To Convert Index With ArrayIndex: " + ex);
                        return listItems;
                    }
                    keyword = tagName.Substring(0, tagName.Length - indexStr.Length - 2);

                    var addressTypeList = GetAddressTypeList(addressType);
                    if (structTagDic != null)
                    {
                        foreach (var item in structTagDic.Values)
                        {
                            foreach (var child in item)
                            {
                                // Unlike the first search, this match is case-sensitive. It also
                                // accepts longer names that contain the keyword.
                                if (addressTypeList.Contains(child.AddressType) && child.FullName.Contains(keyword))
                                {
                                    forbiddenListItems.Add(child);
                                }
                            }
                        }
                        if (forbiddenListItems.Count > 0)
                        {
                            // Every matching row is expanded into element rows and the results are
                            // joined in one list. Only the first row's Start and End pick the
                            // element, so the element chosen comes from the first match. With
                            // Start 0, index 2 takes the third row; with Start 1, index 2 takes
                            // the second. Any other Start adds nothing.
                            forbiddenListItems = this.GetSearchArrayListByTagList(forbiddenListItems, deviceId, addressType);
                            if (forbiddenListItems.Count > 0 && arrayIndex >= forbiddenListItems[0].Start && arrayIndex <= forbiddenListItems[0].End)
                            {
                                if (forbiddenListItems[0].Start == 0)
                                {
                                    listItems.Add(forbiddenListItems[arrayIndex]);
                                }
                                else if (forbiddenListItems[0].Start == 1)
                                {
                                    listItems.Add(forbiddenListItems[arrayIndex - 1]);
                                }
                            }
                        }
                    }
                }
            }
            return listItems;
        }

        /// <summary>
        /// Expands each row into one element row per index from its Start to its End, named "[i]",
        /// with a new id and the row's full name, type and comment (the overlay comment first). A
        /// row whose End is below its Start adds nothing. The cache is read again for each row; an
        /// uncached device adds nothing, and an exception for one row is logged and shown before
        /// the next row is tried.
        /// </summary>
        public List<VariableTagListItem> GetSearchArrayListByTagList(List<VariableTagListItem> listItems, Guid? deviceId, AddressType? addressType)
        {
            var itemList = new List<VariableTagListItem>();
            foreach (var item in listItems)
            {
                try
                {
                    var structTagDic = GetCachedTags(deviceId.Value);
                    var commentsDic = GetCachedComments(deviceId.Value);
                    if (structTagDic != null)
                    {
                        var addressTypeList = GetAddressTypeList(addressType);

                        for (int i = item.Start; i <= item.End; i++)
                        {
                            var tagListItem = new VariableTagListItem();
                            tagListItem.Id = Guid.NewGuid().ToString();
                            tagListItem.Name = string.Format("[{0}]", i);
                            tagListItem.FullName = item.FullName;
                            tagListItem.DataType = item.DataType;
                            tagListItem.IsArray = item.IsArray;
                            tagListItem.Start = item.Start;
                            tagListItem.End = item.End;
                            tagListItem.Index = i;
                            tagListItem.IsLeafNode = true;
                            tagListItem.Comments = item.Comments;
                            if (commentsDic != null && commentsDic.ContainsKey(tagListItem.FullName))
                            {
                                tagListItem.Comments = commentsDic[tagListItem.FullName];
                            }
                            itemList.Add(tagListItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error("Failed To Get Array Variable Tag List By TagList: " + ex);
                    MessageService.ShowError(ex.Message);
                }
            }
            return itemList;
        }

        /// <summary>
        /// Returns null when the device isn't cached (nothing is loaded here). Otherwise it returns
        /// a list, possibly empty, of every row in every child list whose full name matches the
        /// regular expression, with NodeId set to the row id. Rows without a data type are included
        /// too. An invalid pattern makes Regex throw ArgumentException, which is not caught.
        /// Example: "^A\[\d+\].C$" matches "A[0].C" and "A[7].C".
        /// </summary>
        public List<VariableTagItemData> GetVariableTagDataByTagPattern(Guid deviceId, string tagPattern)
        {
            List<VariableTagItemData> tagItemDatas = null;
            var structTagDic = GetCachedTags(deviceId);
            if (structTagDic != null)
            {
                tagItemDatas = new List<VariableTagItemData>();
                foreach (var tagAryAry in structTagDic.Values)
                {
                    foreach (var tagItem in tagAryAry)
                    {
                        if (Regex.IsMatch(tagItem.FullName, tagPattern))
                        {
                            tagItemDatas.Add(new VariableTagItemData { Name = tagItem.FullName, DataType = tagItem.DataType, IsArray = tagItem.IsArray, Start = tagItem.Start, End = tagItem.End, NodeId = tagItem.Id });
                        }
                    }
                }
            }
            return tagItemDatas;
        }

        /// <summary>
        /// Turns a tag name into a regular expression in which one array index is replaced by \d+,
        /// and passes the replaced index text to patternValueCallback. indexPosition counts
        /// bracketed indexes from the end of the name, across dots. When the tag itself is an
        /// array, position 0 means the whole tag and returns tagName unchanged, and counting starts
        /// at 1. Returns null when GetVariableTagDataByTagName doesn't find the name or no index
        /// sits at that position.
        /// </summary>
        public string GetTagPattern(Guid deviceId, string tagName, int indexPosition, Action<string> patternValueCallback = null)
        {
            string arrayIndex = null;
            string pattern = null;
            var varTagData = this.GetVariableTagDataByTagName(deviceId, tagName);
            if (varTagData != null)
            {
                if (varTagData.IsArray && indexPosition == 0)
                {
                    pattern = tagName;
                }
                else
                {
                    // Example: "A[2].C" with indexPosition 0, where C isn't an array. Segment "C"
                    // has no index, so segment "A[2]" is tried and its "[2]" is position 0. The
                    // callback gets "2", the segment becomes "A[\d+]", and the pattern is
                    // "^A\[\d+\].C$" once both brackets are escaped.
                    string[] strAry = tagName.Split('.');
                    int nodeIndex = varTagData.IsArray ? 1 : 0;
                    for (int i = strAry.Length - 1; i >= 0; i--)
                    {
                        // Matches one bracket holding one or more colon-separated numbers, such as
                        // "[3]" or "[1:2:3]".
                        Regex regex = new Regex(@"\[(\d+:)*\d+\]");
                        var matches = regex.Matches(strAry[i]);
                        if (matches.Count > 0)
                        {
                            int strLength = strAry[i].Length;
                            int matchLength = 0;
                            bool isFit = false;
                            for (int j = matches.Count - 1; j >= 0; j--)
                            {
                                var match = matches[j];
                                // A bracket is used only if it ends the segment or directly
                                // precedes another bracket that was used. In "A[1]B[2]" the "[2]"
                                // counts, but "[1]" does not, because "B" follows it.
                                if (strLength - matchLength == (match.Index + match.Length))
                                {
                                    matchLength += match.Length;
                                    string[] tagNameAry = tagName.Split('.');
                                    // Multi-index brackets are counted right to left. In "A[1:2]",
                                    // position 0 is "2" and gives "A[1:\d+]", while position 1 is
                                    // "1" and gives "A[\d+:2]". Here nameSuff holds the text
                                    // before the bracket.
                                    if (match.Value.Contains(":"))
                                    {
                                        string nameSuff = strAry[i].Remove(match.Index);

                                        var tmpArray = match.Value.Substring(1, match.Length - 2).Split(new char[] { ':' });
                                        for (int k = tmpArray.Length - 1; k >= 0; k--)
                                        {
                                            if (nodeIndex++ == indexPosition)
                                            {
                                                isFit = true;
                                                arrayIndex = tmpArray[k];
                                                tmpArray[k] = @"\d+";
                                                tagNameAry[i] = string.Format("{0}[{1}]", nameSuff, string.Join(":", tmpArray));
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (nodeIndex++ == indexPosition)
                                        {
                                            isFit = true;
                                            arrayIndex = match.Value.Substring(1, match.Value.Length - 2);
                                            string namePre = strAry[i].Remove(match.Index);
                                            string nameSuff = strAry[i].Substring(match.Index + match.Length);
                                            tagNameAry[i] = string.Format(@"{0}[\d+]{1}", namePre, nameSuff);
                                        }
                                    }
                                    if (isFit)
                                    {
                                        // Literal brackets are escaped so that each index group
                                        // reads as \[\d+\] or \[1:\d+\]. Dots are left as they
                                        // are.
                                        pattern = "^" + string.Join(".", tagNameAry).Replace("[", @"\[").Replace("]", @"\]") + "$";
                                        if (patternValueCallback != null)
                                        {
                                            patternValueCallback(arrayIndex);
                                        }
                                        break;
                                    }
                                }
                            }
                            // Stops at the first segment, counting from the right, that produced a
                            // pattern.
                            if (!string.IsNullOrEmpty(pattern))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return pattern;
        }

        /// <summary>
        /// Runs the same steps as GetTagPattern and returns the same value: a regular expression
        /// with the chosen index replaced by \d+, or tagName itself for position 0 of an array tag.
        /// The replaced index is passed to patternValueCallback.
        /// </summary>
        public string GetarrayTagName(Guid deviceId, string tagName, int indexPosition, Action<string> patternValueCallback = null)
        {
            string arrayIndex = null;
            string pattern = null;
            var varTagData = this.GetVariableTagDataByTagName(deviceId, tagName);
            if (varTagData != null)
            {
                if (varTagData.IsArray && indexPosition == 0)
                {
                    pattern = tagName;
                }
                else
                {
                    string[] strAry = tagName.Split('.');
                    // nodeIndex starts at 1 for an array tag, because position 0 was taken by the
                    // whole-tag case above.
                    int nodeIndex = varTagData.IsArray ? 1 : 0;
                    for (int i = strAry.Length - 1; i >= 0; i--)
                    {
                        Regex regex = new Regex(@"\[(\d+:)*\d+\]");
                        var matches = regex.Matches(strAry[i]);
                        if (matches.Count > 0)
                        {
                            int strLength = strAry[i].Length;
                            int matchLength = 0;
                            bool isFit = false;
                            for (int j = matches.Count - 1; j >= 0; j--)
                            {
                                var match = matches[j];
                                if (strLength - matchLength == (match.Index + match.Length))
                                {
                                    matchLength += match.Length;
                                    string[] tagNameAry = tagName.Split('.');
                                    if (match.Value.Contains(":"))
                                    {
                                        string nameSuff = strAry[i].Remove(match.Index);

                                        var tmpArray = match.Value.Substring(1, match.Length - 2).Split(new char[] { ':' });
                                        for (int k = tmpArray.Length - 1; k >= 0; k--)
                                        {
                                            if (nodeIndex++ == indexPosition)
                                            {
                                                isFit = true;
                                                arrayIndex = tmpArray[k];
                                                tmpArray[k] = @"\d+";
                                                tagNameAry[i] = string.Format("{0}[{1}]", nameSuff, string.Join(":", tmpArray));
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (nodeIndex++ == indexPosition)
                                        {
                                            isFit = true;
                                            arrayIndex = match.Value.Substring(1, match.Value.Length - 2);
                                            string namePre = strAry[i].Remove(match.Index);
                                            string nameSuff = strAry[i].Substring(match.Index + match.Length);
                                            tagNameAry[i] = string.Format(@"{0}[\d+]{1}", namePre, nameSuff);
                                        }
                                    }
                                    if (isFit)
                                    {
                                        pattern = "^" + string.Join(".", tagNameAry).Replace("[", @"\[").Replace("]", @"\]") + "$";
                                        if (patternValueCallback != null)
                                        {
                                            patternValueCallback(arrayIndex);
                                        }
                                        break;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(pattern))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return pattern;
        }
		#endregion

		/// <summary>
		/// Commits the staged trees. For each staged device the name cache is cleared, a build item
		/// is queued, the stored JSON is replaced and the cache is rebuilt on its own background
		/// thread; then the staging and the per-name row cache are emptied. The method returns
		/// before those threads finish, so a reader without the initial flag may find the device
		/// uncached for a moment.
		/// </summary>
		public void SaveVariableChanges()
        {
            using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
            {
                monitor.Progress = Double.NaN;
                // Runs on every save, before and apart from the staged trees, even when nothing is
                // staged.
                VariableTagV2DAL.DeleteVariableTag();
                if (tempVariableTagDic?.Count > 0)
                {
                    foreach (var deviceId in tempVariableTagDic.Keys)
                    {
                        //更新缓存
                        Instance.ResetCacheVariableTagNameDicClearByDeviceId(deviceId);
                        try
                        {
                            // A failure to queue the build item is ignored, so the tree is still
                            // written.
                            BuildQueueService.AddBuildItem(BuildItemType.AddVariableTagName);
                        }
                        catch (Exception)
                        {
                        }
                        var structVariableTags = tempVariableTagDic[deviceId];
                        var variableTagJson = JsonConvert.SerializeObject(structVariableTags);
                        VariableTagV2DAL.DeleteVariableTagByDeviceId(deviceId.ToString());
                        VariableTagV2DAL.InsertVariableTag(deviceId.ToString(), variableTagJson);
                        // The lambda captures this iteration's deviceId and structVariableTags,
                        // because foreach variables are per iteration. Each thread therefore
                        // builds its own device even after tempVariableTagDic is cleared below,
                        // and the thread keeps the list object alive.
                        System.Threading.Thread thread = new System.Threading.Thread(() =>
                        {
                            GenerateStructTagVariableCache(deviceId, structVariableTags);
                        });
                        thread.Start();
                    }
                    tempVariableTagDic.Clear();
                    VariableTagListItemV2Dic.Clear();
                }
            }
        }

        /// <summary>
        /// Records edited comments in the device's comment overlay and writes them in two batches,
        /// new and updated. It then updates the matching tree nodes by item id. An id appearing
        /// twice in changedList makes Add throw, and the error is shown.
        /// </summary>
        public void SaveVariableTagComments(Guid deviceId, List<VariableTagListItem> changedList, VariableTagTreeNode treeNode)
        {
            try
            {
                if (changedList?.Count > 0)
                {
                    // commentsDic is the cached overlay itself. A device without one gets a new,
                    // empty overlay registered under the lock, so later reads see these comments
                    // at once.
                    Dictionary<string, string> commentsDic;
                    lock (addCacheObj)
                    {
                        if (cacheVariableTagComments.ContainsKey(deviceId))
                        {
                            commentsDic = cacheVariableTagComments[deviceId];
                        }
                        else
                        {
                            commentsDic = new Dictionary<string, string>();
                            cacheVariableTagComments.Add(deviceId, commentsDic);
                        }
                    }
                    var createdComments = new Dictionary<string, string>();
                    var commentsToUpdate = new Dictionary<string, string>();
                    var nodeComments = new Dictionary<string, string>();
                    foreach (var item in changedList)
                    {
                        // A name already in the overlay counts as an update and anything else as
                        // new. The overlay is changed as each item is read, before either batch
                        // reaches the database.
                        if (commentsDic != null && commentsDic.ContainsKey(item.FullName))
                        {
                            commentsToUpdate[item.FullName] = item.Comments;
                            commentsDic[item.FullName] = item.Comments;
                        }
                        else
                        {
                            createdComments.Add(item.FullName, item.Comments);
                            commentsDic.Add(item.FullName, item.Comments);
                        }
                        nodeComments.Add(item.Id, item.Comments);
                    }
                    //批量插入新注释
                    if (createdComments.Count > 0)
                    {
                        VariableTagV2DAL.BulkInsertComments(deviceId.ToString(), createdComments);
                    }
                    //批量更新注释
                    if (commentsToUpdate.Count > 0)
                    {
                        VariableTagV2DAL.BulkUpdateComments(deviceId.ToString(), commentsToUpdate);
                    }

                    if (nodeComments.Count > 0)
                    {
                        this.UpdateTreeNodeComments(nodeComments, treeNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Save Variable Tag Comments List: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Guid.Empty is ignored. A permanent delete removes the stored tree and comments, the
        /// device's entries in this cache and in the base manager's cache, and the whole per-name
        /// row cache; the comment overlay stays in memory. A non-permanent delete only marks the
        /// stored tree as deleted, which RevertVariableChanges undoes, and leaves every cache as it
        /// is.
        /// </summary>
        public void DeleteVariableTagDevice(Guid deviceId, bool isPermanent)
        {
            if (deviceId != Guid.Empty)
            {
                if (isPermanent)
                {
                    VariableTagV2DAL.DeleteVariableTagByDeviceId(deviceId.ToString());
                    VariableTagV2DAL.DeleteCommentsByDeviceId(deviceId.ToString());
                    this.RemoveVariableTagCache(deviceId);
                    VariableTagListItemV2Dic.Clear();
                }
                else
                {
                    VariableTagV2DAL.SetVariableTagToDeletedById(deviceId.ToString());
                }
            }
        }

        //放弃后调用移除保存时点击变量表向导生成地新数据
        public void RevertVariableChanges()
        {
            // Clears the deleted mark on every stored tree, not just one device's, and discards
            // every staged tree, so all imports and *Init calls since the last save are lost. The
            // caches are not touched. An Import made with a tree node was already written and is
            // not reverted.
            try
            {
                VariableTagV2DAL.SetAllVariableTagToNotDeleted();
                if (tempVariableTagDic?.Count > 0)
                {
                    this.tempVariableTagDic.Clear();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Revert Variable Changes: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }
        
        /// <summary>
        /// A null id clears every device, and a given id removes only that device. The comment
        /// overlay stays in both cases. The base class's RemoveVariableTagCache then runs with the
        /// same argument, outside this lock.
        /// </summary>
        public void RemoveVariableTagCache(Guid? deviceId = null)
        {
            lock (addCacheObj)
            {
                if (deviceId != null)
                {
                    if (cacheVariableTagDic.ContainsKey(deviceId.Value))
                    {
                        cacheVariableTagDic.Remove(deviceId.Value);
                    }
                }
                else
                {
                    cacheVariableTagDic.Clear();
                }
            }
            base.RemoveVariableTagCache(deviceId);
        }

		/// <summary>
		/// Rebuilds the nested node form from the parent → children map of old rows, and returns
		/// null rather than an empty list when parentId has no children. Outside an array, each
		/// child becomes a node: leaves keep name, type and comment, and other nodes also get their
		/// dimensions and subtree. Inside an array (isArray true) no element nodes are made. The
		/// children of the first non-leaf element are returned instead, so the array's member
		/// layout comes from that one element.
		/// </summary>
		private List<VariableTagNode> GenerateChildTree(Dictionary<string, List<VariableTagNodeInfo>> nodeChildrenDic,string parentId, bool isArray)
        {
            List<VariableTagNode> structVariableTags = null;
            if (nodeChildrenDic.ContainsKey(parentId))
            {
                var variableTags = nodeChildrenDic[parentId];
                if (variableTags.Count > 0)
                {
                    foreach (var variableTag in variableTags)
                    {
                        if (isArray)
                        {
                            if (variableTag.IsArray && variableTag.IsLeafNode)
                            {
                                continue;
                            }
                            else if (!variableTag.IsArray && !variableTag.IsLeafNode)
                            {
                                // Example: array "Arr" has struct elements "[0]" and "[1]". The
                                // loop reaches "[0]", recurses into it with isArray false and
                                // returns its members; "[1]" is never read.
                                structVariableTags = GenerateChildTree(nodeChildrenDic, variableTag.Id, variableTag.IsArray);
                                break;
                            }
                            else if (variableTag.IsArray && !variableTag.IsLeafNode)
                            {
                                structVariableTags = GenerateChildTree(nodeChildrenDic, variableTag.Id, variableTag.IsArray);
                                break;
                            }
                        }
                        else
                        {
                            var structVariableTag = new VariableTagNode
                            {
                                Name = variableTag.Name,
                                DataType = string.IsNullOrEmpty(variableTag.DataType) ? null : variableTag.DataType,
                                Comment = variableTag.Comments
                            };

                            if (variableTag.IsLeafNode)
                            {
                                if (structVariableTags == null)
                                {
                                    structVariableTags = new List<VariableTagNode>();
                                }
                                structVariableTags.Add(structVariableTag);
                            }
                            else
                            {
                                if (variableTag.IsArray)
                                {
                                    // A typed array whose ArrEnd is above 0 is one-dimensional and
                                    // takes its range from the row. Any other array, including one
                                    // whose stored ArrEnd is 0, gets its dimensions and element
                                    // type from the element names below it.
                                    if (variableTag.ArrEnd > 0 && !string.IsNullOrEmpty(variableTag.DataType))
                                    {
                                        structVariableTag.ArrayDims = new List<ArrayDimInfo>
                                        {
                                            new ArrayDimInfo { ArrStart = variableTag.ArrStart, ArrEnd = variableTag.ArrEnd }
                                        };
                                    }
                                    else
                                    {
                                        structVariableTag.ArrayDims = GetMultiArrayDims(nodeChildrenDic, variableTag.Id, out string dataType);
                                        if (!string.IsNullOrEmpty(dataType))
                                        {
                                            structVariableTag.DataType = dataType;
                                        }
                                    }
                                }
                                structVariableTag.SubVariableTags = GenerateChildTree(nodeChildrenDic, variableTag.Id, variableTag.IsArray);
                                if (structVariableTags == null)
                                {
                                    structVariableTags = new List<VariableTagNode>();
                                }
                                structVariableTags.Add(structVariableTag);
                            }
                        }
                    }
                }
            }
            return structVariableTags;
        }

        /// <summary>
        /// Reads dimensions back from element names of the form "[i:j:…]". The first child adds one
        /// dimension per index, with start equal to end; if that child is itself an array it adds
        /// one more from the child's own range, and it supplies dataType. Each later child widens
        /// the start or end of each index position. Example: "[0:1]", "[0:2]", "[1:0]" give
        /// dimensions 0..1 and 0..2.
        /// </summary>
        private List<ArrayDimInfo> GetMultiArrayDims(Dictionary<string, List<VariableTagNodeInfo>> nodeChildrenDic, string parentId, out string dataType)
        {
            dataType = null;
            List<ArrayDimInfo> arrayDims = null;
            if (nodeChildrenDic.ContainsKey(parentId))
            {
                var variableTags = nodeChildrenDic[parentId];
                if (variableTags.Count > 0)
                {
                    arrayDims = new List<ArrayDimInfo>();
                    for (int i = 0; i < variableTags.Count; i++)
                    {
                        var variableTag = variableTags[i];
                        if (variableTag.Name.StartsWith("[") && variableTag.Name.EndsWith("]"))
                        {
                            // int.Parse throws FormatException for a non-numeric part, and nothing
                            // here catches it.
                            string[] indexAry = variableTag.Name.Substring(1, variableTag.Name.Length - 2).Split(':');

                            if (i == 0)
                            {
                                foreach (string index in indexAry)
                                {
                                    arrayDims.Add(new ArrayDimInfo { ArrStart = int.Parse(index), ArrEnd = int.Parse(index) });
                                }
                                if (variableTag.IsArray)
                                {
                                    arrayDims.Add(new ArrayDimInfo { ArrStart = variableTag.ArrStart, ArrEnd = variableTag.ArrEnd });
                                }
                                dataType = variableTag.DataType;
                            }
                            else
                            {
                                for (int j = 0; j < indexAry.Length; j++)
                                {
                                    int index = int.Parse(indexAry[j]);
                                    if (index < arrayDims[j].ArrStart)
                                    {
                                        arrayDims[j].ArrStart = index;
                                    }
                                    else if (index > arrayDims[j].ArrEnd)
                                    {
                                        arrayDims[j].ArrEnd = index;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any child without a bracketed name means the node isn't read as a
                            // multi-dimensional array, and null is returned at once.
                            return null;
                        }
                    }
                }
            }
            return arrayDims;
        }

        /// <summary>
        /// Loads one device's stored JSON and builds its cache. An empty or missing row leaves the
        /// device uncached. Invalid JSON makes JsonConvert throw, and the exception reaches the
        /// caller.
        /// </summary>
        private void Initial(Guid deviceId)
        {
            var variableTagJson = VariableTagV2DAL.GetVariableTagByDeviceId(deviceId.ToString());
            if (!string.IsNullOrEmpty(variableTagJson))
            {
                var structVariableTags = JsonConvert.DeserializeObject<List<VariableTagNode>>(variableTagJson);
                GenerateStructTagVariableCache(deviceId, structVariableTags);
            }
        }

        /// <summary>
        /// Returns the ID of the device's PLCConfig. It returns 0 when there is no current project,
        /// no such device, or a configuration of another type.
        /// </summary>
        private int GetDriverIdByDeviceId(Guid deviceId)
        {
            int driverId = 0;
            var device = this.currentProject?.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var configuration = device.GetConfiguration();
                if (configuration != null && configuration is PLCConfig)
                {
                    driverId = (configuration as PLCConfig).ID;
                }
            }
            return driverId;
        }

        /// <summary>
        /// Adds a root node under treeNode (empty tag id, RootNodeName, no address type) and under
        /// it one child with the empty tag id and an empty name. What treeNode already holds is
        /// kept. No rows are read here; Import calls this before it starts the background rebuild.
        /// </summary>
        private void LoadVariableTagRootTreeNode(Guid deviceId, VariableTagTreeNode treeNode)
        {
            try
            {
                if (deviceId != Guid.Empty)
                {
                    Guid tagId;
                    VariableTagTreeNode rootNode = new VariableTagTreeNode(Guid.Empty.ToString(), RootNodeName, 0, deviceId,null);
                    treeNode.AddChild(rootNode);
                    tagId = Guid.Empty;
                    VariableTagTreeNode childNode = new VariableTagTreeNode(tagId.ToString(), string.Empty, 0, deviceId, null);
                    rootNode.AddChild(childNode);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("Failed To Load Variable Tag Tree: " + ex);
                MessageService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Adds a tree node for each struct or array row under parentNode's tag id that passes the
        /// address type filter; typed scalar rows are left to the list view. A node gets one
        /// placeholder child (empty tag id, empty name) only when its own children include a struct
        /// or array that passes the same filter. Node comments prefer the overlay.
        /// </summary>
        private void FillSubVariableNodeList(VariableTagTreeNode parentNode, AddressType? addressType, Dictionary<Guid, List<VariableTagListItemV2>> structVariableTagDic, Guid deviceId, bool IsFilterReadOnly = false)
        {
            //插件类型与变量类型匹配时才显示
            var guid = new Guid(parentNode.TagId);
            if (structVariableTagDic.ContainsKey(guid))
            {
                var commentsDic = GetCachedComments(deviceId);
                var addressTypeList = GetAddressTypeList(addressType);
                foreach (var item in structVariableTagDic[guid])
                {
                    try
                    {
                        if (string.IsNullOrEmpty(item.DataType) || item.IsArray)
                        {
                            if (addressTypeList.Contains(item.AddressType))
                            {
                                var comment = commentsDic != null && commentsDic.ContainsKey(item.FullName) ? commentsDic[item.FullName] : item.Comments;
                                var childNode = new VariableTagTreeNode(item.Id, item.Name, item.DataType, deviceId, item.IsArray, item.Start, item.End, comment, 1, addressType, item.CfgUUID, item.IPAddrA, item.IPAaddrB, item.ReduFlag, item.Index_Z, item.BitOffset, item.Offset, item.IsSafety, item.AccessRight);
                                // Read-only filtering applies only when the base manager's
                                // IsSuperConVariableTag is true for the device. With
                                // IsFilterReadOnly set, rows whose AccessRight is 1 are dropped
                                // together with their subtree.
                                if (VariableTagManager.Instance.IsSuperConVariableTag(deviceId))
                                {
                                    if (IsFilterReadOnly && childNode.AccessRight == 1)
                                    {
                                        continue;
                                    }
                                }
                                parentNode.AddChild(childNode);

                                var id = new Guid(item.Id);
                                if (structVariableTagDic.ContainsKey(id))
                                {
                                    if (structVariableTagDic[id].Exists(x => (string.IsNullOrEmpty(x.DataType) || x.IsArray) && addressTypeList.Contains(x.AddressType)))
                                    {
                                        var subNode = new VariableTagTreeNode(Guid.Empty.ToString(), string.Empty, 0, deviceId, addressType);
                                        subNode.IsSafety = item.IsSafety;
                                        childNode.AddChild(subNode);
                                    }
                                }
                            }
                        }
                    }
                    catch (NotSupportedException ex)
                    {
                        // Only NotSupportedException is caught for each row, and that row is
                        // skipped. Other exceptions, such as FormatException from new Guid, end
                        // the loop and reach the public caller's handler.
                        FenviDor.Services.Fs.LoggingService.Error(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// The device's cached tags, or null, read under the cache lock; with initial, a missing
        /// entry is rebuilt from storage first.
        /// </summary>
        private Dictionary<Guid, List<VariableTagListItemV2>> GetCachedTags(Guid deviceId, bool initial = false)
        {
            lock (addCacheObj)
            {
                // Initial runs inside the lock, so one thread loads the device while others wait,
                // and they then read the finished entry.
                if (initial && !cacheVariableTagDic.ContainsKey(deviceId))
                {
                    this.Initial(deviceId);
                }
                Dictionary<Guid, List<VariableTagListItemV2>> structTagDic;
                cacheVariableTagDic.TryGetValue(deviceId, out structTagDic);
                return structTagDic;
            }
        }

        /// <summary>
        /// The device's cached comments, or null, read under the cache lock.
        /// </summary>
        private Dictionary<string, string> GetCachedComments(Guid deviceId)
        {
            lock (addCacheObj)
            {
                Dictionary<string, string> commentsDic;
                // The returned dictionary is the cached overlay itself, not a copy, so
                // SaveVariableTagComments writes through it.
                cacheVariableTagComments.TryGetValue(deviceId, out commentsDic);
                return commentsDic;
            }
        }

        /// <summary>
        /// Drops only the in-memory overlay. The stored comments remain, and the next cache build
        /// for the device reloads them.
        /// </summary>
        public void DeleteVariableTagComments(Guid deviceId)
        {
            lock (addCacheObj)
            {
                if (cacheVariableTagComments.ContainsKey(deviceId))
                {
                    cacheVariableTagComments.Remove(deviceId);
                }
            }
        }

        /// <summary>
        /// Rebuilds one device's cache from a node tree. The old tag and comment entries are
        /// removed first, so until the adds below, readers get null for the device, and
        /// GetCachedTags(…, true) builds it itself. The new entries are added only if still absent,
        /// so a build that finished in between is kept. When the base class's type-name map is null
        /// or empty, nothing is cached and comments aren't loaded.
        /// </summary>
        private void GenerateStructTagVariableCache(Guid deviceId, List<VariableTagNode> structVariableTagNodes)
        {
            lock (addCacheObj)
            {
                if (cacheVariableTagDic.ContainsKey(deviceId))
                {
                    cacheVariableTagDic.Remove(deviceId);
                }
                if (cacheVariableTagComments.ContainsKey(deviceId))
                {
                    cacheVariableTagComments.Remove(deviceId);
                }
            }
            var variableTagDic = new Dictionary<Guid, List<VariableTagListItemV2>>();
            
            // Maps data type name → address type. Leaf types missing from the map get address type
            // 3.
            var typeNameDic = GetAddressTypeNameDictionary(deviceId);
            if (typeNameDic?.Count > 0)
            {
                foreach (var structVariableTag in structVariableTagNodes)
                {
                    // Each top-level node starts with parent Guid.Empty and an empty parent name,
                    // so its full name is its own name. The address type OR it returns is not used
                    // here.
                    GenerateStructTagVariableList(structVariableTag, Guid.Empty, string.Empty, typeNameDic, variableTagDic, out int parentAddressType);
                }
                lock (addCacheObj)
                {
                    if (!cacheVariableTagDic.ContainsKey(deviceId))
                    {
                        cacheVariableTagDic.Add(deviceId, variableTagDic);
                    }
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                // Comments are read after the tags are published, so for a short time the device
                // has tags but no overlay. Readers then fall back to each row's own comment.
                var comments = VariableTagV2DAL.GetCommentsByDeviceId(deviceId.ToString());
                lock (addCacheObj)
                {
                    if (!cacheVariableTagComments.ContainsKey(deviceId))
                    {
                        cacheVariableTagComments.Add(deviceId, comments);
                    }
                }
            }
        }

        /// <summary>
        /// Flattens one node and its subtree into the parent id → rows map, giving every row a new
        /// id. The out value is the OR of the address types of all leaves below the node, or of the
        /// node itself when it is a leaf. A struct with an empty DataType takes that OR as its
        /// AddressType; members mapped to 1 and 2 give the struct 3. An exception is caught here:
        /// rows already added stay, the rest of this node is skipped, and siblings are still built.
        /// </summary>
        private void GenerateStructTagVariableList(VariableTagNode structTagNode, Guid parentId, string parentFullName, Dictionary<string, int> typeNameDic, Dictionary<Guid, List<VariableTagListItemV2>> structVariableTagDic, out int parentAddressType)
        {
            parentAddressType = 0;
            try
            {
                var variableId = Guid.NewGuid();
                // Example: node "Speed" under parent full name "Motor" becomes "Motor.Speed". At
                // the top level it stays "Speed".
                var fullName = parentId == Guid.Empty ? structTagNode.Name : parentFullName + "." + structTagNode.Name;

                // Creates the parent's list before anything can fail, so every parent that was
                // visited has an entry.
                if (!structVariableTagDic.ContainsKey(parentId))
                {
                    structVariableTagDic.Add(parentId, new List<VariableTagListItemV2>());
                }
                // string and wstring, in any case, are handled as strings. Their length, not an
                // element count, goes into the row's range.
                bool isStringType = false;
                if (!string.IsNullOrEmpty(structTagNode.DataType))
                {
                    isStringType = structTagNode.DataType.Equals("string", StringComparison.OrdinalIgnoreCase) ||
                                      structTagNode.DataType.Equals("wstring", StringComparison.OrdinalIgnoreCase);
                }

                if (structTagNode.SubVariableTags?.Count > 0)
                {
                    var structVariableTagItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, structTagNode.Comment);
                    structVariableTagItem.OPCUAId = structTagNode.OPCUAId;
                    structVariableTagItem.CfgUUID = structTagNode.CfgUUID;
                    structVariableTagItem.IPAddrA = structTagNode.IPAddrA;
                    structVariableTagItem.IPAaddrB = structTagNode.IPAaddrB;
                    structVariableTagItem.ReduFlag = structTagNode.ReduFlag;
                    structVariableTagItem.BitOffset = structTagNode.BitOffset;
                    structVariableTagItem.Offset = structTagNode.Offset;
                    structVariableTagItem.Index_Z = structTagNode.Index;
                    structVariableTagItem.IsSafety = structTagNode.IsSafety;
                    structVariableTagItem.AccessRight = structTagNode.AccessRight;

                    structVariableTagDic[parentId].Add(structVariableTagItem);

                    // Array of structs: the row becomes an array whose End is the element count
                    // minus 1 (0 for one element). Each element gets its own row and a full copy
                    // of the member rows under it. Example: 3 element names and 4 members give 3
                    // element rows and 12 member rows.
                    if (structTagNode.ArrayDims?.Count > 0)
                    {
                        structVariableTagDic.Add(variableId, new List<VariableTagListItemV2>());
                        var arrEleNameList = StructVariableTagUtility.GetMultiDimensionArrayElementNames(structTagNode.ArrayDims);
                        structVariableTagItem.IsArray = true;
                        structVariableTagItem.End = arrEleNameList.Count > 1 ? arrEleNameList.Count - 1 : 0;

                        foreach (var eleName in arrEleNameList)
                        {
                            var childVariableId = Guid.NewGuid();
                            // Element names are appended without a dot. If the helper yields "[1]"
                            // for an element of "Motors", that element is "Motors[1]".
                            var childVariableFullName = fullName + eleName;
                            var arrEleItem = new VariableTagListItemV2(childVariableId.ToString(), variableId.ToString(), eleName, childVariableFullName, structTagNode.Comment);
                            arrEleItem.OPCUAId = structTagNode.OPCUAId;
                            arrEleItem.CfgUUID = structTagNode.CfgUUID;
                            arrEleItem.IPAddrA = structTagNode.IPAddrA;
                            arrEleItem.IPAaddrB = structTagNode.IPAaddrB;
                            arrEleItem.ReduFlag = structTagNode.ReduFlag;
                            arrEleItem.BitOffset = structTagNode.BitOffset;
                            arrEleItem.Offset = structTagNode.Offset;
                            arrEleItem.Index_Z = structTagNode.Index;
                            arrEleItem.IsSafety = structTagNode.IsSafety;
                            arrEleItem.AccessRight = structTagNode.AccessRight;

                            structVariableTagDic[variableId].Add(arrEleItem);

                            foreach (var subNode in structTagNode.SubVariableTags)
                            {
                                GenerateStructTagVariableList(subNode, childVariableId, childVariableFullName, typeNameDic, structVariableTagDic, out int childParentAddressType);
                                parentAddressType = parentAddressType | childParentAddressType;
                            }
                        }

                    }
                    else
                    {
                        foreach (var subNode in structTagNode.SubVariableTags)
                        {
                            GenerateStructTagVariableList(subNode, variableId, fullName, typeNameDic, structVariableTagDic, out int childParentAddressType);
                            parentAddressType = parentAddressType | childParentAddressType;
                        }
                    }
                    if (string.IsNullOrEmpty(structVariableTagItem.DataType) && structVariableTagItem.AddressType != parentAddressType)
                    {
                        structVariableTagItem.AddressType = parentAddressType;
                    }
                }
                else
                {
                    // Leaf: its address type comes from its data type, or is 3 when the type is
                    // missing or not in the map, and it is ORed into the out value.
                    int childAddressType = !string.IsNullOrEmpty(structTagNode.DataType) && typeNameDic.ContainsKey(structTagNode.DataType) ? typeNameDic[structTagNode.DataType] : 3;
                    parentAddressType = parentAddressType | childAddressType;
                    var arrayDims = structTagNode.ArrayDims;
                    if (arrayDims?.Count > 0)
                    {
                        // Multi-dimensional leaf arrays: the last dimension is the innermost one,
                        // and its range is kept as arrStart..arrEnd.
                        if (arrayDims?.Count > 1)
                        {
                            int dimIndex = arrayDims.Count;
                            int arrStart = arrayDims[dimIndex - 1].ArrStart;
                            int arrEnd = arrayDims[dimIndex - 1].ArrEnd;
                            VariableTagListItemV2 tagItem;
                            // String array: the row spans 0 to (element name count + arrEnd −
                            // arrStart). One string row for each element name built from all
                            // dimensions is stored under it. Example: 6 names and a last dimension
                            // of 0..2 give End 8.
                            if (isStringType)
                            {
                                var varitem = StructVariableTagUtility.GetMultiDimensionArrayElementNames(arrayDims);
                                tagItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, true, 0, varitem.Count + arrEnd - arrStart, structTagNode.Comment, structTagNode.DataType, childAddressType);
                                tagItem.OPCUAId = structTagNode.OPCUAId;
                                tagItem.CfgUUID = structTagNode.CfgUUID;
                                tagItem.IPAddrA = structTagNode.IPAddrA;
                                tagItem.IPAaddrB = structTagNode.IPAaddrB;
                                tagItem.ReduFlag = structTagNode.ReduFlag;
                                tagItem.BitOffset = structTagNode.BitOffset;
                                tagItem.Offset = structTagNode.Offset;
                                tagItem.Index_Z = structTagNode.Index;
                                tagItem.IsSafety = structTagNode.IsSafety;
                                tagItem.AccessRight = structTagNode.AccessRight;

                                structVariableTagDic[parentId].Add(tagItem);
                                // The string length is StringLength + 1, or 81 when none is given;
                                // for example, StringLength 20 gives 21.
                                var childItemList = GenerateStringArrayStructTagVariableList(tagItem, arrStart, arrEnd, structTagNode.StringLength.HasValue ? structTagNode.StringLength.Value + 1 : 81, varitem, childAddressType);
                                structVariableTagDic.Add(variableId, childItemList);
                            }
                            else
                            {
                                // Other types: the list is copied before RemoveAt, so the node's
                                // own ArrayDims keeps every dimension. The row gets one child for
                                // each combination of the remaining dimensions, with End equal to
                                // that count minus 1. Each child is itself an array over
                                // arrStart..arrEnd of the element type. For dims 0..1 and 0..9,
                                // two names from the helper give End 1 and two children, each
                                // spanning 0..9.
                                var arrayDimList = new List<ArrayDimInfo>(arrayDims);
                                arrayDimList.RemoveAt(dimIndex - 1);
                                var arrEleNameList = StructVariableTagUtility.GetMultiDimensionArrayElementNames(arrayDimList);
                                tagItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, true, 0, arrEleNameList.Count > 1 ? arrEleNameList.Count - 1 : 0, structTagNode.Comment);
                                tagItem.OPCUAId = structTagNode.OPCUAId;
                                tagItem.CfgUUID = structTagNode.CfgUUID;
                                tagItem.IPAddrA = structTagNode.IPAddrA;
                                tagItem.IPAaddrB = structTagNode.IPAaddrB;
                                tagItem.ReduFlag = structTagNode.ReduFlag;
                                tagItem.BitOffset = structTagNode.BitOffset;
                                tagItem.Offset = structTagNode.Offset;
                                tagItem.Index_Z = structTagNode.Index;
                                tagItem.IsSafety = structTagNode.IsSafety;
                                tagItem.AccessRight = structTagNode.AccessRight;

                                structVariableTagDic[parentId].Add(tagItem);
                                structVariableTagDic.Add(variableId, new List<VariableTagListItemV2>());
                                foreach (var eleName in arrEleNameList)
                                {
                                    var childVariableId = Guid.NewGuid();
                                    var childVariableFullName = fullName + eleName;
                                    var arrEleItem = new VariableTagListItemV2(childVariableId.ToString(), parentId.ToString(), eleName, childVariableFullName, true, arrStart, arrEnd, structTagNode.Comment, structTagNode.DataType, childAddressType);
                                    arrEleItem.OPCUAId = structTagNode.OPCUAId;
                                    arrEleItem.CfgUUID = structTagNode.CfgUUID;
                                    arrEleItem.IPAddrA = structTagNode.IPAddrA;
                                    arrEleItem.IPAaddrB = structTagNode.IPAaddrB;
                                    arrEleItem.ReduFlag = structTagNode.ReduFlag;
                                    arrEleItem.BitOffset = structTagNode.BitOffset;
                                    arrEleItem.Offset = structTagNode.Offset;
                                    arrEleItem.Index_Z = structTagNode.Index;
                                    arrEleItem.IsSafety = structTagNode.IsSafety;
                                    arrEleItem.AccessRight = structTagNode.AccessRight;

                                    structVariableTagDic[variableId].Add(arrEleItem);
                                }
                            }
                        }
                        else
                        {
                            // One dimension: a string array also gets one string row per index
                            // "[i]" under it. Any other type gets a single array row with no
                            // children; GetVariableTagListByParentId and
                            // GetSearchArrayListByTagList generate its elements when they are
                            // asked for.
                            int arrStart = arrayDims[0].ArrStart;
                            int arrEnd = arrayDims[0].ArrEnd;
                            VariableTagListItemV2 tagListItem;
                            if (isStringType)
                            {
                                tagListItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, true, arrStart, arrEnd, structTagNode.Comment, structTagNode.DataType, childAddressType);
                                tagListItem.OPCUAId = structTagNode.OPCUAId;
                                tagListItem.CfgUUID = structTagNode.CfgUUID;
                                tagListItem.IPAddrA = structTagNode.IPAddrA;
                                tagListItem.IPAaddrB = structTagNode.IPAaddrB;
                                tagListItem.ReduFlag = structTagNode.ReduFlag;
                                tagListItem.BitOffset = structTagNode.BitOffset;
                                tagListItem.Offset = structTagNode.Offset;
                                tagListItem.Index_Z = structTagNode.Index;
                                tagListItem.IsSafety = structTagNode.IsSafety;
                                tagListItem.AccessRight = structTagNode.AccessRight;

                                structVariableTagDic[parentId].Add(tagListItem);
                                var childItemList = GenerateStringArrayStructTagVariableList(tagListItem, arrStart, arrEnd, structTagNode.StringLength.HasValue ? structTagNode.StringLength.Value + 1 : 81, null, childAddressType);
                                structVariableTagDic.Add(variableId, childItemList);
                            }
                            else
                            {
                                tagListItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, true, arrStart, arrEnd, structTagNode.Comment, structTagNode.DataType, childAddressType);
                                tagListItem.OPCUAId = structTagNode.OPCUAId;
                                tagListItem.CfgUUID = structTagNode.CfgUUID;
                                tagListItem.IPAddrA = structTagNode.IPAddrA;
                                tagListItem.IPAaddrB = structTagNode.IPAaddrB;
                                tagListItem.ReduFlag = structTagNode.ReduFlag;
                                tagListItem.BitOffset = structTagNode.BitOffset;
                                tagListItem.Offset = structTagNode.Offset;
                                tagListItem.Index_Z = structTagNode.Index;
                                tagListItem.IsSafety = structTagNode.IsSafety;
                                tagListItem.AccessRight = structTagNode.AccessRight;

                                structVariableTagDic[parentId].Add(tagListItem);
                            }
                        }
                    }
                    else
                    {
                        VariableTagListItemV2 tagItem;
                        // Scalar string: stored with IsArray true over 0 to the string length, and
                        // with no child rows.
                        if (isStringType)
                        {
                            tagItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, true, 0, structTagNode.StringLength.HasValue ? structTagNode.StringLength.Value + 1 : 81, structTagNode.Comment, structTagNode.DataType, childAddressType);
                            tagItem.OPCUAId = structTagNode.OPCUAId;
                            tagItem.CfgUUID = structTagNode.CfgUUID;
                            tagItem.IPAddrA = structTagNode.IPAddrA;
                            tagItem.IPAaddrB = structTagNode.IPAaddrB;
                            tagItem.ReduFlag = structTagNode.ReduFlag;
                            tagItem.BitOffset = structTagNode.BitOffset;
                            tagItem.Offset = structTagNode.Offset;
                            tagItem.Index_Z = structTagNode.Index;
                            tagItem.IsSafety = structTagNode.IsSafety;
                            tagItem.AccessRight = structTagNode.AccessRight;
                        }
                        else
                        {
                            tagItem = new VariableTagListItemV2(variableId.ToString(), parentId.ToString(), structTagNode.Name, fullName, structTagNode.Comment, structTagNode.DataType, childAddressType);
                            tagItem.OPCUAId = structTagNode.OPCUAId;
                            tagItem.CfgUUID = structTagNode.CfgUUID;
                            tagItem.IPAddrA = structTagNode.IPAddrA;
                            tagItem.IPAaddrB = structTagNode.IPAaddrB;
                            tagItem.ReduFlag = structTagNode.ReduFlag;
                            tagItem.BitOffset = structTagNode.BitOffset;
                            tagItem.Offset = structTagNode.Offset;
                            tagItem.Index_Z = structTagNode.Index;
                            tagItem.IsSafety = structTagNode.IsSafety;
                            tagItem.AccessRight = structTagNode.AccessRight;
                            // This branch is the only one that sets IsLeafNode explicitly.
                            tagItem.IsLeafNode = true;
                        }
                        structVariableTagDic[parentId].Add(tagItem);
                    }
                }
            }
            catch (Exception ex)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Gives each row in the list a new id and sets its ParentId and FullName from the given
        /// parent. Children filed under the row's old id, in structVariableTagDic or else in
        /// additionalStorageModifiedTags, are deep-copied, renamed recursively under the new id and
        /// stored in additionalStorageModifiedTags under that id. The child lists in the
        /// dictionaries are copied, not changed. Example: row "x" under "S" becomes "S.x", and its
        /// child "y" becomes "S.x.y".
        /// </summary>
        private void UpdateStructTagIdPartId(Guid parentId, string parentFullName, ref List<VariableTagListItemV2> tagListItemV2s, Dictionary<Guid, List<VariableTagListItemV2>> structVariableTagDic, Dictionary<Guid, List<VariableTagListItemV2>> additionalStorageModifiedTags)
        {
            foreach (var item in tagListItemV2s)
            {
                var itemFullName = parentId == Guid.Empty ? item.Name : parentFullName + "." + item.Name;
                var itemId = Guid.Parse(item.Id);
                item.Id = Guid.NewGuid().ToString();
                var structVariable2s = new List<VariableTagListItemV2>();
                if (structVariableTagDic.ContainsKey(itemId))
                {
                    foreach (var child in structVariableTagDic[itemId])
                    {
                        VariableTagListItemV2 copyItem = child.DeepCopy();
                        structVariable2s.Add(copyItem);
                    }
                    this.UpdateStructTagIdPartId(Guid.Parse(item.Id), itemFullName, ref structVariable2s, structVariableTagDic, additionalStorageModifiedTags);
                    additionalStorageModifiedTags.Add(Guid.Parse(item.Id), new List<VariableTagListItemV2>(structVariable2s));
                }
                else if (additionalStorageModifiedTags.ContainsKey(itemId))
                {
                    foreach (var child in additionalStorageModifiedTags[itemId])
                    {
                        VariableTagListItemV2 copyItem = child.DeepCopy();
                        structVariable2s.Add(copyItem);
                    }
                    this.UpdateStructTagIdPartId(Guid.Parse(item.Id), itemFullName, ref structVariable2s, structVariableTagDic, additionalStorageModifiedTags);
                    additionalStorageModifiedTags.Add(Guid.Parse(item.Id), new List<VariableTagListItemV2>(structVariable2s));
                }
                item.ParentId = parentId.ToString();
                item.FullName = itemFullName;
            }
        }

        /// <summary>
        /// Builds one string row per element of a string array, parented to the array row. Names
        /// run "[arrStart]".."[arrEnd]" when arrEleNameList is null, and are the given names
        /// otherwise. Each row is an array over 0..stringLength and takes the array row's full name
        /// plus its own name, along with the comment, type, address type and IsSafety. Example:
        /// "Msg" over 1..2 with length 21 gives "Msg[1]" and "Msg[2]", each 0..21.
        /// </summary>
        private List<VariableTagListItemV2> GenerateStringArrayStructTagVariableList(VariableTagListItemV2 structVariableTag, int arrStart, int arrEnd, int stringLength, List<string> arrEleNameList, int currentAddressType)
        {
            List<VariableTagListItemV2> variableTags = new List<VariableTagListItemV2>();
            if (arrEleNameList == null)
            {
                for (int i = arrStart; i <= arrEnd; i++)
                {
                    string arrEleName = string.Format("[{0}]", i);
                    var arrEleItem = new VariableTagListItemV2(Guid.NewGuid().ToString(), structVariableTag.Id, arrEleName, structVariableTag.FullName + arrEleName, true, 0, stringLength, structVariableTag.Comments, structVariableTag.DataType, currentAddressType);
                    arrEleItem.IsSafety = structVariableTag.IsSafety;
                    variableTags.Add(arrEleItem);
                }
            }
            else
            {
                foreach (string eleName in arrEleNameList)
                {
                    var arrEleItem = new VariableTagListItemV2(Guid.NewGuid().ToString(), structVariableTag.Id, eleName, structVariableTag.FullName + eleName, true, 0, stringLength, structVariableTag.Comments, structVariableTag.DataType, currentAddressType);
                    arrEleItem.IsSafety = structVariableTag.IsSafety;
                    variableTags.Add(arrEleItem);
                }
            }
            return variableTags;
        }


		#region 插件添加变量表标签表

		/// <summary>
		/// BackOff插件添加的变量添加插件主机和结构体变量名称
		/// </summary>
		public void PrivalixVariableTagInit(Guid deviceId, int? pLCID, List<DataVariableHeaderTypeInfo> dataVariableHeaderTypes, List<CustomTypeDTO> customTypes)
        {
            // Joins the converted variables of every header, in order, and stages them for the
            // device, replacing anything staged before. Nothing is written until
            // SaveVariableChanges.
            var structVariableTags = new List<VariableTagNode>();
            foreach (var dataVariableHeaderType in dataVariableHeaderTypes)
            {
                var arrayDims = GetBackOffSubVariableTags(dataVariableHeaderType.DataVariables, customTypes);
                structVariableTags.AddRange(arrayDims);
            }
            if (tempVariableTagDic.ContainsKey(deviceId))
            {
                tempVariableTagDic.Remove(deviceId);
            }
            tempVariableTagDic.Add(deviceId, structVariableTags);
        }

        public void OpcUaTagInit(Guid deviceId, List<VariableTagNode> variableTags)
        {
            if (tempVariableTagDic.ContainsKey(deviceId))
            {
                tempVariableTagDic.Remove(deviceId);
            }
            tempVariableTagDic.Add(deviceId, variableTags);
        }

        /// <summary>
        /// Converts Privalix variables into tag nodes. A display name "A.B" puts B under a
        /// top-level A, creating A if needed. Names starting with "." and names without "." go to
        /// the top level as they are. Only the first two name parts are used.
        /// </summary>
        public List<VariableTagNode> GetBackOffSubVariableTags(List<DataVariableDTO> dataVariables, List<CustomTypeDTO> customTypes)
        {
            var variableTags = new List<VariableTagNode>();
            foreach (var item in dataVariables)
            {
                VariableTagNode variableTag = new VariableTagNode();
                int index = -1;//没有“.”默认放第一层
                if (item.DisplayName.Contains("."))
                {
                    if (item.DisplayName.StartsWith("."))
                    {
                        variableTag.Name = item.DisplayName;
                    }
                    else
                    {
                        var displayNameAry = item.DisplayName.Split(new char[] { '.' });
                        string tagName = displayNameAry[0];
                        // The parent is found by exact name among the nodes produced so far,
                        // including plain top-level ones. A plain variable "A" listed before "A.B"
                        // therefore receives B as a member, while one listed after it becomes a
                        // separate top-level node.
                        index = variableTags.FindIndex(x => x.Name == tagName);

                        if (index == -1)//有“.”然子变量没有在第一层的数组
                        {
                            //生成父变量
                            variableTag.Name = tagName;
                            // The new parent takes the first such variable's type, description and
                            // string length. The member is named by the second part of the display
                            // name.
                            variableTag.DataType = item.DataType.ToString();
                            variableTag.Comment = item.Description;
                            variableTag.StringLength = item.StringLength;
                            variableTag.SubVariableTags = new List<VariableTagNode>();
                            variableTags.Add(variableTag);

                            //生成孙变量
                            var sonTag = new VariableTagNode();
                            sonTag.Name = displayNameAry[1];
                            sonTag.DataType = item.DataType.ToString();
                            sonTag.Comment = item.Description;
                            sonTag.StringLength = item.StringLength;
                            sonTag.SubVariableTags = new List<VariableTagNode>();
                            if (item.ArrayLength != null)
                            {
                                // With an array length, the member's StringLength becomes
                                // ArrayLength − 1, and a result of 0 becomes −1; ArrayLength 11
                                // gives 10 and ArrayLength 1 gives −1. Dimensions come from
                                // ArrayInfo. Without it, ArrayDims stays an empty list, which
                                // GenerateStructTagVariableList treats as no array.
                                sonTag.StringLength = item.ArrayLength != null ? item.ArrayLength - 1 : null;
                                if (sonTag.StringLength == 0)
                                {
                                    sonTag.StringLength = sonTag.StringLength - 1;//把字符串等于-1的情况
                                }
                                if (sonTag.ArrayDims == null)
                                {
                                    sonTag.ArrayDims = new List<ArrayDimInfo>();
                                }
                                if (item.ArrayInfo != null)
                                {
                                    for (int i = 0; i < item.ArrayInfo.Count; i++)
                                    {
                                        ArrayDimInfo array = new ArrayDimInfo();
                                        array.ArrStart = item.ArrayInfo[i].ArrStart;
                                        array.ArrEnd = item.ArrayInfo[i].ArrEnd;
                                        sonTag.ArrayDims.Add(array);
                                    }
                                }
                            }
                            variableTag.SubVariableTags.Add(sonTag);
                            // The custom type's members are attached to the member node, not to
                            // the new parent. If the custom type isn't found, the member is kept
                            // without them.
                            var customType = customTypes.FirstOrDefault(x => x.Name == item.CustomTypeName);
                            if (customType == null)
                            {
                                continue;
                            }
                            this.GenerateVariableTagNode(customType.CustomTypeItems, sonTag, customTypes);
                            continue;
                        }

                        //父变量已在第一层，作为其子变量添加
                        variableTag.Name = item.Name;
                        // When the parent already exists, the member is named by item.Name rather
                        // than by the second part of the display name.
                        variableTag.DataType = item.DataType.ToString();
                        variableTag.Comment = item.Description;
                        variableTag.StringLength = item.StringLength;
                        if (item.ArrayLength != null)
                        {
                            variableTag.StringLength = item.ArrayLength - 1;
                            if (variableTag.StringLength == 0)
                            {
                                variableTag.StringLength = variableTag.StringLength - 1;
                            }
                            if (variableTag.ArrayDims == null)
                            {
                                variableTag.ArrayDims = new List<ArrayDimInfo>();
                            }
                            if (item.ArrayInfo != null)
                            {
                                for (int i = 0; i < item.ArrayInfo.Count; i++)
                                {
                                    ArrayDimInfo array = new ArrayDimInfo();
                                    array.ArrStart = item.ArrayInfo[i].ArrStart;
                                    array.ArrEnd = item.ArrayInfo[i].ArrEnd;
                                    variableTag.ArrayDims.Add(array);
                                }
                            }
                        }
                        variableTag.SubVariableTags = new List<VariableTagNode>();
                        variableTags[index].SubVariableTags.Add(variableTag);
                        var memberCustomType = customTypes.FirstOrDefault(x => x.Name == item.CustomTypeName);
                        if (memberCustomType != null)
                        {
                            this.GenerateVariableTagNode(memberCustomType.CustomTypeItems, variableTag, customTypes);
                        }
                        continue;
                    }
                }
                // Top-level variables keep the display name, including names that start with "."
                // and names without a dot.
                variableTag.Name = item.DisplayName;
                // Without an array index, a given string length is reduced by 1, so 81 gives 80
                // and 1 gives 0 and then −1. When no length is given either, the value is −1.
                if (item.ArrayIndex == null && item.StringLength != null)
                {
                    variableTag.StringLength = item.StringLength != null ? item.StringLength - 1 : null;
                    if (variableTag.StringLength == 0)
                    {
                        variableTag.StringLength = variableTag.StringLength - 1;
                    }
                }
                else if (item.ArrayIndex == null && item.StringLength == null)
                {
                    variableTag.StringLength = -1;//设置成-1表示该变量为字符串类型
                }
                variableTag.DataType = item.DataType.ToString();
                variableTag.Comment = item.Description;
                variableTag.SubVariableTags = new List<VariableTagNode>();
                var customTypeDTO = customTypes.FirstOrDefault(x => x.Name == item.CustomTypeName);

                // An array length overrides the value with ArrayLength − 1 (0 again becomes −1).
                // Dimensions are then copied from ArrayInfo.
                if (item.ArrayLength != null)
                {
                    variableTag.StringLength = item.ArrayLength != null ? item.ArrayLength - 1 : null;
                    if (variableTag.StringLength == 0)
                    {
                        variableTag.StringLength = variableTag.StringLength - 1;
                    }
                }
                if (item.ArrayLength != null)
                {
                    if (variableTag.ArrayDims == null)
                    {
                        variableTag.ArrayDims = new List<ArrayDimInfo>();
                    }
                    if (item.ArrayInfo != null)
                    {
                        for (int i = 0; i < item.ArrayInfo.Count; i++)
                        {
                            ArrayDimInfo array = new ArrayDimInfo();
                            array.ArrStart = item.ArrayInfo[i].ArrStart;
                            array.ArrEnd = item.ArrayInfo[i].ArrEnd;
                            variableTag.ArrayDims.Add(array);
                        }
                    }

                }
                if (customTypeDTO != null)
                {
                    this.GenerateVariableTagNode(customTypeDTO.CustomTypeItems, variableTag, customTypes);
                }
                variableTags.Add(variableTag);
            }
            return variableTags;
        }

        /// <summary>
        /// Appends one node for each custom type member under variableTag. Every member node gets
        /// an ArrayDims list, which is empty when ArrayInfo is null. When ArrayIndex is set,
        /// StringLength is ArrayIndex − 1, so 3 gives 2 and 1 gives −1.
        /// </summary>
        private void GenerateVariableTagNode(List<CustomTypeItemDTO> items, VariableTagNode variableTag, List<CustomTypeDTO> customTypes)
        {
            foreach (var item in items)
            {
                var tagItem = new VariableTagNode
                {
                    Name = item.Name,
                    DataType = item.Type,
                    Comment = item.Comment,
                    SubVariableTags = new List<VariableTagNode>()
                };

                if (item.ArrayIndex != null)
                {
                    tagItem.StringLength = item.ArrayIndex != null ? item.ArrayIndex - 1 : null;
                    if (tagItem.StringLength == 0)
                    {
                        tagItem.StringLength -= 1;//把字符串等于-1的情况
                    }
                }
                //添加数组范围标志
                if (tagItem.ArrayDims == null)
                {
                    tagItem.ArrayDims = new List<ArrayDimInfo>();
                }
                if (item.ArrayInfo != null)
                {
                    for (int i = 0; i < item.ArrayInfo.Count; i++)
                    {
                        ArrayDimInfo array = new ArrayDimInfo
                        {
                            ArrStart = item.ArrayInfo[i].ArrStart,
                            ArrEnd = item.ArrayInfo[i].ArrEnd,
                        };
                        tagItem.ArrayDims.Add(array);
                    }
                }
                // Nested types are looked up by name in the same customTypes list. A name that
                // isn't in the list leaves the member's SubVariableTags empty.
                if (item.ItemCustomType != null)
                {
                    if (tagItem.SubVariableTags == null)
                    {
                        tagItem.SubVariableTags = new List<VariableTagNode>();
                    }
                    var customType = customTypes.FirstOrDefault(x => x.Name == item.ItemCustomType.Name);
                    if (customType != null)
                    {
                        this.GenerateVariableTagNode(customType.CustomTypeItems, tagItem, customTypes);
                    }
                }
                variableTag.SubVariableTags.Add(tagItem);
            }
        }

        /// <summary>
        /// Stages the selected part of the OPC UA browse tree for the device, replacing any tree
        /// staged earlier.
        /// </summary>
        public void OPCUAVariableTagInit(Guid deviceId, int? pLCID, List<OpcUaVariableTagInfo> opcUaVariableTagInfos)
        {
            List<VariableTagNode> variableTags = new List<VariableTagNode>();
            variableTags = GetSelectedNodes(opcUaVariableTagInfos);
            if (tempVariableTagDic.ContainsKey(deviceId))
            {
                tempVariableTagDic.Remove(deviceId);
            }
            tempVariableTagDic.Add(deviceId, variableTags);
        }

        /// <summary>
        /// Converts without staging. The source items' IsImport flags are still set by
        /// GetSelectedNodes.
        /// </summary>
        public List<VariableTagNode> OPCUAVariableRemainTags(List<OpcUaVariableTagInfo> opcUaVariableTagInfos)
        {
            return GetSelectedNodes(opcUaVariableTagInfos);
        }

        /// <summary>
        /// A selected item is copied together with its selected descendants. An unselected item is
        /// kept only when some descendant is selected, holds just those, and has its own IsImport
        /// set to true in the input. Example: unselected P with selected C and unselected D gives P
        /// holding only C. An empty StringLength becomes 0, and a non-numeric one makes
        /// Convert.ToInt32 throw FormatException. Included items need a non-null ArrayDims, and
        /// selected ones a non-null SubVariableTags.
        /// </summary>
        private List<VariableTagNode> GetSelectedNodes(List<OpcUaVariableTagInfo > nodes)
        {
            var selectedNodes = new List<VariableTagNode>();
            foreach (var item in nodes)
            {
                if (item.IsSelected)
                {
                    var variableTag = new VariableTagNode
                    {
                        Name = item.Name,
                        DataType = item.DataType,
                        StringLength = Convert.ToInt32(string.IsNullOrEmpty(item.StringLength) ? "0" : item.StringLength),
                        ArrayDims = item.ArrayDims.Select(arr => new ArrayDimInfo { ArrStart = arr.ArrStart, ArrEnd = arr.ArrEnd }).ToList(),
                        SubVariableTags = this.GetSelectedNodes(item.SubVariableTags),
                        IsImport = true,
                        OPCUAId = item.Id,
                    };
                    selectedNodes.Add(variableTag);
                }
                else
                {
                    var subSelectedNodes = item.SubVariableTags != null && item.SubVariableTags.Count > 0 ? this.GetSelectedNodes(item.SubVariableTags) : null;
                    if (subSelectedNodes != null && subSelectedNodes.Count > 0)
                    {
                        item.IsImport = true;
                        var variableTag = new VariableTagNode
                        {
                            Name = item.Name,
                            DataType = item.DataType,
                            StringLength = Convert.ToInt32(string.IsNullOrEmpty(item.StringLength) ? "0" : item.StringLength),
                            ArrayDims = item.ArrayDims.Select(arr => new ArrayDimInfo { ArrStart = arr.ArrStart, ArrEnd = arr.ArrEnd }).ToList(),
                            SubVariableTags = subSelectedNodes,
                            IsImport = true,
                            OPCUAId = item.Id,
                        };
                        selectedNodes.Add(variableTag);
                    }
                }
            }
            return selectedNodes;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, as the device's staged tree, so changes to
        /// that list before saving are what SaveVariableChanges writes. Errors are shown in a
        /// message box.
        /// </summary>
        public void ABCompactVariableTagInit(Guid deviceId, int? pLCID, List<VariableTagNode> variableTagNodes)
        {
            try
            {
                if (tempVariableTagDic.ContainsKey(deviceId))
                {
                    tempVariableTagDic.Remove(deviceId);
                }
                tempVariableTagDic.Add(deviceId, variableTagNodes);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the device's staged tree with the given list. The list is serialized and cached
        /// only at SaveVariableChanges and is dropped by RevertVariableChanges.
        /// </summary>
        public void OmronVariableTagInit(Guid deviceId, int? pLCID, List<VariableTagNode> variableTagNodes)
        {
            try
            {
                if (tempVariableTagDic.ContainsKey(deviceId))
                {
                    tempVariableTagDic.Remove(deviceId);
                }
                tempVariableTagDic.Add(deviceId, variableTagNodes);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
        }

        /// <summary>
        /// Takes its arguments in a different order from the other *Init methods: the node list
        /// first, then the device id.
        /// </summary>
        public void InovanceCodesysTagInit(List<VariableTagNode> structVariableTags, Guid deviceId, int? pLCID)
        {
            try
            {
                if (tempVariableTagDic.ContainsKey(deviceId))
                {
                    tempVariableTagDic.Remove(deviceId);
                }
                tempVariableTagDic.Add(deviceId, structVariableTags);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
        }

        public void SuperConVariableTagInit(Guid deviceId, int? pLCID, List<VariableTagNode> structVariableTags)
        {
            try
            {
                if (tempVariableTagDic.ContainsKey(deviceId))
                {
                    tempVariableTagDic.Remove(deviceId);
                }
                tempVariableTagDic.Add(deviceId, structVariableTags);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
        }

        /// <summary>
        /// Import without a tree node stages into the same dictionary, so whichever of the two runs
        /// later decides what is saved.
        /// </summary>
        public void CodeSysCompactVariableTagInit(Guid deviceId, int? pLCID, List<VariableTagNode> variableTagNodes)
        {
            try
            {
                if (tempVariableTagDic.ContainsKey(deviceId))
                {
                    tempVariableTagDic.Remove(deviceId);
                }
                tempVariableTagDic.Add(deviceId, variableTagNodes);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error" + ex.Message);
            }
        }
		#endregion
        /// <summary>
        /// Empties both caches and drops the singleton, so the next Instance call creates a fresh
        /// manager; any staged trees go with the old instance. The static per-name row cache,
        /// cacheChildListNameDic and the base class's caches are not cleared here. Callers still
        /// holding the old instance keep using its now-empty dictionaries. Exceptions are
        /// swallowed.
        /// </summary>
        public void VariableTagCacheClear()
        {
            try
            {
                lock (addCacheObj)
                {
                    if (cacheVariableTagDic != null)
                    {
                        cacheVariableTagDic.Clear();
                    }
                    if (cacheVariableTagComments != null)
                    {
                        cacheVariableTagComments.Clear();
                    }
                }
                if (instance != null)
                {
                    instance = null;
                }
            }
            catch
            {

            }
        }
    }
}
