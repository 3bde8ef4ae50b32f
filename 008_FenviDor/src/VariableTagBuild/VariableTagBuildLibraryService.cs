/*
 * Answers lookup questions about variable tags, such as whether a name exists, its data type, its
 * address width and whether an index position is valid, and writes per-configuration tag CSV files
 * during a build. Each lookup checks VariableTagManagerV2.IsNewVariableTagDriver for the
 * configuration UUID and uses VariableTagManagerV2 when it is true, or VariableTagManager
 * otherwise. During a build, GetVariableTagIdByName and CacheTagNamesForIndexPosition fill
 * variableTagCache with numbered rows per configuration. GenerateVariableTagCsv then writes those
 * rows and appends IoT platform variables whose names are not already cached. Static dictionaries
 * (UsedTagNames, DataTypeNames, GeneratedTagItems) are shared by all instances, and DataTypeNames
 * must hold the configuration before its CSV is generated.
 */
using FenviDor.Build.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.VariableTag;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using FenviDor.DAL;
using Torvoto.Services;

namespace VariableTagBuild
{
    /// <summary>
    /// Combines the read-only tag lookups with the build-time cache and CSV writers, so one
    /// instance holds the cache that the lookups fill and the writers read.
    /// </summary>
    class VariableTagBuildLibraryService : FreezableService, kcgt134uLF2iu1nIswP.ControlSource, IReadonlyVariableTagService
    {
        /// <summary>
        /// Prefix of OPC UA ids for array sub-items; both CSV writers skip this prefix plus a
        /// GUID-length segment to read an end flag and the actual node id that follows.
        /// </summary>
        private const string OPCUA_ARRAY_SUB_ITEM = "NewArrayItem_";

        /// <summary>
        /// Resolved against the application base directory, one level up under data\dataTypes; held
        /// as object and turned into a string only when the file is loaded.
        /// </summary>
        private static readonly object tagDevicesCfgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\StructTagDevices.cfg");
        /// <summary>
        /// Static list of TagDevice elements, loaded on first use by IsVariableTagDevice; if the
        /// file has no TagDevices element it stays null and the file is read again on the next
        /// call.
        /// </summary>
        private static IEnumerable<XElement> tagDevices;
        /// <summary>
        /// Per configuration UUID, maps tag name to CSV row data; each insertion takes TagId =
        /// current count + 1, so ids run 1..n in insertion order.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> variableTagCache;
        /// <summary>
        /// Per configuration, names added by CacheTagNamesForIndexPosition; GetVariableTagIdByName
        /// removes a name only when that method itself adds the tag to the cache.
        /// </summary>
        public static Dictionary<Guid, Dictionary<string, string>> UsedTagNames;

        /// <summary>
        /// Keys are the configuration UUID string joined with the tag name; they mark pattern
        /// lookups already done so that repeats skip the manager query. SetVariableTagsCache
        /// empties this list.
        /// </summary>
        private List<string> cachedTagNamesList = new List<string>();

        /// <summary>
        /// Used only by the two CSV writers to log exceptions that they swallow.
        /// </summary>
        private ILoggingService logService;

        /// <summary>
        /// Device name per configuration, read by indexer in GenerateVariableTagCsv. In the cached
        /// branch a missing key throws out of that method; in the other branch the catch writes a
        /// header-only file instead.
        /// </summary>
        public static Dictionary<Guid, string> DataTypeNames = new Dictionary<Guid, string>();
        /// <summary>
        /// Rows written per configuration by both CSV writers; lists are extended, never replaced,
        /// so repeated generation for one configuration accumulates, and GenerateVariableTagCsv
        /// reports this count.
        /// </summary>
        public static Dictionary<Guid, List<VariableTagItemData>> GeneratedTagItems = new Dictionary<Guid, List<VariableTagItemData>>();
        /// <summary>
        /// Set from the current project's services on first use in GetAddressTypeByTagName; stored
        /// as object and cast to IDeviceService there.
        /// </summary>
        public static object DeviceService;

