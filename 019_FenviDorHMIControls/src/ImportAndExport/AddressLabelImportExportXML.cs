/*
 * Reads an XML tag description file and turns its variables into address labels merged with the
 * existing ones. GetXMLInfo deserializes the file and has SetDictionaryInfo refill four name-keyed
 * type tables. It then flattens every user variable, including arrays and structure members
 * (through ParseStructTypeMembers), into name, type and byte-offset entries collected in
 * xmlFileDates. LoadFromData checks those entries against existing label names through
 * IsShowOverrideMsgBox. It builds each address through InitBaseAddressInfo and reports counts and
 * failures in a dialog. ImportNew only picks the file path.
 */
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.DeviceTag.INVTTagImport;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    using EnumAddressLableMsgBoxResult = FenviDor.Hmi.ImportExport.EnumAddressLableMsgBoxResult;
    using MessageService = Torvoto.Presentation.Services.MessageService;

    /// <summary>
    /// xml文件导入-导出
    /// </summary>
    class AddressLabelImportExportXML : IAddressLibImportExport
    {
        /// <summary>
        /// Lookup tables keyed by name, cleared and refilled by SetDictionaryInfo for each file
        /// read; the parsing methods need them filled first.
        /// </summary>
        Dictionary<string, INVTSymbolTypeSimple> typeSimpleDictionary = new Dictionary<string, INVTSymbolTypeSimple>();
        Dictionary<string, INVTUserDefineStructs> typeStructDictionary = new Dictionary<string, INVTUserDefineStructs>();
        Dictionary<string, INVTUserDefineVars> typeUserDefineDictionary = new Dictionary<string, INVTUserDefineVars>();
        Dictionary<string, INVTSoftWareElemsItems> typeSoftWareDictionary = new Dictionary<string, INVTSoftWareElemsItems>();
        /// <summary>
        /// Matches an array suffix and captures its length, e.g. "INT[4]" gives Groups[1] = "4",
        /// while Split('[')[0] yields the element type "INT".
        /// </summary>
        string pattern = "\\[(\\d+)\\]";
        /// <summary>
        /// Accumulator shared by GetXMLInfo and the recursive ParseStructTypeMembers; GetXMLInfo
        /// replaces it with a new list on each call.
        /// </summary>
        List<XMLAddressLabelModel> xmlFileDates;
        #region 导出
        public void Export(IEnumerable<AddressLabelInfo> addressLabels)
        {

        }
        #endregion
        #region 导入32点变量表
        public IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Returns the path picked in an XML open dialog, or an empty string when the dialog is
        /// cancelled, returns no name or the file does not exist.
        /// </summary>
        public string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            string xmlPath = "";
            var fileDialog = FileDialogHelper.OpenFileDialog("*.xml", "xml files|*.xml");
            bool? dialogOK = fileDialog.ShowDialog();
            if (dialogOK == true && !string.IsNullOrEmpty(fileDialog.FileName) && File.Exists(fileDialog.FileName))
            {
                xmlPath = fileDialog.FileName;
            }
            else
            {
                return xmlPath;
            }
            return xmlPath;
        }
        /// <summary>
        /// Returns the full label set: existing labels plus imported ones. An imported label
        /// replaces an existing one with the same trimmed name and keeps its Id. Returns null when
        /// there is no current project, when the user cancels, when nothing is imported or when an
        /// error occurs.
        /// </summary>
        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            List<string> failedList = new List<string>();
            var result = new List<IAddressLabel>();
            int successedCount = 0;
            int overriedCount = 0;
            var srcLabels = source as AddressLabelInfo[] ?? source.ToArray();
            var device = HmiServices.ProjectService.CurrentProject?.Services;
            // Seeding the result with the existing labels makes the returned list complete, not
            // just the newly imported entries.
            result.AddRange(srcLabels);
            if (device == null)
            {
                return null;
            }
            try
            {
                List<XMLAddressLabelModel> data = GetXMLInfo(fileName);
                List<XMLAddressLabelModel> resXmlInfo;
                // resXmlInfo receives only the entries whose names clash with no existing label.
                var resType = IsShowOverrideMsgBox(srcLabels, data, out resXmlInfo);
                if (resType == EnumAddressLableMsgBoxResult.Cancel)
                {
                    return null;
                }
                // 批量修改 address 对象
                using (var waitDlg = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false, false))
                {
                    using (var progress = waitDlg.CreateSubTask(1.0))
                    {
                        // Defaults used when the device gives nothing better: station number "1"
                        // unless the device is an InternetPlcDevice, and an empty plc id when no
                        // PLC id exists.
                        string deviceNumber = "1";
                        string plcId = "";
                        string deviceAlias = "";
                        // deviceId.Value is read here, so a null deviceId raises
                        // InvalidOperationException, which the last catch turns into the generic
                        // format message.
                        var internetPlcDevice = device.DeviceService.GetDeviceByDeviceId(deviceId.Value);
                        if (internetPlcDevice != null && internetPlcDevice is InternetPlcDevice)
                        {
                            int stationId = (internetPlcDevice as InternetPlcDevice).StationId;
                            deviceNumber = stationId.ToString();
                        }
                        int? plcID = device.DeviceService.GetPLCIdByDeviceId(deviceId.Value);
                        if (plcID.HasValue)
                        {
                            plcId = plcID.ToString();
                        }
                        deviceAlias = device.DeviceService.GetDeviceAliasByDeviceId(deviceId.Value);
                        for (var i = 0; i < data.Count; i++)
                        {
                            // With an Override result, entries that clash with an existing name
                            // (absent from resXmlInfo) are skipped and counted in overriedCount.
                            // With other non-cancel results every entry goes on, and clashes
                            // replace labels below. This match is exact after trimming, while the
                            // clash check was case-insensitive.
                            if (resType == EnumAddressLableMsgBoxResult.Override)
                            {
                                if (!resXmlInfo.Any(t => t.XMLName.Trim().Equals(data[i].XMLName.Trim())))
                                {
                                    overriedCount++;
                                    continue;
                                }
                            }
                            // A blank name is reported with position i + 2, so the first entry is
                            // reported as 2.
                            if (string.IsNullOrEmpty(data[i].XMLName.Trim()))
                            {
                                failedList.Add(StringParser.Parse("${res:AddressLabelErrorLabelName}").FormatWith(i + 2));
                                continue;
                            }
                            var addressLabelOne = AddressLabelModel.Load(new AddressLabelInfoDto());
                            addressLabelOne.AddressInfo = AddressModel.Load(new AddressInfoDto());
                            try
                            {
                                // A false result means the failure text was already added to
                                // failedList.
                                if (!InitBaseAddressInfo(device, data[i], addressLabelOne, i, failedList, deviceId, deviceNumber, plcId, deviceAlias))
                                {
                                    continue;
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception here stops the whole import; the
                                // InvalidDataException catch shows its message carrying the
                                // position.
                                throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            }

                            // Replacement matches names exactly after trimming; successedCount
                            // counts how many existing labels were replaced.
                            var labelOne = result.Find(o => o.Name.Trim().Equals(addressLabelOne.Name.Trim()));
                            if (labelOne != null)
                            {
                                successedCount++;
                                addressLabelOne.Id = labelOne.Id;
                                result.Remove(labelOne);
                            }
                            result.Add(addressLabelOne);
                            // Update progress value
                            progress.Progress = (double)i / data.Count;
                        }
                    }
                }
                int importedCount;
                // With no replacements the count is the growth of the list, e.g. 5 existing and 3
                // appended gives 8 - 5 = 3. Otherwise it is entries minus failures, e.g. 10
                // entries and 2 failures gives 8.
                if (successedCount <= 0)
                {
                    importedCount = result.Count - srcLabels.Length;
                }
                else
                {
                    importedCount = data.Count - failedList.Count;
                }
                // Distinct drops repeated report lines, such as identical failure messages.
                var uniqueResultStringList = ImportExportHelper.GetImportReportMessage(importedCount, overriedCount, failedList).Distinct().ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var view = new ImportExportMessageBoxViewModel(uniqueResultStringList);
                windowManager.ShowDialog(view, null, WindowManagerSettings.DefaultShowDialogSettings);
                // A zero count yields null even though result still holds the existing labels.
                if (importedCount != 0)
                {
                    return result;
                }
                return null;
            }
            catch (FileFormatException)
            {
                // Shown when a FileFormatException escapes the import.
                MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException iEx)
            {
                MessageService.Show(iEx.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (Exception)
            {
                MessageService.Show(StringParser.Parse("${res:FileFormatException_FL5AddressLabel}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }
        /// <summary>
        /// Gives the label a new Id and the XML name, and maps the XML type to a register name and
        /// memory type. The address info then builds the address from those plus device, plc id,
        /// station and alias. Returns false after adding the formatted error for position index + 2
        /// when no address is produced.
        /// </summary>
        private static bool InitBaseAddressInfo(FsServiceContainer services, XMLAddressLabelModel srcInfo, AddressLabelModel tagInfo, int index, ICollection<string> failedList, Guid? deviceId, string stationNo, string plcId, string deviceAlias)
        {
            var tagAddressInfo = tagInfo.AddressInfo;
            tagInfo.Id = Guid.NewGuid();
            tagInfo.Name = srcInfo.XMLName;
            tagAddressInfo.IsLabelAddress = true;
            try
            {
                var argDataOffset = string.Empty;
                // XMLNumber is the byte offset computed by GetXMLInfo, passed on as a decimal
                // string.
                var deviceAddr = srcInfo.XMLNumber.ToString();                     //获取当前地址
                string mMemoryType = srcInfo.XMLDataType;
                string mRegName = srcInfo.XMLDataType;                    //寄存器名称
                // Matching is case-insensitive through ToUpper, e.g. "real" becomes "DWord" and
                // "TAG_REAL". An unlisted type keeps its XML text as both register name and memory
                // type.
                switch (srcInfo.XMLDataType.ToUpper())
                {
                    case "BOOL":
                        mRegName = "Bit";
                        mMemoryType = "TAG_BOOL";
                        break;
                    case "WORD":
                        mRegName = "Word";
                        mMemoryType = "TAG_WORD";
                        break;
                    case "INT":
                        mRegName = "Word";
                        mMemoryType = "TAG_INT";
                        break;
                    case "DWORD":
                        mRegName = "DWord";
                        mMemoryType = "TAG_DWORD";
                        break;
                    case "DINT":
                        mRegName = "DWord";
                        mMemoryType = "TAG_DINT";
                        break;
                    case "REAL":
                        mRegName = "DWord";
                        mMemoryType = "TAG_REAL";
                        break;
                    default:
                        break;
                }
                // The sub address is fixed at 0 for every imported entry.
                int subAddr = 0;
                string errMsg;
                //导入预处理改变名称无法导入变量
                if (tagAddressInfo.GetImportedAddressByXMLFields(services.DeviceService, mRegName, plcId, mMemoryType, deviceAddr, stationNo, deviceAlias, subAddr, out errMsg) == null)
                {
                    // errMsg is a resource expression parsed first and then formatted with the
                    // position index + 2.
                    failedList.Add(StringParser.Parse(errMsg).FormatWith(new object[] { index + 2 }));
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception during building is rethrown as InvalidDataException carrying the
                // position, which LoadFromData shows.
                throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(index + 2));
            }
        }
        /// <summary>
        /// Splits the XML entries into those whose name is new (returned in resLabels) and those
        /// that clash with an existing label, matched case-insensitively after trimming. Asks the
        /// user what to do only when a clash exists; otherwise returns Override (every entry imported).
        /// </summary>
        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(AddressLabelInfo[] srcLabels, List<XMLAddressLabelModel> settings, out List<XMLAddressLabelModel> resLabels)
        {
            resLabels = new List<XMLAddressLabelModel>();
            List<string> overRideResultStringList = new List<string>();
            using (var waitDlg = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false, false))
            {
                using (var progress = waitDlg.CreateSubTask(1.0))
                {
                    var labels = settings;
                    int count = labels.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Existing names are compared untrimmed against the trimmed XML name,
                        // ignoring case.
                        if (srcLabels.Any(t => t.Name.Equals(labels[i].XMLName.Trim(), StringComparison.OrdinalIgnoreCase)))
                        {
                            overRideResultStringList.Add(labels[i].XMLName);
                        }
                        else
                        {
                            resLabels.Add(labels[i]);
                        }
                        progress.Progress = (double)i / count;
                    }
                }
            }
            if (overRideResultStringList.Count > 0)
            {
                List<string> resultStringList = ImportExportHelper.GetImportReportMessage(overRideResultStringList);

                var windowManager = IoC.Get<Caliburn.Micro.IWindowManager>();
                var resMessageBox = new ImportExportMessageBoxViewModel(resultStringList, true);
                windowManager.ShowDialog(resMessageBox, null, WindowManagerSettings.DefaultShowDialogSettings);
                // The dialog's choice is returned as is and may be Cancel, which makes
                // LoadFromData stop.
                return resMessageBox.Result;
            }
            return EnumAddressLableMsgBoxResult.Override;
        }

        #endregion
        public AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
        {
            throw new NotImplementedException();
        }
        #region 解析结构体

        /// <summary>
        /// 解析XML标签文件
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (StreamReader streamReader = new StreamReader(filePath, Encoding.UTF8))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(streamReader, readerSettings))
                    {
                        return (T)xmlSerializer.Deserialize(xmlReader);
                    }
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        /// <summary>
        /// Each table keeps the first item seen for a name, and later duplicates are dropped. A
        /// null item collection makes ?.Count() give null, which compares false, so that table
        /// stays empty.
        /// </summary>
        private void SetDictionaryInfo(INVTTagXmlInfo invtSymbol)
        {
            typeSimpleDictionary.Clear();
            typeStructDictionary.Clear();
            typeUserDefineDictionary.Clear();
            typeSoftWareDictionary.Clear();

            if (invtSymbol.TypeList.TypeSimpleItems?.Count() > 0) //系统内建数据类型
            {
                foreach (var tagInfoModel in invtSymbol.TypeList.TypeSimpleItems)
                {
                    if (!typeSimpleDictionary.ContainsKey(tagInfoModel.Name))
                    {
                        // Only Name and Size are copied for built-in types, since the parsers read
                        // only Size.
                        var t = new INVTSymbolTypeSimple() { Name = tagInfoModel.Name, Size = tagInfoModel.Size };
                        typeSimpleDictionary.Add(tagInfoModel.Name, t);
                    }
                }
            }

            if (invtSymbol.UserDefineStruct.Struct?.Count() > 0)  //用户自定义数据类型
            {
                foreach (var tagInfoModel in invtSymbol.UserDefineStruct.Struct)
                {
                    // A structure whose name matches a built-in simple type is left out of the
                    // structure table.
                    if (!typeSimpleDictionary.ContainsKey(tagInfoModel.Name))
                    {
                        typeStructDictionary.Add(tagInfoModel.Name, tagInfoModel);
                    }
                }
            }
            if (invtSymbol.UserDefineVars.VarItems?.Count() > 0)  //用户自定义变量
            {
                foreach (var tagInfoModel in invtSymbol.UserDefineVars.VarItems)
                {
                    if (!typeUserDefineDictionary.ContainsKey(tagInfoModel.Name))
                    {
                        typeUserDefineDictionary.Add(tagInfoModel.Name, tagInfoModel);
                    }
                }
            }

            if (invtSymbol.SoftWareElems.ElemItems?.Count() > 0)  //系统内建变量
            {
                foreach (var tagInfoModel in invtSymbol.SoftWareElems.ElemItems)
                {
                    if (!typeSoftWareDictionary.ContainsKey(tagInfoModel.Name))
                    {
                        typeSoftWareDictionary.Add(tagInfoModel.Name, tagInfoModel);
                    }
                }

            }



        }
        /// <summary>
        /// Emits one entry per member of the structure instance whose address is offSize plus
        /// itemCount times the structure size. Its names are xmlName.member. E.g. for v declared
        /// S[3] at 100 with S size 8 and member b INT at 4, the call for v[2] gives "v[2].b" at 4 +
        /// 100 + 2 * 8 = 120.
        /// </summary>
        private void ParseStructTypeMembers(string structType, string xmlName, uint offSize, uint itemCount)
        {
            try
            {
                // The indexer throws KeyNotFoundException for an unknown type; the catch below
                // logs it and passes it on to the caller.
                INVTUserDefineStructs usTagInfo = typeStructDictionary[structType];
                if (usTagInfo != null)
                {
                    foreach (INVTUserStructItems item in usTagInfo.StructItems)
                    {
                        // The structure's own size, used as the stride between instances of an
                        // array of this structure.
                        uint lengthUs = Convert.ToUInt32(usTagInfo.Size);
                        Match structMatch = Regex.Match(item.Type, pattern);
                        if (structMatch.Success) //解析变量类型后是否带[]符号
                        {
                            string type = item.Type.Split('[')[0];
                            int arraycount = Convert.ToInt32(structMatch.Groups[1].Value);
                            for (uint us1i = 0; us1i < arraycount; us1i++)
                            {
                                if (typeStructDictionary.ContainsKey(type))
                                {
                                    // An array of structures is expanded member by member: the
                                    // element's base is this member's address, and index us1i
                                    // makes the call add us1i * element struct size itself.
                                    ParseStructTypeMembers(type, xmlName + "." + item.Name + "[" + us1i + "]", Convert.ToUInt32(item.ByteOffset) + offSize + itemCount * lengthUs, us1i);
                                    continue;
                                }
                                // An element type missing from the simple table throws
                                // KeyNotFoundException, which is logged and rethrown below. For an
                                // array member arr INT[3] at 2 with INT size 2, arr[1] lands at 2
                                // + offSize + 1 * 2 + itemCount * lengthUs.
                                uint length = Convert.ToUInt32(typeSimpleDictionary[type].Size);
                                var model = new XMLAddressLabelModel();
                                model.XMLName = xmlName + "." + item.Name + "[" + us1i + "]";
                                model.XMLDataType = type;
                                model.XMLNumber = Convert.ToUInt32(item.ByteOffset) + offSize + us1i * length + itemCount * lengthUs;
                                xmlFileDates.Add(model);
                            }
                        }
                        else
                        {
                            // A non-array member becomes one entry with its type text as written,
                            // without further expansion.
                            var model = new XMLAddressLabelModel();
                            model.XMLName = xmlName + "." + item.Name;
                            model.XMLDataType = item.Type;
                            model.XMLNumber = Convert.ToUInt32(item.ByteOffset) + offSize + itemCount * lengthUs;

                            xmlFileDates.Add(model);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // Logged and rethrown so GetXMLInfo's outer catch sees it too.
                ICSharpCode.Core.LoggingService.Error("ParseStructTypeMembers Exception===>" + ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// The dictionaries must be filled before variables are walked, because every branch looks
        /// up element or structure types. Each variable is an array, a lone structure or a simple
        /// tag. E.g. cnt DINT[2] at 40 with DINT size 4 gives cnt[0] at 40 and cnt[1] at 44.
        /// </summary>
        private List<XMLAddressLabelModel> GetXMLInfo(string fileName)
        {
            INVTTagXmlInfo invtXmlInfo = DeserializeFromXml<INVTTagXmlInfo>(fileName);
            SetDictionaryInfo(invtXmlInfo);
            // Reset here so entries from an earlier file are not carried over.
            xmlFileDates = new List<XMLAddressLabelModel>();
            try
            {
                foreach (var item in typeUserDefineDictionary)
                {
                    try
                    {
                        uint tagAddress = Convert.ToUInt32(item.Value.ByteOffset);
                        Match match = Regex.Match(item.Value.Type, pattern);
                        if (match.Success) //解析变量类型后是否带[]符号
                        {
                            string type = item.Value.Type.Split('[')[0];
                            int arraycount = Convert.ToInt32(match.Groups[1].Value);
                            for (uint i = 0; i < arraycount; i++)
                            {
                                if (typeStructDictionary.ContainsKey(type))
                                {
                                    // A structure array passes the variable's base address with
                                    // index i; ParseStructTypeMembers adds i times the structure
                                    // size itself.
                                    ParseStructTypeMembers(type, item.Key + "[" + i + "]", tagAddress, i);
                                }
                                else
                                {
                                    uint length = Convert.ToUInt32(typeSimpleDictionary[type].Size);
                                    var model = new XMLAddressLabelModel();
                                    model.XMLName = item.Key + "[" + i + "]";
                                    model.XMLDataType = type;
                                    model.XMLNumber = tagAddress + i * length;
                                    xmlFileDates.Add(model);
                                }
                            }
                        }
                        else if (typeStructDictionary.ContainsKey(item.Value.Type))
                        {
                            // A lone structure is expanded with index 0, so its members sit at
                            // their byte offsets from the variable's address.
                            ParseStructTypeMembers(item.Value.Type, item.Key, tagAddress, 0);
                        }
                        else
                        {
                            var model = new XMLAddressLabelModel();
                            model.XMLName = item.Key;
                            model.XMLDataType = item.Value.Type;
                            model.XMLNumber = tagAddress;
                            xmlFileDates.Add(model);
                        }
                    }
                    catch (Exception)
                    {
                        // Passes the exception to the outer catch, which logs it.
                        throw;
                    }

                }
                return xmlFileDates;
            }
            catch (Exception ex)
            {
                ICSharpCode.Core.LoggingService.Error("GetStructVariableTagsFromFile===>" + ex.ToString());
                // On failure null is returned.
                return null;
            }
        }

        #endregion
    }
}
