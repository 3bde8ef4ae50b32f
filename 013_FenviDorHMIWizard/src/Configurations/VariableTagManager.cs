/*
 * Manages the PLC variable tags of each device in the current HMI project, held as a tree of
 * branch and leaf nodes. An import runs a native converter on an exported tag file and polls it
 * until it finishes. It then parses the resulting CSV names into that tree and either writes the
 * nodes to the database under a per-device mapping or stages them until the project is saved or
 * reverted. Several per-device caches sit on top of the database: the full leaf list, a name
 * lookup table, a memo of looked-up names, loaded tree views and register lists. Initial must run
 * first, because ResetManager is what sets currentProject and the CSV folder that almost every
 * other method uses. Saving purges mappings flagged as deleted, writes staged lists, copies link
 * files into the project and rebuilds the caches of the devices it touches.
 */
using Torvoto;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using ICSharpCode.Core;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Torvoto.Obdetor.Commons.Collections;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Only the Instance property can create an object from outside, because the constructor is
    /// protected; derived classes can reach the protected caches, constants and helpers.
    /// </summary>
    public class VariableTagManager
    {
        public List<SiemensSymbolItem> SiemensSymbolItems { get; set; }
        public List<OPCUATagItem> OPCUATagItems { get; set; }

        /// <summary>
        /// Address-type flags for nodes. Bit is 1 and word is 2. When leaves of both kinds fall
        /// under one branch, the builders OR the values into 3, which is AddressBoth.
        /// </summary>
        protected const int AddressBit = 1;

        protected const int AddressWord = 2;

        protected const int AddressBoth = AddressBit + AddressWord;

        /// <summary>
        /// Name of the system setting whose presence shows that the legacy CSV tag files were
        /// already migrated into the database. Initial checks for it and writes it.
        /// </summary>
        private const string SettingKeyMigradeVariableTagToDB = "MigradeVariableTagToDB";

        /// <summary>
        /// Parent id passed to the database queries for top-level nodes, and the TagId of the
        /// synthetic root node that LoadVariableTagTreeNodes builds.
        /// </summary>
        public const string RootNodeId = "RootNodeId";

        protected const string RootNodeName = "Tags";
        /// <summary>
        /// Folder for the converter's CSV output, under the project's HMI\System\StructTags. It
        /// stays empty until ResetManager sets it.
        /// </summary>
        private string variableTagsDir = "";

        /// <summary>
        /// Staging folder outside the project for per-device ".ag" files. SyncAgLinkFileToProject
        /// moves a device's file into the project when its nodes are written. Save and Revert
        /// delete the whole folder.
        /// </summary>
        public string AgLinkFileDir = Path.Combine(PropertyService.ConfigDirectory, "AgFileDir");

        /// <summary>
        /// Stays null until ResetManager runs. Every method that goes through DeviceService needs
        /// Initial to have run first; IsSuperConVariableTag is the only one that catches the
        /// failure.
        /// </summary>
        protected IHmiProject currentProject;
        /// <summary>
        /// Device id mapped to every leaf item of that device, duplicates included. It is filled
        /// together with BuildVariableTagDic, and a device with no leaf rows has no entry.
        /// </summary>
        private Dictionary<Guid, List<VariableTagItemData>> cacheVariableTagList;
        /// <summary>
        /// Device id mapped to leaf items keyed by full name, where the first item with a given
        /// name wins. It is built at the same time as cacheVariableTagList.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, VariableTagItemData>> BuildVariableTagDic;
        /// <summary>
        /// Memo that GetVariableTagDataByTagName fills lazily. A name that was not found is stored
        /// with a null value.
        /// </summary>
        protected Dictionary<Guid, Dictionary<string, VariableTagItemData>> cacheVariableTagNameDic;
        /// <summary>
        /// Device id mapped to loaded tree views, keyed 1 for bit, 2 for word and 3 for all address
        /// types.
        /// </summary>
        private Dictionary<Guid, Dictionary<int, VariableTagTreeNode>> cacheVariableTagTreeNode;
        /// <summary>
        /// Node lists imported with saveToDB false, waiting for SaveVariableChanges to write them
        /// or RevertVariableChanges to drop them. GetOpcUaTagData serves them before the database.
        /// </summary>
        private Dictionary<Guid, List<VariableTagNodeInfo>> tempVariableTagDic;

        /// <summary>
        /// Register lists of each device that GetRegisterByVariableTagItemDataType has loaded.
        /// Neither ResetManager nor RemoveVariableTagCache clears this cache.
        /// </summary>
        private Dictionary<Guid, List<IRegisterInfo>> cacheRegisterInfoDic;
        protected bool isInitialed;

        /// <summary>
        /// Guards only the writes into cacheVariableTagNameDic in GetVariableTagDataByTagName.
        /// </summary>
        protected static object tagNameDicLockObj = new object();

        protected VariableTagManager()
        {
            cacheVariableTagList = new Dictionary<Guid, List<VariableTagItemData>>();
            BuildVariableTagDic = new Dictionary<Guid, Dictionary<string, VariableTagItemData>>();
            cacheVariableTagTreeNode = new Dictionary<Guid, Dictionary<int, VariableTagTreeNode>>();
            tempVariableTagDic = new Dictionary<Guid, List<VariableTagNodeInfo>>();
            cacheVariableTagNameDic = new Dictionary<Guid, Dictionary<string, VariableTagItemData>>();
            cacheRegisterInfoDic = new Dictionary<Guid, List<IRegisterInfo>>();
        }

        private static object obj = new object();
        private static VariableTagManager instance;

        /// <summary>
        /// Lazy singleton with a double-checked lock. The outer null check skips the lock once the
        /// instance exists, and the inner check keeps two racing threads from both constructing it.
        /// </summary>
        public static VariableTagManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new VariableTagManager();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Reads the driver ID from the device's PLCConfig and checks it against the driver list. A
        /// missing device or a configuration that is not a PLCConfig leaves the ID at 0. Any
        /// exception, such as currentProject still being null, gives false.
        /// </summary>
        public bool IsSuperConVariableTag(Guid deviceId)
        {
            try
            {
                var driverId = 0;
                var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
                if (device != null)
                {
                    var deviceConfiguration = device.GetConfiguration();
                    if (device != null && deviceConfiguration is PLCConfig)
                    {
                        driverId = (deviceConfiguration as PLCConfig).ID;
                    }
                }
                if (VariableTagUtil.SuperConVariableTagDriverIds.Contains(driverId))
                    return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs once until ResetInitialFlag is called. On the first run for a project, tags found
        /// in legacy CSV pairs are migrated into the database. Otherwise the leaf caches are
        /// rebuilt from the database. After either path the CSV folder is emptied and the project's
        /// link-file folder is created.
        /// </summary>
        public void Initial()
        {
            if (isInitialed) return;
            ResetManager();
            //数据遷移操作
            if (!SystemSettingDAL.IsSystemSettingExists(SettingKeyMigradeVariableTagToDB))
            {
                if (Directory.Exists(variableTagsDir))
                {
                    Directory.GetFiles(variableTagsDir).ForEach(csv =>
                    {
                        try
                        {
                            var srcFileName = Path.GetFileNameWithoutExtension(csv);

                            // Skips the "_ui" half of each pair, so each port is handled once,
                            // through its base file name.
                            if (srcFileName.EndsWith("_ui")) return;

                            int tagPort;
                            var parsePart = srcFileName.Split('_');

                            // Takes the port from the second underscore-separated part of the
                            // name. For example, "drv_4100" gives port 4100, which passes the 4096
                            // threshold. A name with no underscore passes null to TryParse, which
                            // fails, so the file is skipped.
                            if (int.TryParse(parsePart.Length >= 2 ? parsePart[1] : null, out tagPort) && tagPort >= 4096)
                            {
                                var sourceSystemCsv = Path.Combine(variableTagsDir, string.Format("drv_{0}.csv", tagPort));
                                var targetUICSV = Path.Combine(variableTagsDir, string.Format("drv_{0}_ui.csv", tagPort));
                                //由于旧数据迁移不需要转换，所以检测源文件与目标文件即可
                                if (File.Exists(sourceSystemCsv) && File.Exists(targetUICSV) 
                                    && currentProject.Services.DeviceService.GetDeviceIdByPort(tagPort) != Guid.Empty)
                                {
                                    // Passes saveToDB true, so the migrated nodes go straight to
                                    // the database and UpdateVariableTagListCache fills the leaf
                                    // caches for that device. This path never calls
                                    // GenerateVariableTagListCache.
                                    MigrateVariableTagsFromCSV(tagPort, targetUICSV, true);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure is reported per file and the loop continues with the next
                            // file.
                            LoggingService.Error("Failed To Initialize Variable Tag Manager: " + e);
                            ICSharpCode.Core.MessageService.ShowError(e.Message);
                        }
                    });
                }

                // Written after the loop even if some files failed, so migration is attempted only
                // once per project database.
                SystemSettingDAL.InsertSystemSetting(SettingKeyMigradeVariableTagToDB, "true");
            }
            else
            {
                // Runs only when migration was already done; it reloads every non-deleted
                // mapping's leaf rows into the caches.
                GenerateVariableTagListCache();
            }

            try
            {
                if (Directory.Exists(variableTagsDir))
                {
                    var files = Directory.GetFiles(variableTagsDir);
                    if (files.Length != 0)
                    {
                        // Clears the converter output folder. Both migration and Import treat its
                        // CSVs as temporary.
                        files.ToList().ForEach(file => File.Delete(file));
                    }
                }

                // The folder is created here because SyncAgLinkFileToProject copies into it with
                // File.Copy, which does not create missing folders. Errors in this cleanup block
                // are swallowed.
                var destAgPath = Path.Combine(currentProject.ProjectInformation.ProjectDirectory, VariableTagUtil.AgLinkFileDirName);
                if (!Directory.Exists(destAgPath))
                {
                    Directory.CreateDirectory(destAgPath);
                }
            }
            catch
            {
            }
            isInitialed = true;
        }

        /// <summary>
        /// Makes the next call to Initial run in full again: it reloads the project, clears the
        /// caches and checks migration again.
        /// </summary>
        public void ResetInitialFlag()
        {
            isInitialed = false;
        }

        /// <summary>
        /// 重置当前数据，且不是内部变量的变量配置数据
        /// </summary>
        public void ResetCacheVariableTagNameDic()
        {
            cacheVariableTagNameDic?.Clear();
        }

        /// <summary>
        /// Counts the memo entries for the device, that is, the names looked up so far, including
        /// misses stored as null. It does not count the device's total number of leaf tags.
        /// </summary>
        public int GetUsedVariableTagCount(Guid deviceId)
        {
            if (!cacheVariableTagNameDic.ContainsKey(deviceId)) return 0;
            return cacheVariableTagNameDic[deviceId].Values.Count;
        }

        /// <summary>
        /// 重置当前数据，且不是内部变量的变量配置数据
        /// </summary>
        public void ResetCacheVariableTagNameDicClearByDeviceId(Guid deviceId)
        {
            try
            {
                if (cacheVariableTagNameDic.ContainsKey(deviceId))
                {
                    cacheVariableTagNameDic.Remove(deviceId);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Takes the current project and derives the CSV folder from it, then empties every name
        /// and tree cache plus the staged lists. cacheRegisterInfoDic is left untouched.
        /// </summary>
        protected void ResetManager()
        {
            currentProject = HmiServices.ProjectService.CurrentProject;

            variableTagsDir = Path.Combine(currentProject.ProjectInformation.ProjectDirectory, @"HMI\System\StructTags");
            cacheVariableTagList.Clear();
            BuildVariableTagDic.Clear();
            cacheVariableTagTreeNode.Clear();
            tempVariableTagDic.Clear();
            OPCUATagItems?.Clear();
            cacheVariableTagNameDic?.Clear();
        }

        /// <summary>
        /// With an id, drops every cached view of that device: the leaf list, the name table, the
        /// tree views and the memo. With null, clears those four caches for all devices. Staged
        /// lists and register lists stay.
        /// </summary>
        public void RemoveVariableTagCache(Guid? deviceId = null)
        {
            if (deviceId != null)
            {
                if (cacheVariableTagList.ContainsKey((Guid)deviceId))
                    cacheVariableTagList.Remove((Guid)deviceId);

                if (BuildVariableTagDic.ContainsKey((Guid)deviceId))
                    BuildVariableTagDic.Remove((Guid)deviceId);

                if (cacheVariableTagTreeNode.ContainsKey((Guid)deviceId))
                    cacheVariableTagTreeNode.Remove((Guid)deviceId);

                if (cacheVariableTagNameDic.ContainsKey((Guid)deviceId))
                    cacheVariableTagNameDic.Remove((Guid)deviceId);
            }
            else
            {
                cacheVariableTagList.Clear();
                BuildVariableTagDic.Clear();
                cacheVariableTagTreeNode.Clear();
                cacheVariableTagNameDic.Clear();
            }
        }

        /// <summary>
        /// Tries three sources in turn. The first is the name table built from the database, the
        /// second is the lookup memo, and the last is a linear scan of the leaf list, whose result,
        /// null included, is added to the memo. It returns null when the device has no cached
        /// leaves.
        /// </summary>
        public VariableTagItemData GetVariableTagDataByTagName(Guid deviceId, string tagName)
        {
            VariableTagItemData item = null;
            // Once isInitialed is set, Initial returns at once. In that case an empty leaf cache
            // stays empty, and this call does nothing more.
            if (cacheVariableTagList.Count == 0)
                Initial();
            if (BuildVariableTagDic.ContainsKey(deviceId) && BuildVariableTagDic[deviceId].ContainsKey(tagName))
            {
                item = BuildVariableTagDic[deviceId][tagName];
            }
            else if (cacheVariableTagNameDic.ContainsKey(deviceId) && cacheVariableTagNameDic[deviceId].ContainsKey(tagName))
            {
                item = cacheVariableTagNameDic[deviceId][tagName];
            }
            else if (cacheVariableTagList.ContainsKey(deviceId))
            {
                var cacheDatas = cacheVariableTagList[deviceId];
                PerfLog.StartPerfLog("cacheVariableTagList===>");
                item = cacheDatas.FirstOrDefault(x => x.Name == tagName);
                PerfLog.EndPerfLog("cacheVariableTagList===>");
                // The check and the add happen under the lock. Without it, two threads could both
                // see the name as absent, and the second Add would throw on the duplicate key.
                lock (tagNameDicLockObj)
                {
                    if (cacheVariableTagNameDic.ContainsKey(deviceId) && !cacheVariableTagNameDic[deviceId].ContainsKey(tagName))
                    {
                        cacheVariableTagNameDic[deviceId].Add(tagName, item);
                    }
                    else
                    {
                        if (!cacheVariableTagNameDic.ContainsKey(deviceId))
                        {
                            cacheVariableTagNameDic.Add(deviceId, new Dictionary<string, VariableTagItemData> { { tagName, item } });
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Tests each cached leaf name of the device against the pattern with Regex.IsMatch, which
        /// is unanchored unless the pattern anchors itself, as GetTagPattern's patterns do. Returns
        /// null when the device has no cached leaves, which is different from an empty list for no
        /// matches.
        /// </summary>
        public List<VariableTagItemData> GetVariableTagDataByTagPattern(Guid deviceId, string tagPattern)
        {
            if (cacheVariableTagList.Count == 0)
                Initial();

            if (!cacheVariableTagList.ContainsKey(deviceId))
                return null;

            var cacheDatas = cacheVariableTagList[deviceId];
            return cacheDatas.Where(itemData => Regex.IsMatch(itemData.Name, tagPattern)).ToList();
        }

        /// <summary>
        /// Turns one index of an element name into a regular expression that matches every element
        /// along that index. indexPosition counts bracket indices from the right end of the name.
        /// For a tag whose item is an array, position 0 returns the name unchanged and counting
        /// starts at 1. patternValueCallback receives the index text that was replaced. Returns
        /// null when the tag is unknown or has no such index.
        /// </summary>
        public string GetTagPattern(Guid deviceId, string tagName, int indexPosition, Action<string> patternValueCallback = null)
        {
            string value = null;
            string tagPattern = null;
            var variableTagData = GetVariableTagDataByTagName(deviceId, tagName);
            if (variableTagData != null)
            {
                if (variableTagData.IsArray && indexPosition == 0)
                {
                    tagPattern = tagName;
                }
                else
                {
                    var array = tagName.Split('.');
                    // Example for a tag that is not an array: "Motor[2].Speed" with position 0.
                    // "Speed" has no brackets, so the loop moves left to "Motor[2]". The "[2]"
                    // there becomes [\d+], the brackets are then escaped, and the result is
                    // "^Motor\[\d+\].Speed$". The callback receives "2".
                    var index = variableTagData.IsArray ? 1 : 0;
                    for (var i = array.Length - 1; i >= 0; --i)
                    {
                        var regex = new Regex(@"\[(\d+:)*\d+\]");   // for single dimension , match [0] , [1] ... , for multiple dimension display, match [0:0] , [0:1]... [1:0]...
                        var match = regex.Matches(array[i]);
                        if (match.Count > 0)
                        {
                            var len = array[i].Length;
                            var length = 0;
                            var isFound = false;
                            for (var j = match.Count - 1; j >= 0; --j)
                            {
                                var match_ = match[j];
                                // Walks the bracket groups right to left and counts only those
                                // that run without a gap to the end of the segment. For "X[1][2]"
                                // both groups count, but a group that is followed by other text is
                                // skipped.
                                if (len - length != (match_.Index + match_.Length))
                                    continue;
                                length += match_.Length;
                                var arr = tagName.Split('.');
                                // Multi-dimensional groups take positions right to left as well.
                                // For "Arr[1:2]" on an array item with position 1, the "2" is
                                // replaced, giving "^Arr\[1:\d+\]$" with value "2".
                                if (match_.Value.Contains(":"))
                                {
                                    var key = array[i].Remove(match_.Index);
                                    var matches = match_.Value.Substring(1, match_.Length - 2).Split(':');
                                    for (var x = matches.Length - 1; x >= 0; --x)
                                    {
                                        if (index++ != indexPosition)
                                            continue;
                                        isFound = true;
                                        value = matches[x];
                                        matches[x] = @"\d+";
                                        arr[i] = $"{key}[{string.Join(":", matches)}]";
                                        break;
                                    }
                                }
                                else if (index++ == indexPosition)
                                {
                                    // Strips the surrounding brackets to pass the index on, then
                                    // rebuilds the segment from the text before and after the
                                    // group around a [\d+] wildcard.
                                    isFound = true;
                                    value = match_.Value.Substring(1, match_.Value.Length - 2);
                                    var prefix = array[i].Remove(match_.Index);
                                    var postfix = array[i].Substring(match_.Index + match_.Length);
                                    arr[i] = $@"{prefix}[\d+]{postfix}";
                                }
                                if (isFound)
                                {
                                    // The segment is rebuilt first and the brackets are escaped
                                    // afterwards, so "[\d+]" becomes "\[\d+\]". The ^ and $
                                    // anchors make the pattern match whole names only.
                                    tagPattern = "^" + string.Join(".", arr).Replace("[", @"\[").Replace("]", @"\]") + "$";
                                    if (patternValueCallback == null)
                                        break;
                                    patternValueCallback(value);
                                    break;
                                }
                            }
                            if (!string.IsNullOrEmpty(tagPattern))
                                break;
                        }
                    }
                }

            }
            return tagPattern;
        }

        /// <summary>
        /// Maps a leaf row from GetLeafNodeTagTableByMapId onto a cache item; NodeId takes the
        /// row's Id.
        /// </summary>
        private void DataRowToTagItemData(VariableTagItemData itemData, DataRow row)
        {
            itemData.Name = row["FullName"] != null ? row["FullName"].ToString() : "";
            itemData.DataType = row["DataType"] != null ? row["DataType"].ToString() : "";
            itemData.IsArray = row["IsArray"] != null ? Convert.ToBoolean(row["IsArray"]) : false;
            itemData.Start = row["ArrStart"] != null ? Convert.ToInt32(row["ArrStart"]) : 0;
            itemData.End = row["ArrEnd"] != null ? Convert.ToInt32(row["ArrEnd"]) : 0;
            itemData.NodeId = row["Id"] != null ? row["Id"].ToString() : "";
        }

        /// <summary>
        /// The driver-family checks below share this shape: read the driver ID from the device's
        /// PLCConfig, defaulting to 0, and look it up in one VariableTagUtil list. They need
        /// currentProject to be set, and a missing device is not an error.
        /// </summary>
        public bool IsSiemensVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.SiemensVariableTagDriverIds.Contains(driverId))
                return true;
            return false;
        }

        public bool IsPrivalixVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.PrivalixVariableTagDriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// Unlike its neighbours, this check ignores the driver ID. It returns true only for an
        /// EthernetPLCConfig whose GcodePath is 0.
        /// </summary>
        public bool IsCodesys(Guid deviceId)
        {
            var driverId = false;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig && deviceConfiguration is EthernetPLCConfig && (deviceConfiguration as EthernetPLCConfig).GcodePath == 0)
                {
                    driverId = true;
                }
            }

            return driverId;
        }

        /// <summary>
        /// 汇川CodeSys网口通用版塔架
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool IsInovanceCodesysClientTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.InovanceCodesysDriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// 汇川AM网口CODESYS
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool IsInovanceCodesysTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }
            // Compares against the single driver ID 8076 instead of a list.
            if (driverId == 8076)
                return true;
            return false;
        }



        /// <summary>
        /// Lets the user pick a source file, runs StructTagHelper.Convert on it for the device's
        /// port and polls the converter's status. On status 100 the resulting "_ui" CSV is merged
        /// through MigrateVariableTagsFromCSV. Returns true only when conversion succeeded and no
        /// exception escaped. Both CSVs for the port are deleted at the start and again in finally.
        /// </summary>
        public bool Import(Guid deviceId, bool saveToDB)
        {
            var dialog = new OpenFileDialog()
            {
                AddExtension = true,
                CheckPathExists = true,
            };

            // Stops early, returning false, if the dialog is cancelled or the chosen path no
            // longer exists.
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
                return false;

            PerfLog.AddPerfLog("Import VariableTag:" + deviceId, LogType.Debug);

            // Output files are named by port, so a second import for the same port overwrites the
            // previous files.
            var port = currentProject.Services.DeviceService.GetPortId(deviceId);
            var uiCsv = Path.Combine(variableTagsDir, string.Format("drv_{0}.csv", port));
            var targetUICSV = Path.Combine(variableTagsDir, string.Format("drv_{0}_ui.csv", port));

            var success = false;
            try
            {
                var driverId = 0;
                var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
                if (device != null)
                {
                    var deviceConfiguration = device.GetConfiguration();
                    if (device != null && deviceConfiguration is PLCConfig)
                    {
                        driverId = (deviceConfiguration as PLCConfig).ID;
                    }
                }



                if (!Directory.Exists(variableTagsDir))
                {
                    Directory.CreateDirectory(variableTagsDir);
                }
                // Deletes leftovers from an earlier run first, so that a stale "_ui" file cannot
                // be merged if the converter fails.
                if (File.Exists(uiCsv))
                {
                    File.Delete(uiCsv);
                }

                if (File.Exists(targetUICSV))
                {
                    File.Delete(targetUICSV);
                }

                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImport_Importing}")))
                {
                    // Starts the conversion and, from how it is used below, returns before the
                    // work finishes. Progress is then read per port through QueryStatus.
                    StructTagHelper.Convert(dialog.FileName.ToCharArray(), driverId, port, variableTagsDir.ToCharArray());
                    try
                    {
                        // Polls once per second until the status reaches 100 or more and shows it
                        // as a fraction, for example 45 shows as 0.45. An exception while polling
                        // ends the wait without failing the import.
                        while (StructTagHelper.QueryStatus(port) < 100)
                        {
                            monitor.Progress = StructTagHelper.QueryStatus(port) / 100d;
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // 100 means success and 101 to 104 name specific failures. Any other value of 100
                // or more leaves success false and shows no message.
                var flag = StructTagHelper.QueryStatus(port);

                switch (flag)
                {
                    case 100:
                        success = true;
                        break;

                    case 101:
                        FenviDor.Services.Fs.MessageService.ShowMessage("${res:VariableTagImport_OpenSourceFileFailed}", null);
                        break;

                    case 102:
                        FenviDor.Services.Fs.MessageService.ShowMessage("${res:VariableTagImport_CreateOutputFileFailed}", null);
                        break;

                    case 103:
                        FenviDor.Services.Fs.MessageService.ShowMessage("${res:VariableTagImport_InvalidFileFormat}", null);
                        break;

                    case 104:
                        FenviDor.Services.Fs.MessageService.ShowMessage("${res:VariableTagImport_DriverNotSupport}", null);
                        break;
                }

                // A second wait dialog with indeterminate progress (NaN) covers the merge into the
                // database or the staging area.
                if (success)
                {
                    using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImport_Merging}")))
                    {
                        monitor.Progress = double.NaN;
                        MigrateVariableTagsFromCSV(port, targetUICSV, saveToDB);
                    }
                }
            }
            catch (IOException e)
            {
                LoggingService.Error("Failed To Import Variable Tag: " + e);
                FenviDor.Services.Fs.MessageService.ShowMessage(e.Message, null);
                success = false;
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Import Variable Tag: " + e);
                FenviDor.Services.Fs.MessageService.ShowMessage(e.Message, null);
                success = false;
            }
            finally
            {
                // Runs even after a failure, so converter output never stays in the project's CSV
                // folder.
                if (File.Exists(uiCsv))
                    File.Delete(uiCsv);
                if (File.Exists(targetUICSV))
                    File.Delete(targetUICSV);
            }

            return success;
        }

        /// <summary>
        /// Puts a parsed node list for a device either into the database at once (saveToDB) or into
        /// the staging dictionary until the project is saved. Comments saved earlier under the
        /// device's mapping are copied onto matching new nodes in both modes.
        /// </summary>
        public void ImportVariableTags(Guid deviceId, List<VariableTagNodeInfo> tagNodeList, bool saveToDB)
        {
            var mapping = VariableTagDAL.GetTagMappingByDeviceId(deviceId.ToString());
            if (tagNodeList?.Count > 0)
            {
                if (saveToDB)
                {
                    if (mapping == null)
                    {
                        mapping = new VariableTagMapping()
                        {
                            Id = Guid.NewGuid().ToString(),
                            DeviceId = deviceId.ToString()
                        };
                        VariableTagDAL.InsertTagMapping(mapping);
                        // A new mapping has no comments to merge, so only the MapId is stamped on
                        // the nodes.
                        tagNodeList.ForEach(x => { x.MapId = mapping.Id; });
                    }
                    else
                    {
                        // Also stamps mapping.Id as the MapId of each node, so staged nodes of an
                        // existing mapping are already keyed when SaveVariableChanges writes them.
                        MergeVariableTagNodeComments(mapping.Id, tagNodeList);
                    }
                    InsertVariableTagNodeList(mapping.Id, deviceId, tagNodeList, true);
                }
                else
                {
                    if (mapping != null)
                    {
                        MergeVariableTagNodeComments(mapping.Id, tagNodeList);
                    }
                    // Staging replaces any earlier staged list for the device. Only the last
                    // import before a save counts.
                    if (tempVariableTagDic.ContainsKey(deviceId))
                    {
                        tempVariableTagDic[deviceId] = tagNodeList;
                    }
                    else
                    {
                        tempVariableTagDic.Add(deviceId, tagNodeList);
                    }
                }
            }
            else
            {
                // An empty list with saveToDB and an existing mapping clears the device's stored
                // nodes and leaf caches, and no link file is synced. With no mapping nothing
                // happens.
                if (saveToDB)
                {
                    if (mapping != null)
                    {
                        InsertVariableTagNodeList(mapping.Id, deviceId, tagNodeList, false);
                    }
                }
                else
                {
                    // An empty staged list later makes SaveVariableChanges delete the device's
                    // stored nodes.
                    if (tempVariableTagDic.ContainsKey(deviceId))
                    {
                        tempVariableTagDic[deviceId] = tagNodeList;
                    }
                    else
                    {
                        tempVariableTagDic.Add(deviceId, tagNodeList);
                    }
                }
            }
        }

        /// <summary>
        /// A permanent delete removes the device's mapping, its nodes and its caches at once.
        /// Otherwise the mapping is only flagged, and SaveVariableChanges purges it or
        /// RevertVariableChanges restores it.
        /// </summary>
        public void DeleteVariableTagDevice(Guid? deviceId, bool isPermanent)
        {
            if (deviceId != Guid.Empty)
            {
                var mapping = VariableTagDAL.GetTagMappingByDeviceId(deviceId.ToString());
                if (!string.IsNullOrEmpty(mapping?.Id))
                {
                    if (isPermanent)
                    {
                        VariableTagDAL.DeleteTagMappingById(mapping.Id);
                        VariableTagDAL.DeleteTagNodesByMapId(mapping.Id);
                        RemoveVariableTagCache(deviceId);
                    }
                    else
                    {
                        // Takes the device id, not mapping.Id, unlike the permanent path.
                        VariableTagDAL.SetTagMappingToDeletedById(deviceId.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Undoes unsaved tag work. Flagged mappings are unflagged, staged imports are dropped and
        /// staged link files are deleted. Caches are left as they are.
        /// </summary>
        public void RevertVariableChanges()
        {
            try
            {
                var mapList = VariableTagDAL.GetTagMappingList(true);
                if (mapList?.Count > 0)
                {
                    VariableTagDAL.SetAllTagMappingToNotDeleted();
                }

                if (tempVariableTagDic?.Count > 0)
                {
                    tempVariableTagDic.Clear();
                }

                if (Directory.Exists(AgLinkFileDir))
                {
                    // Deletes the whole staging folder recursively, so link files staged for every
                    // device are lost, not only those of one device.
                    Directory.Delete(AgLinkFileDir, true);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Revert Variable Changes: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Commits unsaved tag work. First it purges the mappings that GetTagMappingList(true)
        /// returns, together with their nodes, caches, project link files and table-info entries.
        /// Then it writes each staged list of a device that still exists, and finally it clears the
        /// staging folder and dictionary. Any exception stops the remaining steps and is reported.
        /// </summary>
        public void SaveVariableChanges()
        {
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FileSaving}")))
            {
                monitor.Progress = double.NaN;
                try
                {
                    var mapList = VariableTagDAL.GetTagMappingList(true);
                    if (mapList?.Count > 0)
                    {
                        // The purge runs before the staged writes. A device that was flagged and
                        // also re-imported is therefore purged first, and its staged list is
                        // written afterwards.
                        mapList.ForEach(mapping =>
                        {
                            VariableTagDAL.DeleteTagMappingById(mapping.Id);
                            VariableTagDAL.DeleteTagNodesByMapId(mapping.Id);
                            var deviceId = Guid.Parse(mapping.DeviceId);
                            RemoveVariableTagCache(deviceId);
                            DeleteAgLinkFileFromProject(deviceId);
                            FSTablesInfoDAL.DeleteFSTablesInfo($"VariableTagNodeInfo_{mapping.DeviceId}");
                        });
                    }

                    if (tempVariableTagDic?.Count > 0)
                    {
                        foreach (var deviceId in tempVariableTagDic.Keys)
                        {
                            if (currentProject.Services.DeviceService.Exists(deviceId))//如果该设备被删除，则需移除其Tag配置
                            {
                                // Staged lists of devices that no longer exist are skipped and
                                // then discarded with the rest of the staging dictionary.
                                var tagNodeList = tempVariableTagDic[deviceId];
                                var mapping = VariableTagDAL.GetTagMappingByDeviceId(deviceId.ToString());
                                if (mapping == null)
                                {
                                    mapping = new VariableTagMapping()
                                    {
                                        Id = Guid.NewGuid().ToString(),
                                        DeviceId = deviceId.ToString()
                                    };
                                    VariableTagDAL.InsertTagMapping(mapping);
                                    // A mapping created at save time gets its id stamped on the
                                    // nodes here, because at import time there was no mapping to
                                    // merge with.
                                    tagNodeList.ForEach(x => { x.MapId = mapping.Id; });
                                }
                                else
                                {
                                    VariableTagDAL.DeleteTagNodesByMapId(mapping.Id);
                                }
                                // Uses the default isAgLinkDevice true, so the staged ".ag" file
                                // is moved into the project as well.
                                InsertVariableTagNodeList(mapping.Id, deviceId, tagNodeList);
                            }
                        }
                    }
                    if (Directory.Exists(AgLinkFileDir))
                    {
                        Directory.Delete(AgLinkFileDir, true);
                    }

                    // Runs only after every staged device was written; after an exception the
                    // staged lists stay.
                    tempVariableTagDic.Clear();
                }
                catch (Exception e)
                {
                    LoggingService.Error("Failed To Save Variable Tag Changes: " + e);
                    ICSharpCode.Core.MessageService.ShowError(e.Message);
                }
            }
        }

        /// <summary>
        /// Serves the staged list when there is one, so callers see unsaved imports. Otherwise it
        /// reads the device's nodes under RootNodeId from the database.
        /// </summary>
        public List<VariableTagNodeInfo> GetOpcUaTagData(Guid deviceId)
        {
            if (!tempVariableTagDic.ContainsKey(deviceId))
            {
                return VariableTagDAL.GetVariableTagNodeInfoListByDeviceId(deviceId.ToString(), RootNodeId);
            }

            return tempVariableTagDic[deviceId];
        }

        /// <summary>
        /// 生成变量项标签及字典缓存
        /// </summary>
        private void GenerateVariableTagListCache()
        {
            // Rebuilds the leaf list and the name table from every mapping returned by
            // GetTagMappingList(false). Both are built in local dictionaries and swapped in at the
            // end. The memo and the tree caches are not touched.
            var variableTagList = new Dictionary<Guid, List<VariableTagItemData>>();
            var variableTagNameDic = new Dictionary<Guid, Dictionary<string, VariableTagItemData>>();
            try
            {
                var mapList = VariableTagDAL.GetTagMappingList(false);
                if (mapList?.Count > 0)
                {
                    foreach (var mapping in mapList)
                    {
                        var tagTable = VariableTagDAL.GetLeafNodeTagTableByMapId(mapping.Id);
                        if (tagTable != null && tagTable.Rows.Count > 0)
                        {
                            var vTagNodeList = new List<VariableTagItemData>();
                            var vTagNodeDic = new Dictionary<string, VariableTagItemData>();
                            foreach (DataRow row in tagTable.Rows)
                            {
                                var itemData = new VariableTagItemData();
                                DataRowToTagItemData(itemData, row);
                                vTagNodeList.Add(itemData);
                                // Duplicate full names stay in the list, but the name table keeps
                                // the first row.
                                if (!vTagNodeDic.ContainsKey(itemData.Name))
                                {
                                    vTagNodeDic.Add(itemData.Name, itemData);
                                }
                            }
                            variableTagList.Add(Guid.Parse(mapping.DeviceId), vTagNodeList);
                            variableTagNameDic.Add(Guid.Parse(mapping.DeviceId), vTagNodeDic);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Generate Variable Tag List Cache: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
            // Runs even after an exception, so the mappings read before the failure still replace
            // the old caches.
            BuildVariableTagDic = variableTagNameDic;
            cacheVariableTagList = variableTagList;
        }

        /// <summary>
        /// Clears every cache of the device, then rebuilds its leaf list and name table from the
        /// leaf nodes just written. If no leaves remain, the device stays absent from both caches.
        /// </summary>
        private void UpdateVariableTagListCache(Guid deviceId, List<VariableTagNodeInfo> tagNodeList)
        {
            try
            {
                RemoveVariableTagCache(deviceId);

                // The Distinct step uses VariableTagDataCacheComparer, so which nodes count as
                // duplicates depends on that comparer.
                var leafNodeList = tagNodeList.FindAll(x => x.IsLeafNode).Distinct(new VariableTagDataCacheComparer());
                if (leafNodeList.Count() > 0)
                {
                    var vTagNodeList = new List<VariableTagItemData>();
                    var vTagNodeDic = new Dictionary<string, VariableTagItemData>();
                    foreach (var node in leafNodeList)
                    {
                        var itemData = new VariableTagItemData()
                        {
                            DataType = node.DataType,
                            Name = node.FullName,
                            IsArray = node.IsArray,
                            Start = node.ArrStart,
                            End = node.ArrEnd,
                            NodeId = node.Id
                        };
                        vTagNodeList.Add(itemData);
                        if (!vTagNodeDic.ContainsKey(node.FullName))
                        {
                            vTagNodeDic.Add(node.FullName, itemData);
                        }
                    }
                    BuildVariableTagDic.Add(deviceId, vTagNodeDic);
                    cacheVariableTagList.Add(deviceId, vTagNodeList);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Update Variable Tag List Cache: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Removes the device's "{deviceId}.ag" file from the project's link folder if it is there.
        /// </summary>
        private void DeleteAgLinkFileFromProject(Guid deviceId)
        {
            var agFileName = string.Format("{0}.ag", deviceId);
            var destAgFilePath = System.IO.Path.Combine(currentProject.ProjectInformation.ProjectDirectory, VariableTagUtil.AgLinkFileDirName, agFileName);
            if (File.Exists(destAgFilePath))
            {
                File.Delete(destAgFilePath);
            }
        }

        /// <summary>
        /// Moves "{deviceId}.ag" from the staging folder into the project's link folder,
        /// overwriting any older copy. Nothing happens if the device has no staged file.
        /// </summary>
        private void SyncAgLinkFileToProject(Guid deviceId)
        {
            if (Directory.Exists(AgLinkFileDir))
            {
                var agFileName = string.Format("{0}.ag", deviceId);
                var sourceAgFilePath = System.IO.Path.Combine(AgLinkFileDir, agFileName);
                var destAgFilePath = System.IO.Path.Combine(currentProject.ProjectInformation.ProjectDirectory, VariableTagUtil.AgLinkFileDirName, agFileName);
                if (File.Exists(sourceAgFilePath))
                {
                    // The copy overwrites and the staged copy is then deleted, so a later save
                    // does not copy the same file again.
                    File.Copy(sourceAgFilePath, destAgFilePath, true);
                    File.Delete(sourceAgFilePath);
                }
            }
        }

        /// <summary>
        /// 將CSV格式的標籤迁移为字典表格式
        /// </summary>
        /// <param name="port"></param>
        private void MigrateVariableTagsFromCSV(int port, string targetUICSV, bool saveToDB)
        {
            // Maps the port back to its device. The CSV is parsed into nodes only when a device is
            // found; otherwise the call does nothing. The nodes are then passed to
            // ImportVariableTags with the caller's saveToDB.
            try
            {
                var deviceId = currentProject.Services.DeviceService.GetDeviceIdByPort(port);
                if (deviceId != Guid.Empty)
                {
                    var vTagNodeList = GetVariableTagNodeListFromCsv(targetUICSV, deviceId);
                    ImportVariableTags(deviceId, vTagNodeList, saveToDB);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Migrate Tags From CSV: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Stamps mapId on every node and copies stored comments onto nodes whose full name and
        /// array index match.
        /// </summary>
        private void MergeVariableTagNodeComments(string mapId, List<VariableTagNodeInfo> tagNodeList)
        {
            try
            {
                var tagNameCommentsDic = VariableTagDAL.GetTagFullNameCommentDictionaryByMapId(mapId);
                if (tagNameCommentsDic?.Count > 0)
                {
                    tagNodeList.ForEach(nodeInfo =>
                    {
                        nodeInfo.MapId = mapId;
                        // The key joins the full name and the array index with "==". For example,
                        // FullName "S.Buf[2]" with ArrIndex 2 gives "S.Buf[2]==2", which must
                        // match the key format of GetTagFullNameCommentDictionaryByMapId.
                        var dictKey = string.Format("{0}=={1}", nodeInfo.FullName, nodeInfo.ArrIndex);
                        if (tagNameCommentsDic.ContainsKey(dictKey))
                        {
                            nodeInfo.Comments = tagNameCommentsDic[dictKey];
                        }
                    });
                }
                else
                {
                    tagNodeList.ForEach(nodeInfo =>
                    {
                        nodeInfo.MapId = mapId;
                    });
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Merge Variable Tag Node Comments: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Replaces all stored nodes under the mapping with the list. When asked, it also moves the
        /// staged link file, then records the table info and rebuilds the device's leaf caches. A
        /// failure partway leaves earlier steps done, so the old nodes may already be gone.
        /// </summary>
        private void InsertVariableTagNodeList(string mapId, Guid deviceId, List<VariableTagNodeInfo> tagNodeList, bool isAgLinkDevice = true)
        {
            try
            {
                // Deleting before inserting makes the write a full replacement; nodes missing from
                // the list disappear.
                VariableTagDAL.DeleteTagNodesByMapId(mapId);

                if (tagNodeList.Count > 0)
                {
                    VariableTagDAL.BulkInsertTagNodes(tagNodeList);
                }
                if (isAgLinkDevice)
                {
                    SyncAgLinkFileToProject(deviceId);
                }

                FSTablesInfoDAL.InsertOrUpdateFSTablesInfo($"VariableTagNodeInfo_{deviceId}");
                UpdateVariableTagListCache(deviceId, tagNodeList);
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Bulk Insert Variable Tag Node List: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Reads every record of the CSV file as UTF-8 into a list. It returns null, not an empty
        /// list, after reporting a read failure.
        /// </summary>
        private List<T> ReadCsvFileRows<T>(string @file) where T: class
        {
            try
            {
                using (var reader = new StreamReader(file, Encoding.UTF8))
                using (var csv = new CsvHelper.CsvReader(reader))
                {
                    return csv.GetRecords<T>().ToList(); 
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Read Csv File Rows: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns a wrapper node for the device's branch-only tree, filtered by address type. The
        /// wrapper holds a synthetic root named "Tags" whose children are the level-1 branches.
        /// Trees are cached per device and filter. An empty wrapper comes back for an empty id,
        /// when there is no data or after an error, and is not cached.
        /// </summary>
        public VariableTagTreeNode LoadVariableTagTreeNodes(Guid deviceId, AddressType? addressType, bool clearNodeSelectedStatus)
        {
            var treeNode = new VariableTagTreeNode();
            try
            {
                if (deviceId != Guid.Empty)
                {
                    if (!cacheVariableTagTreeNode.ContainsKey(deviceId))
                    {
                        cacheVariableTagTreeNode.Add(deviceId, new Dictionary<int, VariableTagTreeNode>());
                    }
                    // Maps the filter to a cache slot: Bit goes to 1, any other type to 2 and null
                    // to 3, matching the three lists of GetAddressTypeList.
                    int idx = addressType != null && addressType == AddressType.Bit ? 1 : 2;
                    if(addressType==null)
                    {
                        idx = 3;
                    }
                    // Only a cache miss hits the database, behind an indeterminate wait dialog.
                    if (!cacheVariableTagTreeNode[deviceId].ContainsKey(idx))
                    {
                        using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Fs.ShowDialog.LoadDataMessage}")))
                        {
                            monitor.Progress = double.NaN;
                            var tagNodeInfoDic = VariableTagDAL.GetNodeTagListByDeviceId(deviceId.ToString(), GetAddressTypeList(addressType), RootNodeId);

                            if (tagNodeInfoDic?.Count > 0)
                            {
                                var rootNode = new VariableTagTreeNode(RootNodeId, RootNodeName, 0);
                                treeNode.AddChild(rootNode);
                                // The result is keyed by level and then by parent id. Level-1
                                // nodes hang under RootNodeId, and GenerateVariableTagTreeNodes
                                // descends from there.
                                if (tagNodeInfoDic[1].ContainsKey(RootNodeId))
                                {
                                    foreach (var node in tagNodeInfoDic[1][RootNodeId])
                                    {
                                        // Leaves are left out of the tree.
                                        // GetVariableTagListByParentId lists them separately for a
                                        // selected branch.
                                        if (!node.IsLeafNode)
                                        {
                                            var tempNode = new VariableTagTreeNode(node.Id, node.Name, node.IsArray, node.ArrStart, node.ArrEnd, node.Comments, node.Level);
                                            rootNode.AddChild(tempNode);
                                            GenerateVariableTagTreeNodes(tempNode, tagNodeInfoDic);
                                        }
                                    }

                                    rootNode.Expand();
                                    // Cached only when level 1 had children under the root. A tree
                                    // that ends up empty is rebuilt on the next call.
                                    cacheVariableTagTreeNode[deviceId].Add(idx, treeNode);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The cached tree is shared between callers, so clearing the selection
                        // here affects every holder of the tree.
                        treeNode = cacheVariableTagTreeNode[deviceId][idx];
                        if (clearNodeSelectedStatus)
                        {
                            treeNode.ClearSelectedStatus();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Load Variable Tag Tree: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }

            return treeNode;
        }

        /// <summary>
        /// Lists the direct children, branches and leaves, of one node for the device, filtered by
        /// address type. A null device or an error gives an empty list.
        /// </summary>
        public List<VariableTagListItem> GetVariableTagListByParentId(string parentId, Guid? deviceId, AddressType? addressType)
        {
            var tagInfoList = new List<VariableTagListItem>();

            try
            {
                if (deviceId != null)
                {
                    DataTable tagTable = null;
                    var addressTypeList = GetAddressTypeList(addressType);
                    // The root has its own query because top-level rows are looked up by device
                    // rather than by a parent id.
                    if (parentId == RootNodeId)
                    {
                        tagTable = VariableTagDAL.GetRootTagItemsTableByDeviceId(deviceId.Value.ToString(), addressTypeList);
                    }
                    else
                    {
                        tagTable = VariableTagDAL.GetTagItemsTableByParentId(parentId, deviceId.Value.ToString(), addressTypeList);
                    }

                    if (tagTable != null && tagTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in tagTable.Rows)
                        {
                            var item = new VariableTagListItem();
                            DataRowToTagItem(item, row);
                            tagInfoList.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Get Variable Tag List By ParentId: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }

            return tagInfoList;
        }

        /// <summary>
        /// Lists the device's tag items for a name under the address-type filter. The matching rule
        /// lives in GetTagItemsTableByTagName.
        /// </summary>
        public List<VariableTagListItem> GetVariableTagListByTagName(string tagName, Guid? deviceId, AddressType? addressType)
        {
            var tagInfoList = new List<VariableTagListItem>();

            try
            {
                if (deviceId != null)
                {
                    DataTable tagTable = null;
                    var addressTypeList = GetAddressTypeList(addressType);
                    {
                        tagTable = VariableTagDAL.GetTagItemsTableByTagName(tagName, deviceId.ToString(), addressTypeList);
                    }

                    if (tagTable != null && tagTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in tagTable.Rows)
                        {
                            var item = new VariableTagListItem();
                            DataRowToTagItem(item, row);
                            tagInfoList.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Get Variable Tag List By tagName: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }

            return tagInfoList;
        }

        /// <summary>
        /// Writes edited comments to the database in one bulk call, keyed by item Id, and then
        /// copies them onto the matching nodes of the given tree.
        /// </summary>
        public void SaveVariableTagComments(List<VariableTagListItem> changedList, VariableTagTreeNode treeNode)
        {
            try
            {
                if (changedList?.Count > 0)
                {
                    var commentsDic = new Dictionary<string, string>();
                    foreach (var item in changedList)
                    {
                        // Ids must be unique. A repeated Id makes Add throw, which is reported
                        // before any database update.
                        commentsDic.Add(item.Id, item.Comments);
                    }
                    VariableTagDAL.BulkUpdateTagComments(commentsDic);
                    UpdateTreeNodeComments(commentsDic, treeNode);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Save Variable Tag Comments List: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Walks the tree depth first and sets comments on nodes whose TagId is in the dictionary.
        /// It removes each entry it uses, so the dictionary shrinks and the walk stops once it is
        /// empty. The caller's dictionary ends up without the ids that were found.
        /// </summary>
        protected void UpdateTreeNodeComments(Dictionary<string, string> commentsDic, VariableTagTreeNode treeNode)
        {
            if (commentsDic.Count == 0) return;// A fast logical shortcut
            if (treeNode != null && treeNode.Children.Count > 0)
            {
                foreach (var node in treeNode.Children)
                {
                    var treeItem = node as VariableTagTreeNode;
                    if (treeItem != null)
                    {
                        if (commentsDic.Count == 0) return; // A fast logical shortcut
                        // A matched node is not descended into, so a descendant of that node whose
                        // id is also in the dictionary keeps its old comment.
                        if (commentsDic.ContainsKey(treeItem.TagId))
                        {
                            treeItem.Comments = commentsDic[treeItem.TagId];
                            commentsDic.Remove(treeItem.TagId);
                        }
                        else
                            UpdateTreeNodeComments(commentsDic, treeItem);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the branch children of parentNode from the level and parent-id lookup, then
        /// recurses one level deeper for each child. Leaves are skipped. The recursion ends when a
        /// level or parent has no entry.
        /// </summary>
        private void GenerateVariableTagTreeNodes(VariableTagTreeNode parentNode, Dictionary<int, Dictionary<string, List<VariableTagNodeInfo>>> tagInfoDic)
        {
            var level = parentNode.Level + 1;
            if (tagInfoDic.ContainsKey(level) && tagInfoDic[level].ContainsKey(parentNode.TagId))
            {
                foreach (var node in tagInfoDic[level][parentNode.TagId])
                {
                    if (!node.IsLeafNode)
                    {
                        var tempNode = new VariableTagTreeNode(node.Id, node.Name, node.IsArray, node.ArrStart, node.ArrEnd, node.Comments, node.Level);
                        parentNode.AddChild(tempNode);
                        GenerateVariableTagTreeNodes(tempNode, tagInfoDic);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a list row into an item, turning DBNull into "" or false. Array bounds and the
        /// index are read only for array rows.
        /// </summary>
        private static void DataRowToTagItem(VariableTagListItem info, DataRow row)
        {
            info.Id = !row.IsNull("Id") ? row["Id"].ToString() : "";
            info.Name = !row.IsNull("Name") ? row["Name"].ToString() : "";
            info.FullName = !row.IsNull("FullName") ? row["FullName"].ToString() : "";
            info.DataType = !row.IsNull("DataType") ? row["DataType"].ToString() : "";
            info.IsLeafNode = !row.IsNull("IsLeafNode") ? Convert.ToBoolean(row["IsLeafNode"]) : false;
            info.IsArray = !row.IsNull("IsArray") ? Convert.ToBoolean(row["IsArray"]) : false;
            if (info.IsArray)
            {
                info.Start = Convert.ToInt32(row["ArrStart"]);
                info.End = Convert.ToInt32(row["ArrEnd"]);
                info.Index = Convert.ToInt32(row["ArrIndex"]);
                if (!info.IsLeafNode)
                {
                    // Array branches show their upper bound in the name. For example, Name "Buf"
                    // with End 9 is shown as "Buf[9]"; leaf elements keep their own names.
                    info.Name += String.Format("[{0}]", info.End);
                }
            }
            info.Comments = !row.IsNull("Comments") ? row["Comments"].ToString() : "";
        }

        #region 变量导入相关方法

        /// <summary>
        /// Builds the flag values a query should accept. Bit gives {1, 3}, any other type gives {2,
        /// 3} and null gives {1, 2, 3}. AddressBoth is included in both filtered lists, so a branch
        /// with both kinds of leaves appears in either view.
        /// </summary>
        protected List<int> GetAddressTypeList(AddressType? addressType)
        {
            if (addressType == null)
            {
                return new List<int>() { AddressBit, AddressWord, AddressBoth };
            }
            else if (addressType == AddressType.Bit)
            {
                return new List<int>() { AddressBit, AddressBoth };
            }
            else
            {
                return new List<int>() { AddressWord, AddressBoth };
            }
        }

        /// <summary>
        /// Reads the converter's "_ui" CSV and turns its rows into branch and leaf nodes, using the
        /// device's register names to classify data types. A read failure leaves the row list
        /// empty. An empty type map gives an empty node list.
        /// </summary>
        private List<VariableTagNodeInfo> GetVariableTagNodeListFromCsv(string file, Guid deviceId)
        {
            var tagNodeList = new List<VariableTagNodeInfo>();
            var tagDetailList = new List<VariableTagDetailForCsv>();
            try
            {
                using (var reader = new StreamReader(file, Encoding.UTF8))
                using (var csv = new CsvHelper.CsvReader(reader))
                {
                    tagDetailList = csv.GetRecords<VariableTagDetailForCsv>().ToList();
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Load Variable Tag Items From Csv: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }

            try
            {
                var typeNameDic = GetAddressTypeNameDictionary(deviceId);
                if (typeNameDic?.Count > 0)
                {
                    ConvertVarriableTagToNodeList(tagDetailList, tagNodeList, typeNameDic);
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Failed To Convert Varriable Tag To Node List: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }

            // Sorting by Level puts parents before children, and ThenBy ArrIndex orders sibling
            // array elements. LINQ's OrderBy is stable, so ties keep the order in which the nodes
            // were built.
            return tagNodeList.OrderBy(x => x.Level).ThenBy(x => x.ArrIndex).ToList();
        }

        /// <summary>
        /// Leaf nodes go into treeNodeList while the rows are processed. The shared branch
        /// dictionary gathers branches so that rows with a common prefix reuse them, and the
        /// branches are appended at the end.
        /// </summary>
        private void ConvertVarriableTagToNodeList(List<VariableTagDetailForCsv> tagDetailList,
            List<VariableTagNodeInfo> treeNodeList, Dictionary<string, int> typeNameDic)
        {
            var branchNodeDic = new Dictionary<int, Dictionary<string, VariableTagNodeInfo>>();
            // Rows with the same name, array flag and index are reduced to the first one, so a
            // repeated element becomes one leaf.
            tagDetailList = tagDetailList.GroupBy(p => new { p.Name, p.IsArray, p.Index }).Select(
                    g => g.First()).ToList();

            foreach (var tagDetail in tagDetailList)
            {
                // Rows whose data type is not a bit or word register of the device are dropped.
                // The lookup ignores case because of the comparer of the type map.
                if (typeNameDic.ContainsKey(tagDetail.DataType))
                {
                    GenerateVariableTagNodeList(tagDetail, treeNodeList, branchNodeDic, typeNameDic[tagDetail.DataType]);
                }
            }
            foreach (var nodeDic in branchNodeDic.Values)
            {
                treeNodeList.AddRange(nodeDic.Values.ToList());
            }
        }

        /// <summary>
        /// Builds a case-insensitive map from register name to address flag. Width 0 maps to bit
        /// (1), and Word, DWord and QWord map to word (2). Registers of other widths are left out.
        /// Bit registers are added first, so a name listed both ways stays a bit register.
        /// </summary>
        public Dictionary<string, int> GetAddressTypeNameDictionary(Guid deviceId)
        {
            var typeNameDic = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            try
            {
                if (deviceId != Guid.Empty)
                {
                    var plcId = currentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
                    if (plcId != null)
                    {
                        var regInfoList = currentProject.Services.DeviceService.GetRegInfosByDeviceId((int)plcId).ToList();
                        if (regInfoList?.Count > 0)
                        {
                            // AddressWidth is compared with the literal 0, which in C# matches the
                            // enum member whose value is zero.
                            regInfoList.Where(t => t.AddressWidth == 0).Select(x => x.Name)
                                .ToList()?.ForEach(x =>
                                {
                                    if (!typeNameDic.ContainsKey(x))
                                    {
                                        typeNameDic.Add(x, VariableTagManager.AddressBit);
                                    }
                                });
                            regInfoList.Where(t => t.AddressWidth == AddressWidthType.Word || t.AddressWidth == AddressWidthType.DWord ||
                                           t.AddressWidth == AddressWidthType.QWord).Select(x => x.Name)
                                .ToList()?.ForEach(x =>
                                {
                                    if (!typeNameDic.ContainsKey(x))
                                    {
                                        typeNameDic.Add(x, VariableTagManager.AddressWord);
                                    }
                                });


                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Get Address Type Name List Exception: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
            return typeNameDic;
        }

        /// <summary>
        /// Maps each register of the device to itself, keyed by its OpcUaAlias or by its Name when
        /// the alias is empty, ignoring case. A repeated key makes Add throw; the error is reported
        /// and the map is returned with the registers added before that point.
        /// </summary>
        public Dictionary<string, IRegister> GetOPCUAAddressTypeNameDictionary(Guid deviceId)
        {
            var typeNameDic = new Dictionary<string, IRegister>(StringComparer.InvariantCultureIgnoreCase);
            try
            {
                if (deviceId != Guid.Empty)
                {
                    var plcId = currentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
                    if (plcId != null)
                    {
                        var regInfoList = currentProject.Services.DeviceService.GetRegInfosByDeviceId((int)plcId).ToList();
                        if (regInfoList?.Count > 0)
                        {
                            regInfoList.ForEach(x =>
                            {
                                typeNameDic.Add(string.IsNullOrEmpty(x.OpcUaAlias) ? x.Name : x.OpcUaAlias, x);
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LoggingService.Error("Get Address Type Name List Exception: " + e);
                ICSharpCode.Core.MessageService.ShowError(e.Message);
            }
            return typeNameDic;
        }

        /// <summary>
        /// Finds the device's register whose Name equals the data type text exactly, with case
        /// counting, unlike the type maps above. The register list is loaded once per device and
        /// cached, but only when it is not empty. Returns null for an empty device id or no match.
        /// </summary>
        public IRegisterInfo GetRegisterByVariableTagItemDataType(Guid deviceId, string dataTypeStr)
        {
            IRegisterInfo info = null;

            if (deviceId.IsEmpty() == false)
            {
                List<IRegisterInfo> regInfoList = null;
                if (cacheRegisterInfoDic.ContainsKey(deviceId))
                {
                    regInfoList = cacheRegisterInfoDic[deviceId];
                }
                else
                {
                    var plcId = currentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
                    if (plcId != null)
                    {
                        regInfoList = currentProject.Services.DeviceService.GetRegInfosByDeviceId((int)plcId).ToList();
                        if (regInfoList != null && regInfoList.Count > 0)
                        {
                            cacheRegisterInfoDic.Add(deviceId, regInfoList);
                        }
                    }
                }

                if (regInfoList != null && regInfoList.Count > 0)
                {
                    info = regInfoList.FirstOrDefault(regInfoItem => regInfoItem.Name == dataTypeStr);
                }
            }
            return info;
        }

        /// <summary>
        /// Returns the Ethernet configuration of the PLC id linked to the device, or null when the
        /// device id is empty or has no PLC id.
        /// </summary>
        public EthernetPLCConfig GetEthernetPLCConfig(Guid deviceId)
        {
            EthernetPLCConfig config = null;

            if (deviceId != Guid.Empty)
            {
                var plcId = currentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId);
                if (plcId != null)
                {
                    config = PLCConfigManager.GetEthernetPLCConfig((int)plcId);
                }
            }
            return config;
        }

        /// <summary>
        /// Splits one CSV tag name on dots and walks the segments, keeping a cursor, parentNode, at
        /// the branch the next segment belongs under. Each handler moves the cursor down through
        /// Update. Segments with brackets go to the array handler. Empty segments, as in "A..B",
        /// are skipped.
        /// </summary>
        private void GenerateVariableTagNodeList(VariableTagDetailForCsv tagDetail,
            List<VariableTagNodeInfo> leafNodeList, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic, int addressType)
        {
            if (!string.IsNullOrEmpty(tagDetail?.Name))
            {
                var strName = tagDetail.Name;
                // A leading dot would give an empty first segment and lose the dot. It is swapped
                // for VariableTagUtil.TempPrefixDot before the split and restored on segment 0.
                // For example, ".G.X" yields the first segment ".G". TrimStart removes every
                // leading dot, so "..G" also becomes ".G".
                if (strName.StartsWith("."))
                    strName = VariableTagUtil.TempPrefixDot + strName.TrimStart('.');
                string[] nameArray = strName.Split(new char[] { '.' });
                var parentNode = new TagNodeInfo();
                for (int i = 0; i < nameArray.Length; i++)
                {
                    var nameSegment = nameArray[i];
                    if (!string.IsNullOrEmpty(nameSegment))
                    {
                        if (i == 0)
                            nameSegment = nameSegment.Replace(VariableTagUtil.TempPrefixDot, ".");
                        bool isLastSegment = (i == nameArray.Length - 1);
                        if (nameSegment.Contains("[") && nameSegment.Contains("]"))
                        {
                            HandleArrayTagNode(nameSegment, isLastSegment, tagDetail, leafNodeList, parentNode, branchNodeDic, addressType);
                        }
                        else
                        {
                            HandleTagNode(nameSegment, isLastSegment, tagDetail, leafNodeList, parentNode, branchNodeDic, addressType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a segment such as "Buf[3]". The array branch "Buf" is split from its last
        /// bracket group "[3]", and the branch is then reused or created under the cursor. An
        /// element branch "[3]" follows under it, or, when this is the last segment,
        /// HandleLastSegmentTagNode creates the leaf.
        /// </summary>
        private void HandleArrayTagNode(string nameSegment, bool isLastSegment, VariableTagDetailForCsv tagDetail,
            List<VariableTagNodeInfo> leafNodeList, TagNodeInfo parentNode, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic, int addressType)
        {
            var strIndex = nameSegment.LastIndexOf("[");
            var name = nameSegment.Substring(0, strIndex);
            var temp = nameSegment.Substring(strIndex);
            // Only the last group is parsed. "M[1][2]" gives the name "M[1]" and index 2. A group
            // that does not parse as an integer, such as "[1:2]", gives 0.
            int.TryParse(temp.TrimStart('[').TrimEnd(']'), out int arrEnd);
            var tempNodeInfo = GetMatchedBranchNode(parentNode.Level, parentNode.Id, name, branchNodeDic);

            if (tempNodeInfo != null)
            {
                // Reusing the branch ORs in the new address type and raises ArrEnd to the largest
                // index seen. For example, rows "S.Buf[0].X" and "S.Buf[2].X" leave Buf with
                // ArrEnd 2.
                tempNodeInfo.AddressType = tempNodeInfo.AddressType | addressType;
                if (tempNodeInfo.ArrEnd < arrEnd)
                    tempNodeInfo.ArrEnd = arrEnd; //取大的

                parentNode.Update(tempNodeInfo.Id, tempNodeInfo.FullName, tempNodeInfo.Level);
                if (isLastSegment)
                {
                    HandleLastSegmentTagNode(temp, tagDetail, leafNodeList, parentNode, branchNodeDic, addressType);
                }
                else
                {
                    // The element branch is looked up under the array branch the cursor now points
                    // at. Its FullName joins the bracket group to the array's name without a dot,
                    // as in "S.Buf[2]".
                    var childNode = GetMatchedBranchNode(parentNode.Level, parentNode.Id, temp, branchNodeDic);
                    if (childNode == null)
                    {
                        var strFullName = string.Format("{0}{1}", tempNodeInfo.FullName, temp);
                        var childtNodeInfo = new VariableTagNodeInfo(tempNodeInfo.Id, temp, strFullName, addressType, tempNodeInfo.Level + 1, tagDetail.Comments);
                        childtNodeInfo.ArrIndex = arrEnd;
                        InsertIntoBranchNodeDictionary(childtNodeInfo, branchNodeDic);
                        parentNode.Update(childtNodeInfo.Id, childtNodeInfo.FullName, childtNodeInfo.Level);
                    }
                    else
                    {
                        childNode.AddressType = childNode.AddressType | addressType;
                        parentNode.Update(childNode.Id, childNode.FullName, childNode.Level);
                    }
                }
            }
            else
            {
                // A new array branch starts with ArrEnd equal to this row's index. Later rows can
                // raise it through the reuse path above.
                var fullName = string.IsNullOrEmpty(parentNode.FullName) ? name : string.Format("{0}.{1}", parentNode.FullName, name);
                var nodeInfo = new VariableTagNodeInfo(parentNode.Id, name, fullName, addressType, parentNode.Level + 1, tagDetail.Comments);
                nodeInfo.IsArray = true;
                nodeInfo.ArrEnd = arrEnd;
                InsertIntoBranchNodeDictionary(nodeInfo, branchNodeDic);
                parentNode.Update(nodeInfo.Id, nodeInfo.FullName, nodeInfo.Level);

                if (isLastSegment)
                {
                    HandleLastSegmentTagNode(temp, tagDetail, leafNodeList, parentNode, branchNodeDic, addressType);
                }
                else
                {
                    fullName = String.Format("{0}{1}", nodeInfo.FullName, temp);
                    var childNodeInfo = new VariableTagNodeInfo(nodeInfo.Id, temp, fullName, addressType, nodeInfo.Level + 1, tagDetail.Comments);
                    childNodeInfo.ArrIndex = arrEnd;
                    InsertIntoBranchNodeDictionary(childNodeInfo, branchNodeDic);
                    parentNode.Update(childNodeInfo.Id, childNodeInfo.FullName, childNodeInfo.Level);
                }
            }
        }

        /// <summary>
        /// The last segment becomes a leaf through HandleLastSegmentTagNode. An inner segment
        /// reuses the branch of the same name under the cursor, ORing in the address type, or
        /// creates it. Either way the cursor moves onto that branch.
        /// </summary>
        private void HandleTagNode(string nameSegment, bool isLeafNode, VariableTagDetailForCsv tagDetail,
            List<VariableTagNodeInfo> leafNodeList, TagNodeInfo parentNode, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic, int addressType)
        {
            if (isLeafNode)
            {
                HandleLastSegmentTagNode(nameSegment, tagDetail, leafNodeList, parentNode, branchNodeDic, addressType);
            }
            else
            {
                var matchedBranchNode = GetMatchedBranchNode(parentNode.Level, parentNode.Id, nameSegment, branchNodeDic);
                if (matchedBranchNode == null)
                {
                    var fullName = string.IsNullOrEmpty(parentNode.FullName) ? nameSegment : string.Format("{0}.{1}", parentNode.FullName, nameSegment);
                    var childNode = new VariableTagNodeInfo(parentNode.Id, nameSegment, fullName, addressType, parentNode.Level + 1, tagDetail.Comments);
                    InsertIntoBranchNodeDictionary(childNode, branchNodeDic);
                    parentNode.Update(childNode.Id, childNode.FullName, childNode.Level);
                }
                else
                {
                    matchedBranchNode.AddressType = matchedBranchNode.AddressType | addressType;
                    parentNode.Update(matchedBranchNode.Id, matchedBranchNode.FullName, matchedBranchNode.Level);
                }
            }
        }

        /// <summary>
        /// Branches are keyed by level and then by "{ParentId}_{Name}", so equal names under
        /// different parents or at different levels stay separate. Callers look the key up with
        /// GetMatchedBranchNode before inserting.
        /// </summary>
        private void InsertIntoBranchNodeDictionary(VariableTagNodeInfo branchNodeInfo, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic)
        {
            var dictKey = string.Format("{0}_{1}", branchNodeInfo.ParentId, branchNodeInfo.Name);
            if (branchNodeDic.ContainsKey(branchNodeInfo.Level))
            {
                branchNodeDic[branchNodeInfo.Level].Add(dictKey, branchNodeInfo);
            }
            else
            {
                var nodeDic = new Dictionary<string, VariableTagNodeInfo>();
                nodeDic.Add(dictKey, branchNodeInfo);
                branchNodeDic.Add(branchNodeInfo.Level, nodeDic);
            }
        }

        /// <summary>
        /// Looks one level below the cursor for a branch with this parent and name, using the key
        /// format of InsertIntoBranchNodeDictionary. Returns null when there is none.
        /// </summary>
        private VariableTagNodeInfo GetMatchedBranchNode(int parentLevel, string parentId, string nameSegment, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic)
        {
            VariableTagNodeInfo tempNodeInfo = null;
            var nodeLevel = parentLevel + 1;
            if (branchNodeDic.ContainsKey(nodeLevel))
            {
                var dictkey = string.Format("{0}_{1}", parentId, nameSegment);
                if (branchNodeDic[nodeLevel].ContainsKey(dictkey))
                {
                    tempNodeInfo = branchNodeDic[nodeLevel][dictkey];
                }
            }
            return tempNodeInfo;
        }

        /// <summary>
        /// A scalar row becomes one leaf under the cursor. An array row becomes an array branch
        /// named after the segment, created or reused, with a leaf "[Index]" under it for the row's
        /// element. Both leaves are given the whole CSV name, tagDetail.Name, rather than a name
        /// built from the cursor.
        /// </summary>
        private void HandleLastSegmentTagNode(string nameSegment, VariableTagDetailForCsv tagDetail,
            List<VariableTagNodeInfo> leafNodeList, TagNodeInfo parentNode, Dictionary<int, Dictionary<string, VariableTagNodeInfo>> branchNodeDic, int addressType)
        {
            if (!tagDetail.IsArray)
            {
                var leafNodeInfo = new VariableTagNodeInfo(parentNode.Id, nameSegment, tagDetail.Name, tagDetail.DataType,
                    addressType, tagDetail.Comments, parentNode.Level + 1, true, false, 0, 0, 0);
                leafNodeList.Add(leafNodeInfo);
            }
            else
            {
                // Each element of an array arrives as its own row. The first row creates the
                // branch with that row's End and DataType, and later rows only add their address
                // type to it.
                var matchedBranchNode = GetMatchedBranchNode(parentNode.Level, parentNode.Id, nameSegment, branchNodeDic);
                if (matchedBranchNode == null)
                {
                    var arrParent = new VariableTagNodeInfo(parentNode.Id, nameSegment, tagDetail.Name
                        , addressType, parentNode.Level + 1, tagDetail.Comments)
                    {
                        IsArray = true,
                        ArrEnd = tagDetail.End,
                        DataType = tagDetail.DataType
                    };
                    InsertIntoBranchNodeDictionary(arrParent, branchNodeDic);
                    parentNode.Update(arrParent.Id, arrParent.FullName, arrParent.Level);
                }
                else
                {
                    matchedBranchNode.AddressType = matchedBranchNode.AddressType | addressType;
                    parentNode.Update(matchedBranchNode.Id, matchedBranchNode.FullName, matchedBranchNode.Level);
                }
                var arrStart = tagDetail.Start;
                var arrEnd = tagDetail.End;
                var arrIndex = tagDetail.Index;
                // The leaf is named after the row's Index, for example "[4]". Start, End and Index
                // are copied from the row unchanged.
                var name = string.Format("[{0}]", tagDetail.Index);
                var leafArrNodeInfo = new VariableTagNodeInfo(parentNode.Id, name, tagDetail.Name, tagDetail.DataType,
                    addressType, tagDetail.Comments, parentNode.Level + 1, true, true, arrStart, arrEnd, arrIndex);
                leafNodeList.Add(leafArrNodeInfo);
            }
        }

        #endregion 变量导入相关方法

        /// <summary>
        /// Uses the shared driver-ID pattern: the ID defaults to 0 and is checked against the
        /// driver list.
        /// </summary>
        public bool IsABCompactVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.ABCompactVariableTagDriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// deviceId must not be null, because casting a null Guid? to Guid throws
        /// InvalidOperationException before any lookup.
        /// </summary>
        public bool IsInovanceVariableTag(Guid? deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId((Guid)deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.InovanceVariableTagDriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// Also needs a non-null deviceId. code starts as "0" and becomes "8270" when the driver is
        /// in the serial list or "8276" when it is in the Ethernet list. The serial list is checked
        /// first, so an ID in both lists gets "8270".
        /// </summary>
        public bool IsVEICHIVC5VariableTag(Guid? deviceId, ref string code)
        {
            code = "0";
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId((Guid)deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.VEICHIVC5DriverIdsSerial.Contains(driverId))
            {
                code = "8270";
                return true;
            }

            if (VariableTagUtil.VEICHIVC5DriverIdsEthernet.Contains(driverId))
            {
                code = "8276";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same driver-ID check, against the list of this driver family. A missing device tests ID
        /// 0.
        /// </summary>
        public bool IsOmronVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.OmronVariableTagDriverIds.Contains(driverId))
                return true;
            return false;
        }

        public bool IsKEYENCEVariableKV8000Tag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.KEYENCEKV8000DriverIds.Contains(driverId))
                return true;
            return false;
        }

        public bool IsKEYENCEVariableKVX520Tag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.KEYENCEKVX520DriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// Same driver-ID check, against VariableTagUtil.IconCipDriverIds.
        /// </summary>
        public bool IsIconCipTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }
            if (VariableTagUtil.IconCipDriverIds.Contains(driverId))
                return true;
            return false;
        }

        /// <summary>
        /// Despite the similar name, this differs from IsCodesys. It checks the driver ID against
        /// VariableTagUtil.CodeSysDriverIds instead of looking at the Ethernet configuration's
        /// GcodePath.
        /// </summary>
        public bool IsCodeSysVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.CodeSysDriverIds.Contains(driverId))
                return true;
            return false;
        }

        public bool IsINVTVariableTag(Guid deviceId)
        {
            var driverId = 0;
            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);
            if (device != null)
            {
                var deviceConfiguration = device.GetConfiguration();
                if (device != null && deviceConfiguration is PLCConfig)
                {
                    driverId = (deviceConfiguration as PLCConfig).ID;
                }
            }

            if (VariableTagUtil.INVTDriverIds.Contains(driverId))
                return true;
            return false;
        }
    }
}