        #region API For TagDevicesCfg
        /// <summary>
        /// Returns false unless the current project exists and supports variable tags; the
        /// null-conditional chain compared with true turns a missing project into false.
        /// </summary>
        public bool IsVariableTagDevice(int a_deviceId)
        {
            if (FsProjectService.CurrentProject?.HMIInfo.HMIConfig.IsSupportVariableTag == true)
            {
                if (tagDevices == null)
                {
                    // Loads the configuration file once and caches the TagDevice elements in the
                    // static field for later calls.
                    var elem = XElement.Load(tagDevicesCfgPath.ToString());
                    tagDevices = GetTagDevices(elem);
                }
                // True when any TagDevice's Id attribute, parsed as int, equals the device id; a
                // null element list yields false.
                return tagDevices?.Any(t => int.Parse(t.Attribute("Id")?.Value) == a_deviceId)==true;
            }
            return false;
        }

        /// <summary>
        /// Expects the loaded root to contain a TagDevices child and returns its TagDevice
        /// children, or null when that child is absent.
        /// </summary>
        private IEnumerable<XElement> GetTagDevices(XElement a_element)
        {
            return a_element.Element("TagDevices")?.Elements("TagDevice");
        }
        #endregion

        #region API For DirectTagWindow
        /// <summary>
        /// A name exists when the lookup for the configuration's driver returns a non-null tag.
        /// </summary>
        public bool IsVariableTagNameExists(string a_variableTagName, Guid a_attachedDeviceCfgUUID) =>
            (VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_attachedDeviceCfgUUID) ?
                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(a_attachedDeviceCfgUUID, a_variableTagName) :
                VariableTagManager.Instance.GetVariableTagDataByTagName(a_attachedDeviceCfgUUID, a_variableTagName)) != null;

        /// <summary>
        /// Gets the tag's data type name, finds the PLC behind this device configuration, then
        /// takes the AddressWidth of the first register whose Name equals that data type. The PLC
        /// id must be present and a matching register must exist, otherwise .Value or First throws.
        /// </summary>
        public AddressWidthType GetAddressTypeByTagName(string a_tagName, Guid a_cfgUUID)
        {
            string dataMemberType = GetTagDataTypeByTagName(a_tagName, a_cfgUUID);
            if (DeviceService == null)
            {
                DeviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            }
            IDeviceService deviceService = (IDeviceService)DeviceService;
            int? plcId = deviceService.GetPLCIdByDeviceId(a_cfgUUID);
            return deviceService.GetRegInfosByDeviceId(plcId.Value).First(t => t.Name ==dataMemberType).AddressWidth;
        }

