/*
 * Builds per-device variable-tag CSV files for a build and answers tag lookups for HMI code. Each
 * lookup goes to VariableTagManagerV2 when it reports the device as using the new driver, and to
 * VariableTagManager otherwise. GetVariableTagIdByName and CacheTagNamesForIndexPosition fill a
 * per-instance cache of tags keyed by device and name, numbering new tags 1, 2, 3 in insertion
 * order. GenerateVariableTagCsv then writes that cache to a CSV, appends the device's IoT platform
 * variables that are not already cached, and records every written row in the static
 * tagItemsByDevice. A device's cache must therefore be filled before its CSV is generated, and the
 * static dictionaries are shared by all instances.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Torvoto.Services;
using FenviDor.Build.Services;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.VariableTag;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Utility;
using VariableTags;


namespace VariableTagBuildLibrary
{
    class VariableTagBuildLibraryService : FreezableService, IVariableTagService, IReadonlyVariableTagService
    {
        /// <summary>
        /// Resolved by the static constructor to a file under the parent of the application base
        /// directory.
        /// </summary>
        private static readonly string m_variableTagTypeFilePath;//变量生产类型定义文件路径---StructTagDevices

        /// <summary>
        /// TagDevice elements loaded by IsVariableTagDevice and shared by every instance. While the
        /// loaded root has no TagDevices child it stays null, so the file is read again on the next
        /// call.
        /// </summary>
        private static IEnumerable<XElement> m_deviceStructTags;
        /// <summary>
        /// 存储VariableTagItemCsvData缓存数据
        /// </summary>
        private Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> m_variableTagsCache;

        /// <summary>
        /// For each device, the names of tags added by CacheTagNamesForIndexPosition, each mapped
        /// to itself. GetVariableTagIdByName removes a name when it adds that tag to the cache
        /// itself.
        /// </summary>
        public static Dictionary<Guid, Dictionary<string, string>> tagNamesByPosition;

        /// <summary>
        /// Holds keys made of a device Guid string followed by a tag pattern, such as a Guid then
        /// "a[10]", for patterns CacheTagNamesForIndexPosition has already expanded.
        /// SetVariableTagsCache clears it together with the cache.
        /// </summary>
        private List<string> m_generateCsvsFinished;

        /// <summary>
        /// Receives the errors from both BuildTagCsv overloads, which log them instead of throwing.
        /// </summary>
        private readonly ILoggingService m_loggingService;

        //设备ID与变量表的缓存
        public static Dictionary<Guid, string> csvFilePaths;
        /// <summary>
        /// For each device, one VariableTagItemData per CSV row written by BuildTagCsv. Rows are
        /// appended with AddRange and nothing in this class removes them, so repeated generation
        /// for a device keeps growing the list, and GenerateVariableTagCsv reports its total as the
        /// tag count.
        /// </summary>
        public static Dictionary<Guid, List<VariableTagItemData>> tagItemsByDevice;

        public static IReadonlyDeviceService deviceService;

        #region 初始化设备变量表数据类型定义文件
        /// <summary>
        /// Runs once before the class is first used, so every instance shares the same dictionaries
        /// and type-file path.
        /// </summary>
        static VariableTagBuildLibraryService()
        {
            // The ".." steps up from the base directory, so the data folder sits beside the
            // application folder rather than inside it.
            m_variableTagTypeFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\data\dataTypes\StructTagDevices.cfg");

            // Nothing in this class adds to csvFilePaths. GenerateVariableTagCsv reads a device's
            // entry and passes it to BuildTagCsv, which copies it into each row item's DeviceName.
            csvFilePaths = new Dictionary<Guid, string>();
            tagItemsByDevice = new Dictionary<Guid, List<VariableTagItemData>>();
            tagNamesByPosition = new Dictionary<Guid, Dictionary<string, string>>();
            deviceService = null;
        }
        #endregion

        // The instance state its members read: the tag cache, the devices whose CSVs are written,
        // and the logging service, resolved as BuildService resolves its own.
        public VariableTagBuildLibraryService()
        {
            m_variableTagsCache = new Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>>();
            m_generateCsvsFinished = new List<string>();
            m_loggingService = Torvoto.Infrastructure.IoC.Resolve<ILoggingService>();
        }

        /// <summary>
        /// Reports whether the type file lists the device id. It returns false whenever there is no
        /// current project or the project does not support variable tags, and in that case the file
        /// is not read.
        /// </summary>
        public bool IsVariableTagDevice(int deviceId)
        {
            var project = FsProjectService.CurrentProject;
            if (project == null || !project.HMIInfo.HMIConfig.IsSupportVariableTag)
            {
                return false;
            }

            if (m_deviceStructTags == null)
            {
                // XElement.Load throws if the file is missing or malformed, and nothing here
                // catches that exception.
                var doc = XElement.Load(m_variableTagTypeFilePath);
                m_deviceStructTags = doc.Element("TagDevices")?.Elements("TagDevice");
                if (m_deviceStructTags == null)
                {
                    return false;
                }
            }
            // Each TagDevice's Id attribute is parsed on every call, so each element compared
            // needs a numeric Id. Any stops at the first match.
            return m_deviceStructTags.Any(t => int.Parse(t.Attribute("Id").Value) == deviceId);
        }

        /// <summary>
        /// Looks the name up through whichever manager serves the device, and returns true when a
        /// tag object comes back.
        /// </summary>
        public bool IsVariableTagNameExists(string name, Guid devId)
        {
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId))
            {
                return VariableTagManagerV2.Instance.GetVariableTagDataByTagName(devId, name) != null;
            }
            else
            {
                return VariableTagManager.Instance.GetVariableTagDataByTagName(devId, name) != null;
            }
        }

        /// <summary>
        /// Resolves the tag's data type name and the register list of the device's PLC, then
        /// returns the address width of the register whose Name equals that type. It throws when
        /// the device has no PLC id (regId.Value) or when no register carries the name.
        /// </summary>
        public AddressWidthType GetAddressTypeByTagName(string name, Guid devId)
        {
            var typename = GetTagDataTypeByTagName(name, devId);
            // The device service is taken from the current project on every call.
            IReadonlyDeviceService deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            var regId = deviceService.GetPLCIdByDeviceId(devId);
            // The cast requires the project's device service to also implement IDeviceService;
            // otherwise it throws InvalidCastException.
            return ((IDeviceService)deviceService).GetRegInfosByDeviceId(regId.Value).First(t => t.Name == typename).AddressWidth;
        }

        /// <summary>
        /// Returns null when the manager serving the device has no tag of that name.
        /// </summary>
        public string GetTagDataTypeByTagName(string name, Guid devId)
        {
            var tagData = VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId) ? VariableTagManagerV2.Instance.GetVariableTagDataByTagName(devId, name) : VariableTagManager.Instance.GetVariableTagDataByTagName(devId, name);
            if (tagData != null)
            {
                return tagData.DataType;
            }

            return null;
        }

        /// <summary>
        /// Uses the same manager dispatch as IsVariableTagNameExists, and returns null for an
        /// unknown name.
        /// </summary>
        public VariableTagItemData GetVariableTagByName(string name, Guid devId)
        {

            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId))
            {
                return VariableTagManagerV2.Instance.GetVariableTagDataByTagName(devId, name);
            }
            else
            {
                return VariableTagManager.Instance.GetVariableTagDataByTagName(devId, name);
            }
        }

        /// <summary>
        /// Returns true when no device or module name is given. Otherwise it checks that the tag
        /// path has an array segment at the position indexPattern counts back from the last
        /// segment. Any exception gives false.
        /// </summary>
        public bool IsIndexPositionValidForVariableTag(Guid? deviceId, string moduleName, int indexPattern)
        {
            try
            {
                if (deviceId != null && !string.IsNullOrEmpty(moduleName))
                {
                    bool isAble;
                    // When the app setting VariableTagSupportMultiArray parses as true, the
                    // manager's GetTagPattern decides, and any non-empty pattern counts as valid.
                    // A missing or unparsable setting takes the single-array branch below.
                    if (bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out isAble) && isAble)
                    {
                        return !string.IsNullOrEmpty(VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId.Value)
                                ? VariableTagManagerV2.Instance.GetTagPattern(deviceId.Value, moduleName, indexPattern, null)
                                : VariableTagManager.Instance.GetTagPattern(deviceId.Value, moduleName, indexPattern, null));
                    }
                    else
                    {
                        // An indexPattern of 0 or less, or a name that is not a known tag, falls
                        // through to the final return true.
                        if (indexPattern > 0)
                        {
                            if (GetVariableTagByName(moduleName, deviceId.Value) != null)
                            {
                                bool isMatched = false;
                                string[] regSplits = moduleName.Split('.');
                                if (regSplits.Length > indexPattern)
                                {
                                    // Counts back from the last segment. Example: "a[2].b.c"
                                    // splits into 3 segments. indexPattern 2 gives arrIndex 0,
                                    // "a[2]", which holds both brackets, so the result is true.
                                    // indexPattern 1 gives "b", so false. indexPattern 3 fails the
                                    // length check, so false.
                                    int arrIndex = regSplits.Length - indexPattern - 1;
                                    if (regSplits[arrIndex].Contains("[") && regSplits[arrIndex].Contains("]"))
                                    {
                                        isMatched = true;
                                    }
                                }

                                return isMatched;
                            }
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

        /// <summary>
        /// Clears the current cache and the expanded-pattern list, then adopts the given dictionary
        /// by reference, but only when it has entries. A null or empty argument leaves the emptied
        /// instance dictionary in use. The cleared dictionary may be one handed in earlier or
        /// returned by GetVariableTagsCache, so passing that same object back empties it before its
        /// count is read.
        /// </summary>
        public void SetVariableTagsCache(Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> variableTagsCache)
        {
            m_variableTagsCache.Clear();
            m_generateCsvsFinished.Clear();
            if (variableTagsCache?.Count > 0)
            {
                m_variableTagsCache = variableTagsCache;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by the caller show up in later
        /// id lookups and CSV generation.
        /// </summary>
        public Dictionary<Guid, Dictionary<string, VariableTagItemCsvData>> GetVariableTagsCache()
        {
            return m_variableTagsCache;
        }
        /// <summary>
        /// Returns the number of rows recorded for the device in tagItemsByDevice, which can
        /// include rows from earlier calls. When the device has no entry there, it returns the
        /// cached tag count in the cached branch and 0 otherwise.
        /// </summary>
        public int GenerateVariableTagCsv(Guid deviceId, string filePath, AddressType addressType, int uiValFlag)
        {
            int count = 0;
            if (m_variableTagsCache.ContainsKey(deviceId))
            {
                // The OPC UA check, made with 0 as its second argument, selects the OPC UA column
                // layout for both passes.
                bool isOpcUaDevice = OPCUATagManager.Instance.IsOpcUaClientDevice(deviceId, 0);

                var variableTagItemCsvDatas = m_variableTagsCache[deviceId];
                // csvFilePaths must hold the device here. This branch has no try block, so a
                // missing entry throws KeyNotFoundException to the caller.
                var devicePath = csvFilePaths[deviceId];
                var variableTagItemCsvDataList = variableTagItemCsvDatas.Values.ToList();

                FenviDor.Utility.PerfLog.StartPerfLog("GenerateCsvFile==>", 0);
                // The first pass overwrites the file with the header and one row per cached tag,
                // keeping each tag's TagId as its row id.
                BuildTagCsv(devicePath, filePath, variableTagItemCsvDataList, isOpcUaDevice, deviceId, addressType, uiValFlag);
                FenviDor.Utility.PerfLog.EndPerfLog("GenerateCsvFile==>");

                FenviDor.Utility.PerfLog.StartPerfLog("GenerateCsvFileAdd==>", 0);
                // The second pass appends the device's IoT platform variables whose names are not
                // cache keys, numbering them on from the cached count. Example: 3 cached tags with
                // ids 1 to 3 plus uncached IoT variables X and Y give X the id 4 and Y the id 5.
                // It writes nothing when the IoT data has no entry for the device.
                BuildTagCsv(devicePath, filePath, variableTagItemCsvDatas, isOpcUaDevice, deviceId, addressType, uiValFlag);
                FenviDor.Utility.PerfLog.EndPerfLog("GenerateCsvFileAdd==>");

                count = variableTagItemCsvDataList.Count;

                // tagItemsByDevice counts the rows of both passes and of earlier calls, so it
                // replaces the cached count whenever the device has an entry.
                if (tagItemsByDevice.ContainsKey(deviceId))
                {
                    count = tagItemsByDevice[deviceId].Count;
                }

            }
            else
            {
                // Without cached tags, the CSV comes from the IoT platform variables alone. Every
                // failure path below still leaves a header-only file at filePath.
                try
                {
                    var opcuaQueryEnable = OPCUATagManager.Instance.IsOpcUaClientDevice(deviceId, 0);

                    if (csvFilePaths.ContainsKey(deviceId))
                    {
                        var devicePath = csvFilePaths[deviceId];
                        // Given a null dictionary, this overload writes the header itself in
                        // append mode, then IoT rows numbered from 1.
                        BuildTagCsv(devicePath, filePath, (Dictionary<string, VariableTagItemCsvData>)null, opcuaQueryEnable, deviceId, addressType, uiValFlag);

                        if (tagItemsByDevice.ContainsKey(deviceId))
                        {
                            count = tagItemsByDevice[deviceId].Count;
                        }
                        else
                        {
                            // No rows were ever recorded for the device, so the file is
                            // overwritten with only the standard, non-OPC UA header. The missing
                            // device id is never read because the list is null.
                            BuildTagCsv(null, filePath, (List<VariableTagItemCsvData>)null, false);
                        }
                    }
                    else
                    {
                        BuildTagCsv(null, filePath, (List<VariableTagItemCsvData>)null, false);
                    }
                }
                catch
                {
                    BuildTagCsv(null, filePath, (List<VariableTagItemCsvData>)null, false);
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the device's cached TagId for a tag name. A tag the manager knows but the cache
        /// does not yet hold is added with the next id. Unknown names give 0, yet the device's
        /// inner dictionary is still created.
        /// </summary>
        public int GetVariableTagIdByName(string name, Guid devId)
        {
            var id = 0;
            if (!m_variableTagsCache.ContainsKey(devId))
            {
                m_variableTagsCache.Add(devId, new Dictionary<string, VariableTagItemCsvData>());
            }
            if (m_variableTagsCache[devId].ContainsKey(name))
            {
                id = m_variableTagsCache[devId][name].TagId;
            }
            else
            {
                var tagData = GetVariableTagByName(name, devId);
                if (tagData == null)
                {
                    id = 0;
                    return id;
                }

                // A JSON round trip copies the tag's same-named properties into a new
                // VariableTagItemCsvData, so the cache entry is a separate object from the
                // manager's.
                var data = JsonConvert.DeserializeObject<VariableTagItemCsvData>(JsonConvert.SerializeObject(tagData));
                // Ids follow insertion order: with 2 tags cached, the new one gets 3. Ids stay
                // unique only while the cache holds exactly the ids 1 to Count, as it does for
                // entries added here and in CacheTagNamesForIndexPosition.
                data.TagId = m_variableTagsCache[devId].Count + 1;
                m_variableTagsCache[devId].Add(data.Name, data);
                id = data.TagId;

                // The tag now has its own cache entry and id, so it is dropped from the names
                // recorded by pattern expansion.
                if (tagNamesByPosition.ContainsKey(devId))
                {
                    if (tagNamesByPosition[devId].ContainsKey(data.Name))
                    {
                        tagNamesByPosition[devId].Remove(data.Name);
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// 缓存指定变量表以及其子变量表
        /// </summary>
        /// <param name="name">变量表名称,如a[10]</param>
        /// <param name="devId">设备库Id</param>
        public void CacheTagNamesForIndexPosition(string name, Guid devId)
        {
            // Both per-device dictionaries are created before the name check, so even an empty
            // name leaves entries for the device.
            if (!m_variableTagsCache.ContainsKey(devId))
            {
                m_variableTagsCache.Add(devId, new Dictionary<string, VariableTagItemCsvData>());
            }

            if (!tagNamesByPosition.ContainsKey(devId))
            {
                tagNamesByPosition.Add(devId, new Dictionary<string, string>());
            }

            if (string.IsNullOrEmpty(name))
                return;

            // The key joins the Guid's string form and the pattern, so each pattern is expanded
            // once per device until SetVariableTagsCache clears the list.
            if (m_generateCsvsFinished.Contains(devId + name))
                return;

            List<VariableTagItemData> list = null;
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId))
                list = VariableTagManagerV2.Instance.GetVariableTagDataByTagPattern(devId, name);
            else
                list = VariableTagManager.Instance.GetVariableTagDataByTagPattern(devId, name);

            // A null result is recorded as done too, so an unknown pattern is not queried again.
            if (list == null)
            {
                m_generateCsvsFinished.Add(devId + name);
                return;
            }

            if (list?.Count > 0)
            {
                foreach (var item in list)
                {
                    // Tags already cached keep their ids, and new ones get Count + 1 in list
                    // order. Example: with 5 cached, a pattern yielding three new tags gives them
                    // 6, 7 and 8.
                    if (!m_variableTagsCache[devId].ContainsKey(item.Name))
                    {
                        var data = JsonConvert.DeserializeObject<VariableTagItemCsvData>(JsonConvert.SerializeObject(item));
                        data.TagId = m_variableTagsCache[devId].Count + 1;
                        m_variableTagsCache[devId].Add(data.Name, data);

                        // tagNamesByPosition is static and SetVariableTagsCache does not clear it,
                        // so a name can already be listed from an earlier cache. The check avoids
                        // a duplicate-key exception.
                        if (!tagNamesByPosition[devId].ContainsKey(item.Name))
                        {
                            tagNamesByPosition[devId].Add(item.Name, item.Name);
                        }
                    }
                }
            }

            // The pattern is marked only after all its matches are added. An exception in the loop
            // leaves it unmarked, so a later call tries it again.
            m_generateCsvsFinished.Add(devId + name);
        }

        /// <summary>
        /// Resets the tag-name caches of both managers, for all devices alike.
        /// </summary>
        public void ResetVariableTagNameCaches()
        {

            VariableTagManager.Instance.ResetCacheVariableTagNameDic();
            VariableTagManagerV2.Instance.ResetCacheVariableTagNameDic();

        }

        /// <summary>
        /// The count comes from the manager's used-tag count, not from this service's cache.
        /// </summary>
        public int GetVariableTagCount(Guid devId)
        {
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId))
            {
                return VariableTagManagerV2.Instance.GetUsedVariableTagCount(devId);
            }
            else
            {
                return VariableTagManager.Instance.GetUsedVariableTagCount(devId);
            }
        }

        /// <summary>
        /// Dispatches like the other lookups and passes the callback through unchanged.
        /// </summary>
        public string GetTagPattern(Guid devId, string variableTagName, int indexPattern, Action<string> action)
        {
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(devId))
            {
                return VariableTagManagerV2.Instance.GetTagPattern(devId, variableTagName, indexPattern, action);
            }

            return VariableTagManager.Instance.GetTagPattern(devId, variableTagName, indexPattern, action);
        }
        /// <summary>
        /// Overwrites destCsvFile with a header and one row per given tag, using each tag's own
        /// TagId, and appends one VariableTagItemData per row to tagItemsByDevice for devId. Any
        /// exception is logged and swallowed, so the caller gets no signal. Rows written before the
        /// failure stay in the file but are not recorded.
        /// </summary>
        private void BuildTagCsv(string csvFilePath, string destCsvFile, List<VariableTagItemCsvData> importVariables, bool opcuaQueryEnable = false, Guid? devId = null, AddressType? addressType = null, int uiValFlag = 0)
        {

            try
            {
                using (var outputStream = new StreamWriter(destCsvFile, false))
                {
                    // Header names come from reflection over the public properties of
                    // OPCUATagItemForCsv or VariableTagItemForCsv, while rows are written field by
                    // field below, so the two must be kept in step by hand. GetProperties does not
                    // promise declaration order.
                    if (opcuaQueryEnable)
                    {
                        var opcuavariableTagItemForCsv = new OPCUATagItemForCsv();
                        var opcuapropertyInfos = opcuavariableTagItemForCsv.GetType().GetProperties();
                        for (int i = 0; i < opcuapropertyInfos.Length; i++)
                        {
                            if (i == opcuapropertyInfos.Length - 1)
                            {
                                outputStream.WriteLine(opcuapropertyInfos[i].Name);
                            }
                            else
                            {
                                outputStream.Write(opcuapropertyInfos[i].Name + ",");
                            }
                        }
                    }
                    else
                    {
                        var variableTagItemCsvDataForCsv = new VariableTagItemForCsv();
                        var propertyInfos = variableTagItemCsvDataForCsv.GetType().GetProperties();
                        for (int i = 0; i < propertyInfos.Length; i++)
                        {
                            if (i == propertyInfos.Length - 1)
                            {
                                outputStream.WriteLine(propertyInfos[i].Name);
                            }
                            else
                            {
                                outputStream.Write(propertyInfos[i].Name + ",");
                            }
                        }
                    }

                    // Null or empty input leaves just the header, and devId is then never read.
                    if (importVariables?.Count > 0)
                    {
                        List<VariableTagItemData> variableTagItemDatas = new List<VariableTagItemData>();
                        foreach (var variable in importVariables)
                        {
                            string tagName;
                            int end;
                            string opcuaID = null;
                            string start = "";
                            string offset = "";
                            if (opcuaQueryEnable)
                            {
                                // Commas in the name become colons so the name stays a single CSV
                                // field.
                                tagName = variable.Name.Replace(',', ':');
                                // An OPCUAId made of "NewArrayItem_", a 36-character Guid, three
                                // more characters and a node id is split up. The second of those
                                // three characters, at index 50, sets end to 1 when it is 'T', and
                                // the node id from index 52 is kept. At 52 characters or fewer the
                                // whole OPCUAId is kept and end is 0. A null OPCUAId throws here.
                                if (variable.OPCUAId.StartsWith("NewArrayItem_"))
                                {
                                    if (variable.OPCUAId.Length > "NewArrayItem_".Length + Guid.Empty.ToString().Length + 3)
                                    {
                                        end = variable.OPCUAId["NewArrayItem_".Length + Guid.Empty.ToString().Length + 1] == 'T' ? 1 : 0;
                                        opcuaID = variable.OPCUAId.Substring("NewArrayItem_".Length + Guid.Empty.ToString().Length + 3);
                                    }
                                    else
                                    {
                                        end = 0;
                                        opcuaID = variable.OPCUAId;
                                    }
                                }
                                else
                                {
                                    end = 0;
                                    opcuaID = variable.OPCUAId;
                                }

                            }
                            else
                            {
                                // In the standard layout end is the tag's End, and Start and End
                                // are written again later as the start and offset columns.
                                tagName = variable.Name;
                                end = variable.End;
                                start = variable.Start.ToString();
                                offset = end.ToString();
                            }

                            // For safety tags on a device where VariableTagManager.IsIconCipTag is
                            // true, the name loses everything up to its first dot. The
                            // VariableTagItemData record gets the shortened name too.
                            // VariableTagManager is asked even for V2 devices.
                            if (variable.IsSafety == true && devId != null && devId != Guid.Empty)
                            {
                                if (VariableTagManager.Instance.IsIconCipTag(devId.Value))
                                {
                                    tagName = ReplaceTagName(tagName);
                                }
                            }

                            var variableTagItemData = new VariableTagItemData();

                            // Row columns: TagId, name, data type, IsArray as 1 or 0, Start, end,
                            // three zeros and an empty field, then either the node id or the
                            // standard tail.
                            outputStream.Write(String.Format("{0},", variable.TagId));
                            outputStream.Write(tagName + ",");
                            variableTagItemData.Name = tagName;

                            outputStream.Write(variable.DataType + ",");
                            variableTagItemData.DataType = variable.DataType;


                            var iIsArray = variable.IsArray ? 1 : 0;
                            outputStream.Write(String.Format("{0},", iIsArray));
                            variableTagItemData.IsArray = variable.IsArray;


                            outputStream.Write(String.Format("{0},", variable.Start));
                            variableTagItemData.Start = variable.Start;


                            outputStream.Write(String.Format("{0},", end));
                            variableTagItemData.End = end;


                            // These three zero columns and the empty column are fixed values, not
                            // taken from the tag.
                            outputStream.Write("0,");
                            outputStream.Write("0,");
                            outputStream.Write("0,");
                            outputStream.Write(",");

                            if (opcuaQueryEnable)
                            {
                                // OPC UA rows end with the node id, or with an empty field when it
                                // is null.
                                outputStream.WriteLine(opcuaID ?? "");
                                variableTagItemData.NodeId = opcuaID;

                            }
                            else
                            {
                                // offset holds end, so this column repeats End.
                                outputStream.Write(start.ToString() + ",");
                                outputStream.Write(offset.ToString() + ",");
                                outputStream.Write(variable.CfgUUID + ",");
                                variableTagItemData.CfgUUID = variable.CfgUUID;


                                outputStream.Write(variable.IPAddrA + ",");
                                variableTagItemData.IPAddrA = variable.IPAddrA;


                                outputStream.Write(variable.IPAaddrB + ",");
                                variableTagItemData.IPAaddrB = variable.IPAaddrB;


                                outputStream.Write(variable.ReduFlag + ",");
                                variableTagItemData.ReduFlag = variable.ReduFlag;


                                outputStream.Write(variable.Index_Z + ",");
                                variableTagItemData.Index_Z = variable.Index_Z;


                                outputStream.Write(variable.BitOffset + ",");
                                variableTagItemData.BitOffset = variable.BitOffset;

                                outputStream.Write(variable.Offset + ",");
                                variableTagItemData.Offset = variable.Offset;

                                // IsSafety is written as 1 or 0, then AccessRight ends the row.
                                if (variable.IsSafety)
                                {
                                    outputStream.Write("1,");
                                }
                                else
                                {
                                    outputStream.Write("0,");
                                }
                                variableTagItemData.IsSafety = variable.IsSafety;

                                outputStream.WriteLine($"{variable.AccessRight}");
                                variableTagItemData.AccessRight = variable.AccessRight;


                                // DeviceName takes the csvFilePaths entry passed in, and
                                // AttributeType 1 marks rows from the tag cache. OPC UA rows set
                                // neither.
                                variableTagItemData.DeviceName = csvFilePath;
                                variableTagItemData.AttributeType = 1;
                            }
                            variableTagItemDatas.Add(variableTagItemData);
                        }


                        // devId must be set whenever rows exist. A null one would throw here after
                        // the rows are written, and the exception is only logged.
                        if (tagItemsByDevice.ContainsKey(devId.Value))
                        {
                            tagItemsByDevice[devId.Value].AddRange(variableTagItemDatas);
                        }
                        else
                        {
                            tagItemsByDevice.Add(devId.Value, variableTagItemDatas);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_loggingService.Error("[VariableTagBuildLibraryService] GenerateCsvFile failed.", ex);
            }
        }

        /// <summary>
        /// Appends to destCsvFile a row for each IoT platform variable of devId whose name is not a
        /// key of importVariables, numbered from importVariables.Count + 1, and records the rows in
        /// tagItemsByDevice. With a null dictionary it first writes the header and numbers from 1.
        /// When the IoT data has no entry for devId, the file is not opened at all.
        /// </summary>
        private void BuildTagCsv(string csvFilePath, string destCsvFile, Dictionary<string, VariableTagItemCsvData> importVariables, bool opcuaQueryEnable = false, Guid? devId = null, AddressType? addressType = null, int uiValFlag = 0)
        {
            try
            {
                int length = 0;
                if (importVariables != null)
                {
                    length = importVariables.Count;
                }

                // IoT variables for all devices are fetched on every call, with 0 as the argument.
                // A null devId throws at ContainsKey, and the exception is only logged.
                var varList = IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);
                if (varList.ContainsKey(devId.Value))
                {
                    var nowVarList = varList[devId.Value];
                    // Append mode keeps whatever the file already holds, which is how these rows
                    // follow the ones the other overload wrote.
                    using (var outputStream = new StreamWriter(destCsvFile, true))
                    {
                        // The header is written only when no dictionary was given, because with a
                        // dictionary the other overload has already written it.
                        if (importVariables == null)

                        {
                            if (opcuaQueryEnable)
                            {
                                var opcuavariableTagItemForCsv = new OPCUATagItemForCsv();
                                var opcuapropertyInfos = opcuavariableTagItemForCsv.GetType().GetProperties();
                                for (int i = 0; i < opcuapropertyInfos.Length; i++)
                                {
                                    if (i == opcuapropertyInfos.Length - 1)
                                    {
                                        outputStream.WriteLine(opcuapropertyInfos[i].Name);
                                    }
                                    else
                                    {
                                        outputStream.Write(opcuapropertyInfos[i].Name + ",");
                                    }
                                }
                            }
                            else
                            {
                                var variableTagItemCsvDataForCsv = new VariableTagItemForCsv();
                                var propertyInfos = variableTagItemCsvDataForCsv.GetType().GetProperties();
                                for (int i = 0; i < propertyInfos.Length; i++)
                                {
                                    if (i == propertyInfos.Length - 1)
                                    {
                                        outputStream.WriteLine(propertyInfos[i].Name);
                                    }
                                    else
                                    {
                                        outputStream.Write(propertyInfos[i].Name + ",");
                                    }
                                }
                            }
                        }
                        if (nowVarList?.Count > 0)
                        {
                            List<VariableTagItemData> variableTagItemDatas = new List<VariableTagItemData>();

                            foreach (var variableTagItemCsvData in nowVarList)
                            {
                                // Names are matched with the dictionary's key comparer, and
                                // skipped names do not advance length, so ids stay contiguous.
                                // Example: with 3 cached tags and IoT variables A (cached), B and
                                // C, B gets 4 and C gets 5.
                                if ((importVariables == null) || (importVariables.ContainsKey(variableTagItemCsvData.Name) == false))
                                {
                                    length = length + 1;
                                    string tagName;
                                    int end;
                                    string opcuaID = null;
                                    string start = "";
                                    string offset = "";
                                    if (opcuaQueryEnable)
                                    {
                                        tagName = variableTagItemCsvData.Name.Replace(',', ':');
                                        if (variableTagItemCsvData.OPCUAId.StartsWith("NewArrayItem_"))
                                        {
                                            if (variableTagItemCsvData.OPCUAId.Length > "NewArrayItem_".Length + Guid.Empty.ToString().Length + 3)
                                            {
                                                end = variableTagItemCsvData.OPCUAId["NewArrayItem_".Length + Guid.Empty.ToString().Length + 1] == 'T' ? 1 : 0;
                                                opcuaID = variableTagItemCsvData.OPCUAId.Substring("NewArrayItem_".Length + Guid.Empty.ToString().Length + 3);
                                            }
                                            else
                                            {
                                                end = 0;
                                                opcuaID = variableTagItemCsvData.OPCUAId;
                                            }
                                        }
                                        else
                                        {
                                            end = 0;
                                            opcuaID = variableTagItemCsvData.OPCUAId;
                                        }

                                    }
                                    else
                                    {
                                        tagName = variableTagItemCsvData.Name;
                                        end = variableTagItemCsvData.End;
                                        opcuaID = null;
                                        start = variableTagItemCsvData.Start.ToString();
                                        offset = end.ToString();
                                    }

                                    if (variableTagItemCsvData.IsSafety == true && devId != null && devId != Guid.Empty)
                                    {
                                        if (VariableTagManager.Instance.IsIconCipTag(devId.Value))
                                        {
                                            tagName = ReplaceTagName(tagName);
                                        }
                                    }

                                    var variableTagItemData = new VariableTagItemData();

                                    // Unlike in the other overload, the row id is this running
                                    // count, not a TagId from the data.
                                    outputStream.Write(String.Format("{0},", length));
                                    outputStream.Write(tagName + ",");
                                    variableTagItemData.Name = tagName;

                                    outputStream.Write(variableTagItemCsvData.DataType + ",");
                                    variableTagItemData.DataType = variableTagItemCsvData.DataType;


                                    var iIsArray = variableTagItemCsvData.IsArray ? 1 : 0;
                                    outputStream.Write(String.Format("{0},", iIsArray));
                                    variableTagItemData.IsArray = variableTagItemCsvData.IsArray;


                                    outputStream.Write(String.Format("{0},", variableTagItemCsvData.Start));
                                    variableTagItemData.Start = variableTagItemCsvData.Start;


                                    outputStream.Write(String.Format("{0},", end));
                                    variableTagItemData.End = end;


                                    // The same fixed zero and empty columns as in the other
                                    // overload.
                                    outputStream.Write("0,");
                                    outputStream.Write("0,");
                                    outputStream.Write("0,");
                                    outputStream.Write(",");

                                    if (opcuaQueryEnable)
                                    {
                                        outputStream.WriteLine(opcuaID ?? "");
                                        variableTagItemData.NodeId = opcuaID;

                                    }
                                    else
                                    {
                                        outputStream.Write(start.ToString() + ",");
                                        outputStream.Write(offset.ToString() + ",");
                                        outputStream.Write(variableTagItemCsvData.CfgUUID + ",");
                                        variableTagItemData.CfgUUID = variableTagItemCsvData.CfgUUID;


                                        outputStream.Write(variableTagItemCsvData.IPAddrA + ",");
                                        variableTagItemData.IPAddrA = variableTagItemCsvData.IPAddrA;


                                        outputStream.Write(variableTagItemCsvData.IPAaddrB + ",");
                                        variableTagItemData.IPAaddrB = variableTagItemCsvData.IPAaddrB;


                                        outputStream.Write(variableTagItemCsvData.ReduFlag + ",");
                                        variableTagItemData.ReduFlag = variableTagItemCsvData.ReduFlag;


                                        outputStream.Write(variableTagItemCsvData.Index_Z + ",");
                                        variableTagItemData.Index_Z = variableTagItemCsvData.Index_Z;


                                        outputStream.Write(variableTagItemCsvData.BitOffset + ",");
                                        variableTagItemData.BitOffset = variableTagItemCsvData.BitOffset;

                                        outputStream.Write(variableTagItemCsvData.Offset + ",");
                                        variableTagItemData.Offset = variableTagItemCsvData.Offset;

                                        if (variableTagItemCsvData.IsSafety)
                                        {
                                            outputStream.Write("1,");
                                        }
                                        else
                                        {
                                            outputStream.Write("0,");
                                        }
                                        variableTagItemData.IsSafety = variableTagItemCsvData.IsSafety;

                                        outputStream.WriteLine($"{variableTagItemCsvData.AccessRight}");
                                        variableTagItemData.AccessRight = variableTagItemCsvData.AccessRight;


                                        // AttributeType 0 marks IoT platform rows, against 1 for
                                        // cached tags. Comment is copied only here.
                                        variableTagItemData.DeviceName = csvFilePath;
                                        variableTagItemData.AttributeType = 0;
                                        variableTagItemData.Comment = variableTagItemCsvData.Comment;
                                    }
                                    variableTagItemDatas.Add(variableTagItemData);
                                }
                            }

                            // When both passes run, these items land after the cached-tag items,
                            // so the list follows the file's row order.
                            if (tagItemsByDevice.ContainsKey(devId.Value))
                            {
                                tagItemsByDevice[devId.Value].AddRange(variableTagItemDatas);
                            }
                            else
                            {
                                tagItemsByDevice.Add(devId.Value, variableTagItemDatas);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_loggingService.Error("[VariableTagBuildLibraryService] GenerateCsvFile failed.", ex);
            }
        }
        /// <summary>
        /// Returns the part after the first dot: "Prog.Motor.Speed" gives "Motor.Speed", "a." gives
        /// an empty string, and a name without a dot comes back unchanged.
        /// </summary>
        private string ReplaceTagName(string name)
        {
            int si = name.IndexOf('.');
            if (si >= 0)
            {
                return name.Substring(si + 1);
            }
            else
            {
                return name;
            }
        }
        #region IReadonlyVariableTagService 实现

        /// <summary>
        /// Always asks VariableTagManager, without the V2 driver check the other lookups make.
        /// </summary>
        public IRegisterInfo GetRegisterByVariableTagItemDataType(Guid deviceId, string dataType)
        {
            return VariableTagManager.Instance.GetRegisterByVariableTagItemDataType(deviceId, dataType);
        }
        #endregion

    }
}