        /// <summary>
        /// Returns null when no tag of that name exists for the configuration.
        /// </summary>
        public string GetTagDataTypeByTagName(string a_tagName, Guid a_cfgUUID)
        {
            var tagItem = VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_cfgUUID) ?
                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(a_cfgUUID, a_tagName) :
                VariableTagManager.Instance.GetVariableTagDataByTagName(a_cfgUUID, a_tagName);
            return tagItem != null ? tagItem.DataType : null;
        }

        /// <summary>
        /// Returns the tag item from the driver-appropriate manager, or null when it is not found.
        /// </summary>
        public VariableTagItemData GetVariableTagByName(string a_TagName, Guid a_cfgUUID)
        {
            var variableTagItemData = VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_cfgUUID) ?
                VariableTagManagerV2.Instance.GetVariableTagDataByTagName(a_cfgUUID, a_TagName) :
                VariableTagManager.Instance.GetVariableTagDataByTagName(a_cfgUUID, a_TagName);

            return variableTagItemData;
        }

        /// <summary>
        /// Returns true when the configuration or the name is missing, and false on any exception.
        /// </summary>
        public bool IsIndexPositionValidForVariableTag(Guid? a_AttachedDeviceCfgUUID, string a_VariableTagName, int a_startPositionOfIndex)
        {
             try
            {
                if (a_AttachedDeviceCfgUUID != null && !string.IsNullOrEmpty(a_VariableTagName))
                {
                    bool enableMultiArray;
                    // When the setting is missing or does not parse as a bool, multi-array support
                    // counts as off and the single-level bracket check below is used.
                    if (bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out enableMultiArray) && enableMultiArray)
                    {
                        // With multi-array support, the position is valid exactly when the manager
                        // can build a non-empty tag pattern; no error callback is passed.
                        var driverStr = VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_AttachedDeviceCfgUUID.Value) ?
                           VariableTagManagerV2.Instance.GetTagPattern(a_AttachedDeviceCfgUUID.Value, a_VariableTagName, a_startPositionOfIndex, null) :
                           VariableTagManager.Instance.GetTagPattern(a_AttachedDeviceCfgUUID.Value, a_VariableTagName, a_startPositionOfIndex, null);
                        return !string.IsNullOrEmpty(driverStr);
                    }
                    else
                    {
                        // A position of zero or less, or a tag that does not exist, skips this
                        // check and reaches the final return true.
                        if (a_startPositionOfIndex > 0 && GetVariableTagByName(a_VariableTagName, a_AttachedDeviceCfgUUID.Value) != null)
                        {
                            var flag = false;
                            // Counts the index position from the end of the dot-separated member
                            // path. Example: "A.B[2].C" with position 1 gives 3 segments and
                            // lastIndex 1, and "B[2]" holds both brackets, so the result is true.
                            var dataMemberList = a_VariableTagName.Split(new char[] { '.' });
                            // Position 3 on that same 3-segment name fails this test and returns
                            // false.
                            if (dataMemberList.Length > a_startPositionOfIndex)
                            {
                                var lastIndex = dataMemberList.Length - a_startPositionOfIndex - 1;
                                if (dataMemberList[lastIndex].Contains("[") && dataMemberList[lastIndex].Contains("]"))
                                {
                                    flag = true;
                                }
                            }
                            else
                            {
                                return false;
                            }
                            return flag;
                        }
                    }
                    
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region API For Bulid

        /// <summary>
        /// Clears the current cache and the pattern-lookup record, then adopts the given dictionary
        /// only if it has entries; for null or empty input the old dictionary object remains, now
        /// empty.
        /// </summary>
        public void SetVariableTagsCache(Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> variableTagsCache)
        {
            variableTagCache.Clear();
            cachedTagNamesList.Clear();
            if (variableTagsCache?.Count > 0)
            {
                variableTagCache = variableTagsCache;
            }
        }

        /// <summary>
        /// Returns the live cache dictionary itself, so changes the caller makes affect later
        /// lookups and CSV generation.
        /// </summary>
        public Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> GetVariableTagsCache()
        {
            return variableTagCache;
        }

        /// <summary>
        /// Returns the number of rows recorded in GeneratedTagItems for the configuration. It falls
        /// back to the cached tag count when nothing was recorded, and returns 0 when there is no
        /// cache entry and nothing was generated.
        /// </summary>
        public int GenerateVariableTagCsv(Guid a_cfgUUID, string a_filePath, AddressType addressType, int isArrayType)
        {
            int count = 0;

            // With cached tags, the file is first overwritten with the header and the cached rows,
            // and IoT variables are then appended after them.
            if (variableTagCache.ContainsKey(a_cfgUUID))
            {
                // The result selects between the OPC UA header and rows and the general ones in
                // both writers.
                var isOpcua = OPCUATagManager.Instance.IsOpcUaClientDevice(a_cfgUUID, 0);
                var variableTags = variableTagCache[a_cfgUUID];
                var deviceName = DataTypeNames[a_cfgUUID];
                var list = variableTags.Values.ToList();

                PerfLog.StartPerfLog("GenerateCsvFile==>", 0);
                this.GenerateCSVFile(deviceName, a_filePath, list, isOpcua, a_cfgUUID, addressType, isArrayType);
                PerfLog.EndPerfLog("GenerateCsvFile==>");

                PerfLog.StartPerfLog("GenerateCsvFileAdd==>", 0);
                // Passes the same cache dictionary, so IoT variables whose names are already
                // cached are skipped and their ids continue after the cache count.
                this.AppendIotVariablesToCsvFile(deviceName, a_filePath, variableTagCache[a_cfgUUID], isOpcua, a_cfgUUID, addressType, isArrayType);
                PerfLog.EndPerfLog("GenerateCsvFileAdd==>");

                // Example: 5 cached tags and 2 new IoT variables add 5 and then 2 entries, so the
                // result is 7 when the configuration had no earlier entries.
                count = GeneratedTagItems.ContainsKey(a_cfgUUID) ? GeneratedTagItems[a_cfgUUID].Count : list.Count;
            }
            else
            {
                try
                {
                    // Without cached tags, the IoT writer runs first and writes its own header,
                    // because it gets a null dictionary.
                    var isOpcuaTag = OPCUATagManager.Instance.IsOpcUaClientDevice(a_cfgUUID, 0);
                    string opcuaDeviceNameTag = DataTypeNames[a_cfgUUID];
                    this.AppendIotVariablesToCsvFile(opcuaDeviceNameTag, a_filePath, null, isOpcuaTag, a_cfgUUID, addressType, isArrayType);
                    if (GeneratedTagItems.ContainsKey(a_cfgUUID))
                    {
                        count = GeneratedTagItems[a_cfgUUID].Count;
                    }
                    else
                    {
                        // Nothing was generated for this configuration, so the file is rewritten
                        // to hold only the general header.
                        this.GenerateCSVFile(null, a_filePath);
                    }
                }
                catch
                {
                    // Any failure here, including a missing DataTypeNames entry, also leaves a
                    // header-only file.
                    this.GenerateCSVFile(null, a_filePath);
                }
            }

            return count;
        }

        /// <summary>
        /// get variable from cache
        /// key Guid is configuration id
        /// for access cache very fast
        /// </summary>
        /// <param name="a_tagName"></param>
        /// <param name="a_cfgUUID"></param>
        /// <returns></returns>
        public int GetVariableTagIdByName(string a_tagName, Guid a_cfgUUID)
        {
            // Returns 0 when the tag cannot be found; an empty per-configuration dictionary is
            // created on first use.
            int tagId = 0;
            if (!variableTagCache.ContainsKey(a_cfgUUID))
            {
                variableTagCache.Add(a_cfgUUID, new Dictionary<string, VariableTagItemCsvData>());
            }

            if (variableTagCache[a_cfgUUID].ContainsKey(a_tagName))
            {
                tagId = variableTagCache[a_cfgUUID][a_tagName].TagId;
            }
            else
            {
                // On a cache miss, the tag is looked up through the driver-appropriate manager.
                VariableTagItemData variableTagItemData = GetVariableTagByName(a_tagName, a_cfgUUID);
                if (variableTagItemData != null)
                {
                    // Copies the tag into the CSV type through a JSON round trip, so same-named
                    // properties carry over. Example: with 3 cached tags the new one gets TagId 4.
                    var variableTagItemCsvData = JsonConvert.DeserializeObject<VariableTagItemCsvData>(JsonConvert.SerializeObject(variableTagItemData));
                    variableTagItemCsvData.TagId = variableTagCache[a_cfgUUID].Count + 1;
                    // The entry is keyed by the returned item's Name, not by the name passed in.
                    variableTagCache[a_cfgUUID].Add(variableTagItemCsvData.Name, variableTagItemCsvData);
                    tagId = variableTagItemCsvData.TagId;
                    // A tag resolved directly here is no longer tracked in UsedTagNames for this
                    // configuration.
                    if (UsedTagNames.ContainsKey(a_cfgUUID) && UsedTagNames[a_cfgUUID].ContainsKey(variableTagItemCsvData.Name))
                    {
                        UsedTagNames[a_cfgUUID].Remove(variableTagItemCsvData.Name);
                    }
                }
            }

            return tagId;
        }

        /// <summary>
        /// 将符合标签名调节的标签放入缓存
        /// </summary>
        /// <param name="a_tagName"></param>
        /// <param name="a_cfgUUID"></param>
        public void CacheTagNamesForIndexPosition(string a_tagName, Guid a_cfgUUID)
        {
            // Both per-configuration dictionaries are created even when the name is empty or
            // already processed.
            if (!variableTagCache.ContainsKey(a_cfgUUID))
            {
                variableTagCache.Add(a_cfgUUID, new Dictionary<string, VariableTagItemCsvData>());
            }
            if (!UsedTagNames.ContainsKey(a_cfgUUID))
            {
                UsedTagNames.Add(a_cfgUUID, new Dictionary<string, string>());
            }
            if (string.IsNullOrEmpty(a_tagName) || cachedTagNamesList.Contains(a_cfgUUID.ToString() + a_tagName))
            {
                return;
            }

            // Gets every tag that matches the name as a pattern, from the manager for the
            // configuration's driver.
            List<VariableTagItemData> tagDataList = VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_cfgUUID) ?
                VariableTagManagerV2.Instance.GetVariableTagDataByTagPattern(a_cfgUUID, a_tagName) :
                VariableTagManager.Instance.GetVariableTagDataByTagPattern(a_cfgUUID, a_tagName);

            if (tagDataList != null && tagDataList.Count > 0)
            {
                foreach (var tagItemData in tagDataList)
                {
                    // Tags that are already cached keep their existing TagId and are not added
                    // again.
                    if (variableTagCache[a_cfgUUID].ContainsKey(tagItemData.Name))
                    {
                        continue;
                    }
                    var tagItemForCsv = JsonConvert.DeserializeObject<VariableTagItemCsvData>(JsonConvert.SerializeObject(tagItemData));
                    // New ids continue from the current cache size, so ids stay consecutive across
                    // both caching methods.
                    tagItemForCsv.TagId = variableTagCache[a_cfgUUID].Count + 1;
                    variableTagCache[a_cfgUUID].Add(tagItemForCsv.Name, tagItemForCsv);
                    if (!UsedTagNames[a_cfgUUID].ContainsKey(tagItemData.Name))
                    {
                        UsedTagNames[a_cfgUUID].Add(tagItemData.Name, tagItemData.Name);
                    }
                }
            }
            // Recorded even when no tag matched, so the same pattern is not queried again until
            // SetVariableTagsCache clears the record.
            cachedTagNamesList.Add(a_cfgUUID.ToString() + a_tagName);
        }

        /// <summary>
        /// Resets the name caches of both tag managers, old and new driver alike.
        /// </summary>
        public void ResetCacheVariableTagNameDic()
        {
            VariableTagManager.Instance.ResetCacheVariableTagNameDic();
            VariableTagManagerV2.Instance.ResetCacheVariableTagNameDic();
        }

        /// <summary>
        /// The count comes from whichever manager serves the configuration's driver.
        /// </summary>
        public int GetVariableTagCount(Guid a_cfgUUID)
        {
            return VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_cfgUUID) ?
                VariableTagManagerV2.Instance.GetUsedVariableTagCount(a_cfgUUID) :
                VariableTagManager.Instance.GetUsedVariableTagCount(a_cfgUUID);
        }

        /// <summary>
        /// Passes the error callback through to the driver-appropriate manager, which builds the
        /// pattern.
        /// </summary>
        public string GetTagPattern(Guid a_cfgUUID, string a_TagName, int a_StartPosition, Action<string> a_ErrorProcFunc)
        {
            return VariableTagManagerV2.Instance.IsNewVariableTagDriver(a_cfgUUID) ?
                VariableTagManagerV2.Instance.GetTagPattern(a_cfgUUID, a_TagName, a_StartPosition, a_ErrorProcFunc) :
                VariableTagManager.Instance.GetTagPattern(a_cfgUUID, a_TagName, a_StartPosition, a_ErrorProcFunc);
        }

        /// <summary>
        /// 生成csv 文件的方法
        /// </summary>
        private void GenerateCSVFile(string a_deviceName, string a_filePath, List<VariableTagItemCsvData> a_variableTagsDataList = null, bool isOpcua = false, Guid? a_cfgUID = null, AddressType? addressType = null, int isArrayType = 0)
        {
            // Exceptions are logged and not rethrown, so the file may hold only part of its rows.
            try
            {
                // Opens with append set to false, so an existing file is overwritten.
                using (StreamWriter builder = new StreamWriter(a_filePath, false))
                {
                    // The header is the public property names of the row type, in reflection
                    // order, separated by commas, with a line break after the last name.
                    if (isOpcua)
                    {
                        var csvTitle = new OPCUATagItemForCsv();
                        PropertyInfo[] titlePropertyInfos = csvTitle.GetType().GetProperties();
                        for (int i = 0; i < titlePropertyInfos.Length; i++)
                        {
                            if (i == titlePropertyInfos.Length - 1)
                            {
                                builder.WriteLine(titlePropertyInfos[i].Name);
                            }
                            else
                            {
                                builder.Write(titlePropertyInfos[i].Name + ",");
                            }
                        }
                    }
                    else
                    {
                        var csvTitle = new VariableTagItemForCsv();
                        PropertyInfo[] titlePropertyInfos = csvTitle.GetType().GetProperties();
                        for (int i = 0; i < titlePropertyInfos.Length; i++)
                        {
                            if (i == titlePropertyInfos.Length - 1)
                            {
                                builder.WriteLine(titlePropertyInfos[i].Name);
                            }
                            else
                            {
                                builder.Write(titlePropertyInfos[i].Name + ",");
                            }
                        }
                    }

                    // With no rows, the file holds only the header and GeneratedTagItems is left
                    // unchanged.
                    if (a_variableTagsDataList?.Count > 0)
                    {
                        List<VariableTagItemData> tagsData = new List<VariableTagItemData>();
                        foreach (var item in a_variableTagsDataList)
                        {
                            string tagName = "";
                            int end;
                            string opcuaId = null;
                            string arrayEnd = "";
                            string arrayStart = "";
                            // OPC UA names have commas replaced by ':' so that they do not split
                            // CSV columns; end defaults to 0.
                            if (isOpcua)
                            {
                                tagName = item.Name.Replace(',', ':');
                                end = 0;
                                if (item.OPCUAId.StartsWith(OPCUA_ARRAY_SUB_ITEM))
                                {
                                    // With the 13-character prefix and a 36-character GUID string,
                                    // the id must be longer than 52 characters. The character at
                                    // index 50 equal to 'T' sets end to 1, and the node id is the
                                    // text from index 52 on.
                                    if (item.OPCUAId.Length > OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 3)
                                    {
                                        end = item.OPCUAId[OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 1] == 'T' ? 1 : 0;
                                        opcuaId = item.OPCUAId.Substring(OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 3);
                                    }
                                }
                                // Ids that do not match the array sub-item form are written as the
                                // node id unchanged.
                                if (opcuaId == null)
                                {
                                    opcuaId = item.OPCUAId;
                                }
                            }
                            else
                            {
                                // Non-OPC UA rows repeat Start and End as extra array start and
                                // end columns further along the row.
                                tagName = item.Name;
                                end = item.End;
                                opcuaId = null;
                                arrayStart = item.Start.ToString();
                                arrayEnd = end.ToString();
                            }

                            // For safety tags on configurations where
                            // VariableTagManager.IsIconCipTag is true, the name written is trimmed
                            // to the part after its first dot.
                            if (item.IsSafety && a_cfgUID.HasValue && a_cfgUID.Value != Guid.Empty && VariableTagManager.Instance.IsIconCipTag(a_cfgUID.Value))
                            {
                                tagName = this.GetMemberTag(tagName);
                            }

                            var itemData = new VariableTagItemData();

                            // Column order: TagId, name, data type, IsArray as 1 or 0, Start, end,
                            // three zero columns and an empty column. itemData records the same
                            // values as the row.
                            builder.Write($"{item.TagId},");
                            builder.Write(tagName + ",");
                            itemData.Name = tagName;
                            builder.Write(item.DataType + ",");
                            itemData.DataType = item.DataType;
                            var isArrayTemp = item.IsArray ? 1 : 0;
                            builder.Write($"{isArrayTemp},");
                            itemData.IsArray = item.IsArray;
                            builder.Write($"{item.Start},");
                            itemData.Start = item.Start;
                            builder.Write($"{end},");
                            itemData.End = end;
                            builder.Write($"0,");
                            builder.Write($"0,");
                            builder.Write($"0,");
                            builder.Write($",");
                            // OPC UA rows end with the node id; other rows go on with the array
                            // bounds, CfgUUID, both IP addresses, ReduFlag, Index_Z, BitOffset,
                            // Offset, a safety 1 or 0, and AccessRight.
                            if (isOpcua)
                            {
                                builder.WriteLine(opcuaId ?? "");
                                itemData.NodeId = opcuaId;
                            }
                            else
                            {
                                builder.Write(arrayStart.ToString() + ",");
                                builder.Write(arrayEnd.ToString() + ",");
                                builder.Write(item.CfgUUID + ",");
                                itemData.CfgUUID = item.CfgUUID;
                                builder.Write(item.IPAddrA + ",");
                                itemData.IPAddrA = item.IPAddrA;
                                builder.Write(item.IPAaddrB + ",");
                                itemData.IPAaddrB = item.IPAaddrB;
                                builder.Write(item.ReduFlag + ",");
                                itemData.ReduFlag = item.ReduFlag;
                                builder.Write(item.Index_Z + ",");
                                itemData.Index_Z = item.Index_Z;
                                builder.Write(item.BitOffset + ",");
                                itemData.BitOffset = item.BitOffset;
                                builder.Write(item.Offset + ",");
                                itemData.Offset = item.Offset;
                                if (item.IsSafety)
                                {
                                    builder.Write("1,");
                                }
                                else
                                {
                                    builder.Write("0,");
                                }

                                itemData.IsSafety = item.IsSafety;
                                builder.WriteLine($"{item.AccessRight}");
                                itemData.AccessRight = item.AccessRight;
                                itemData.DeviceName = a_deviceName;
                                // Rows from the cache get AttributeType 1; IoT platform rows get
                                // 0.
                                itemData.AttributeType = 1;
                            }
                            tagsData.Add(itemData);
                        }
                        // Requires a configuration UUID; the only caller that passes rows also
                        // passes the UUID.
                        if (GeneratedTagItems.ContainsKey(a_cfgUID.Value))
                        {
                            GeneratedTagItems[a_cfgUID.Value].AddRange(tagsData);
                        }
                        else
                        {
                            GeneratedTagItems.Add(a_cfgUID.Value, tagsData);
                        }
                    }
                }
            }
            catch (Exception ex) { logService.Error("[VariableTagBuildLibraryService] GenerateCsvFile failed.", ex); }
        }

        /// <summary>
        /// 生成csv 文件的方法
        /// </summary>
        private void AppendIotVariablesToCsvFile(string a_deviceName, string a_filePath, Dictionary<string, VariableTagItemCsvData> a_variableTagsDataDic, bool isOpcua = false, Guid? a_cfgUID = null, AddressType? addressType = null, int isArrayType = 0)
        {
            try
            {
                // Row ids continue after the number of cached tags, or start at 1 when no cache
                // dictionary is given.
                int id = 0;
                if (a_variableTagsDataDic != null)
                {
                    id = a_variableTagsDataDic.Count;
                }
                // Loads the IoT variables of every configuration and uses only the entry for this
                // one; without an entry, nothing is written or recorded.
                var dict = IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);


                if (dict.ContainsKey(a_cfgUID.Value))
                {
                    var list = dict[a_cfgUID.Value];
                    // Opens in append mode, so rows follow the cached rows already written, or
                    // start a new file when none exists.
                    using (StreamWriter builder = new StreamWriter(a_filePath, true))
                    {
                        // The header is written here only when no cache dictionary is given,
                        // because GenerateCSVFile has written it otherwise.
                        if (a_variableTagsDataDic == null)
                        {
                            if (isOpcua)
                            {
                                var csvTitle = new OPCUATagItemForCsv();
                                PropertyInfo[] titlePropertyInfos = csvTitle.GetType().GetProperties();
                                for (int i = 0; i < titlePropertyInfos.Length; i++)
                                {
                                    if (i == titlePropertyInfos.Length - 1)
                                    {
                                        builder.WriteLine(titlePropertyInfos[i].Name);
                                    }
                                    else
                                    {
                                        builder.Write(titlePropertyInfos[i].Name + ",");
                                    }
                                }
                            }
                            else
                            {
                                var csvTitle = new VariableTagItemForCsv();
                                PropertyInfo[] titlePropertyInfos = csvTitle.GetType().GetProperties();
                                for (int i = 0; i < titlePropertyInfos.Length; i++)
                                {
                                    if (i == titlePropertyInfos.Length - 1)
                                    {
                                        builder.WriteLine(titlePropertyInfos[i].Name);
                                    }
                                    else
                                    {
                                        builder.Write(titlePropertyInfos[i].Name + ",");
                                    }
                                }
                            }


                        }
                        if (list?.Count > 0)
                        {
                            List<VariableTagItemData> tagsData = new List<VariableTagItemData>();
                            foreach (var item in list)
                            {
                                // Variables whose names are already in the cache are skipped, so
                                // no tag is listed twice.
                                if (a_variableTagsDataDic == null || !a_variableTagsDataDic.ContainsKey(item.Name))
                                {
                                    // Example: with 5 cached tags, the first new IoT variable gets
                                    // id 6.
                                    id++;
                                    string tagName = "";
                                    string arrayEnd = "";
                                    string arrayStart = "";
                                    int end;
                                    string opcuaId = null;
                                    if (isOpcua)
                                    {
                                        // Same OPC UA handling as in GenerateCSVFile: commas
                                        // become ':', and array sub-item ids yield an end flag and
                                        // an inner node id.
                                        tagName = item.Name.Replace(',', ':');
                                        end = 0;
                                        if (item.OPCUAId.StartsWith(OPCUA_ARRAY_SUB_ITEM))
                                        {
                                            if (item.OPCUAId.Length > OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 3)
                                            {
                                                end = item.OPCUAId[OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 1] == 'T' ? 1 : 0;
                                                opcuaId = item.OPCUAId.Substring(OPCUA_ARRAY_SUB_ITEM.Length + System.Guid.Empty.ToString().Length + 3);
                                            }
                                        }
                                        if (opcuaId == null)
                                        {
                                            opcuaId = item.OPCUAId;
                                        }
                                    }
                                    else
                                    {
                                        tagName = item.Name;
                                        end = item.End;
                                        opcuaId = null;
                                        arrayStart = item.Start.ToString();
                                        arrayEnd = end.ToString();
                                    }

                                    // Safety tags on such configurations are written under their
                                    // member name after the first dot.
                                    if (item.IsSafety && a_cfgUID.HasValue && a_cfgUID.Value != Guid.Empty && VariableTagManager.Instance.IsIconCipTag(a_cfgUID.Value))
                                    {
                                        tagName = this.GetMemberTag(tagName);
                                    }

                                    var itemData = new VariableTagItemData();

                                    // Uses the running id instead of a stored TagId, because IoT
                                    // variables are not in the cache.
                                    builder.Write(string.Format("{0},", id));
                                    builder.Write(tagName + ",");
                                    itemData.Name = tagName;
                                    builder.Write(item.DataType + ",");
                                    itemData.DataType = item.DataType;
                                    var isArrayTemp = item.IsArray ? 1 : 0;
                                    builder.Write(string.Format("{0},", isArrayTemp));
                                    itemData.IsArray = item.IsArray;
                                    builder.Write(string.Format("{0},", item.Start));
                                    itemData.Start = item.Start;
                                    builder.Write(string.Format("{0},", end));
                                    itemData.End = end;
                                    builder.Write($"0,");
                                    builder.Write($"0,");
                                    builder.Write($"0,");
                                    builder.Write($",");
                                    if (isOpcua)
                                    {
                                        builder.WriteLine(opcuaId ?? "");
                                        itemData.NodeId = opcuaId;
                                    }
                                    else
                                    {
                                        builder.Write(arrayStart.ToString() + ",");
                                        builder.Write(arrayEnd.ToString() + ",");
                                        builder.Write(item.CfgUUID + ",");
                                        itemData.CfgUUID = item.CfgUUID;
                                        builder.Write(item.IPAddrA + ",");
                                        itemData.IPAddrA = item.IPAddrA;
                                        builder.Write(item.IPAaddrB + ",");
                                        itemData.IPAaddrB = item.IPAaddrB;
                                        builder.Write(item.ReduFlag + ",");
                                        itemData.ReduFlag = item.ReduFlag;
                                        builder.Write(item.Index_Z + ",");
                                        itemData.Index_Z = item.Index_Z;
                                        builder.Write(item.BitOffset + ",");
                                        itemData.BitOffset = item.BitOffset;
                                        builder.Write(item.Offset + ",");
                                        itemData.Offset = item.Offset;
                                        if (item.IsSafety)
                                        {
                                            builder.Write("1,");
                                        }
                                        else
                                        {
                                            builder.Write("0,");
                                        }

                                        itemData.IsSafety = item.IsSafety;
                                        builder.WriteLine($"{item.AccessRight}");
                                        itemData.AccessRight = item.AccessRight;
                                        itemData.DeviceName = a_deviceName;
                                        // IoT rows get AttributeType 0 and are the only rows that
                                        // carry a Comment.
                                        itemData.AttributeType = 0;
                                        itemData.Comment = item.Comment;
                                    }
                                    tagsData.Add(itemData);
                                }
                            }
                            // Appends to the rows GenerateCSVFile recorded for this configuration,
                            // so the total count covers both sources.
                            if (GeneratedTagItems.ContainsKey(a_cfgUID.Value))
                            {
                                GeneratedTagItems[a_cfgUID.Value].AddRange(tagsData);
                            }
                            else
                            {
                                GeneratedTagItems.Add(a_cfgUID.Value, tagsData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { logService.Error("[VariableTagBuildLibraryService] GenerateCsvFile failed.", ex); }
        }

        /// <summary>
        /// Drops everything up to and including the first dot. Example: "Prog.Motor.Speed" becomes
        /// "Motor.Speed"; a name without a dot is returned unchanged.
        /// </summary>
        private string GetMemberTag(string a_tagName)
        {
            var memberIndex = a_tagName.IndexOf('.');
            return memberIndex >= 0 ? a_tagName.Substring(memberIndex + 1) : a_tagName;
        }
        #endregion

        /// <summary>
        /// Always uses VariableTagManager, whatever driver the configuration uses.
        /// </summary>
        public IRegisterInfo GetRegisterByVariableTagItemDataType(Guid a_cfgUUID, string tagType)
        {
            return VariableTagManager.Instance.GetRegisterByVariableTagItemDataType(a_cfgUUID, tagType);
        }
    }
}
