/*
 * Exports MQTT monitor-point tags to a CSV file and imports such a file back into a tag list.
 * Export checks that every tag's device exists and asks for a target file. It then flattens each
 * tag into a string-only MqttSimpleAddressLabel row (base address, then the optional station and
 * block index addresses) and writes the rows with CsvHelper. Import reads rows into the same row
 * type, lets the user settle name clashes, then validates each row and rebuilds
 * MqttAddressMonitorPointInfoModel objects from the CSV fields; a rebuilt tag replaces any source
 * tag with the same name and device. Rows that fail a check are listed in a report shown at the
 * end, while a row that throws ends the whole import. Both directions read devices, registers and
 * labels from the current project's service container.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using CsvHelper;
using Torvoto;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Services.Fs;
using FenviDor.View;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    /// <summary>
    /// MQTT地址导入导出
    /// </summary>
    public class MqttImportExportCsv
    {
        /// <summary>
        /// Written as the station or block device alias when the referenced address has no PLC id,
        /// meaning its register name was taken from the local device's registers rather than from a
        /// PLC.
        /// </summary>
        public const string StrLocal = "LOCAL:[本地寄存器]";
        #region Export
        /// <summary>
        ///     导出
        /// </summary>
        public void Export(IEnumerable<MqttAddressMonitorPointInfoModel> addressLabels)
        {
            // A project without services makes CheckDeviceIsExist show an error and stop. The
            // check also stops at any tag whose device id is unknown, so GetBody can look devices
            // up without handling a missing one.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (!CheckDeviceIsExist(services, addressLabels.ToList())) return;
            // The suggested file name comes from FilePathHelper, and the start folder is set to
            // the project directory after the dialog is built.
            var path = FilePathHelper.GetDefaultExportPath("_MqttLib_", ".csv");
            var saveDialog = FileDialogHelper.SaveFileDialog(path, "*.csv", "csv files|*.csv", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            if (saveDialog.ShowDialog() != true) return;
            if (string.IsNullOrEmpty(saveDialog.FileName)) return;
            var fileInfo = new FileInfo(saveDialog.FileName);
            // Looks for a .csv in the chosen folder whose full path equals the chosen one,
            // ignoring case, and only then asks before overwriting. Answering no returns before
            // any row is built or written.
            var fileInfos = fileInfo.Directory?.GetFiles("*.csv", SearchOption.TopDirectoryOnly);
            if (fileInfos != null && fileInfos.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
            {
                if (!FenviDor.Services.Fs.MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    return;
            }
            // The first element is a header row from GetCsvHeadName, written through the same
            // property sequence as the data rows; that is why the success count below subtracts
            // one.
            ICollection<MqttSimpleAddressLabel> successList = new List<MqttSimpleAddressLabel>();
            successList.Add(ImportExportHelper.GetCsvHeadName<MqttSimpleAddressLabel>());

            // Receives the number of tags skipped because their device is an IoT hub device.
            int ignore;
            GetBody(services, addressLabels, successList, out ignore);

            try
            {
                // Opens the file for overwrite (append is false) in the system default encoding;
                // the using block flushes and closes it.
                using (var writer = new StreamWriter(saveDialog.FileName, false, Encoding.Default))
                {
                    var csvWriter = new CsvWriter(writer);
                    // The WriteField order fixes the column order of every line, header included.
                    // A new column must be added here at the same position for the header object
                    // and the data rows alike.
                    foreach (var item in successList)
                    {
                        csvWriter.WriteField(item.TagId);
                        csvWriter.WriteField(item.Name.Trim());
                        csvWriter.WriteField(item.AddressType);
                        csvWriter.WriteField(item.DeviceAlias);
                        csvWriter.WriteField(item.RegName);
                        csvWriter.WriteField(item.RegisterTypes);
                        csvWriter.WriteField(item.StationNo);
                        csvWriter.WriteField(item.IsUseStationNoIndex);
                        csvWriter.WriteField(item.MainAddress);
                        csvWriter.WriteField(item.SubAddress);
                        csvWriter.WriteField(item.BlockAddress);
                        csvWriter.WriteField(item.IsUseBlockAddressIndex);
                        csvWriter.WriteField(item.UseWordAsBit);
                        csvWriter.WriteField(item.StationAddressDeviceAlias);
                        csvWriter.WriteField(item.StationAddressRegName);
                        csvWriter.WriteField(item.StationAddressRegisterTypes);
                        csvWriter.WriteField(item.StationAddressStationNo);
                        csvWriter.WriteField(item.StationAddressMainAddress);
                        csvWriter.WriteField(item.StationAddressBlockAddress);
                        csvWriter.WriteField(item.BlockAddressDeviceAlias);
                        csvWriter.WriteField(item.BlockAddressRegName);
                        csvWriter.WriteField(item.BlockAddressRegisterTypes);
                        csvWriter.WriteField(item.BlockAddressStationNo);
                        csvWriter.WriteField(item.BlockAddressMainAddress);
                        csvWriter.WriteField(item.BlockAddressBlockAddress);
                        csvWriter.WriteField(item.PlcId);
                        csvWriter.WriteField(item.StationAddressPlcId);
                        csvWriter.WriteField(item.BlockAddressPlcId);
                        csvWriter.WriteField(item.DataType);
                        csvWriter.WriteField(item.DecimalPlace);
                        csvWriter.WriteField(item.IntergerPlace);
                        csvWriter.WriteField(item.StringLength);
                        csvWriter.WriteField(item.Encode);
                        csvWriter.WriteField(item.IsPossibleHighLow);
                        csvWriter.WriteField(item.ReadWriteType);
                        csvWriter.WriteField(item.Unit);
                        csvWriter.WriteField(item.Conversion);
                        csvWriter.WriteField(item.MinValue);
                        csvWriter.WriteField(item.MaxValue);
                        csvWriter.WriteField(item.MinProportion);
                        csvWriter.WriteField(item.MaxProportion);
                        csvWriter.WriteField(item.GainValue);
                        csvWriter.WriteField(item.OffsetValue);
                        csvWriter.WriteField(item.DeadZone);
                        csvWriter.WriteField(item.GroupName);
                        csvWriter.NextRecord();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure to open or write the file shows this resource message and returns
                // before the summary dialog.
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return;
            }
            var wm = IoC.Get<IWindowManager>();
            // Example: 5 tags, one of them on an IoT hub device. successList then holds the header
            // plus 4 rows, so 4 exported and 1 ignored are reported.
            var results = new List<string> { StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}").FormatWith(successList.Count - 1) };
            if (ignore > 0)
            {
                results.Add(StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(ignore));
            }
            var vm = new ImportExportMessageBoxViewModel(results, saveDialog.FileName, false);
            wm.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Converts each source tag into a row and appends it to successList behind a wait dialog.
        /// The base fields are filled first. Station fields are added only when the address uses a
        /// station reference, and block fields only when the base step set IsUseBlockAddressIndex
        /// to "True".
        /// </summary>
        private static void GetBody(FsServiceContainer services, IEnumerable<MqttAddressMonitorPointInfoModel> srcItems, ICollection<MqttSimpleAddressLabel> successList, out int ignore)
        {
            ignore = 0;
            var current = 1;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.iotmqtt.in.progress}")))
            using (var subTaskMonitor = monitor.CreateSubTask(1))
            {
                // Materialises the sequence once so its length is known for progress; an array
                // passed in is used as is.
                var items = srcItems as MqttAddressMonitorPointInfoModel[] ?? srcItems.ToArray();
                var total = items.Length;
                foreach (var srcItem in items)
                {
                    // Every device id was found during CheckDeviceIsExist, which Export runs
                    // first, so a device is expected for each tag here.
                    var txt = services.DeviceService.Devices.FirstOrDefault(t => t.Id == srcItem.VariableAddress.DeviceId);
                    if(txt.DeviceType == DeviceType.IOTHubDevice)
                    {
                        ignore++;
                        continue;
                    }
                    var info = new MqttSimpleAddressLabel();
                    InitBaseAddressInfo(services, srcItem, info);
                    if (srcItem.VariableAddress.UseStationReference)
                    {
                        InitStationAddressInfo(services, srcItem.VariableAddress.StationAddress, info);
                    }
                    // Reads the flag back from the row that InitBaseAddressInfo just filled, so
                    // the block columns depend on the base step having run.
                    if (Convert.ToBoolean(info.IsUseBlockAddressIndex))
                    {
                        InitBlockAddressInfo(services, srcItem.VariableAddress.NewSubAddressIndex, info);
                    }

                    successList.Add(info);

                    // current starts at 1 and rises only for exported tags. With 4 tags, the first
                    // exported one sets current to 2 and progress to 0.5; ignored tags leave
                    // progress unchanged.
                    current++;
                    subTaskMonitor.Progress = current / (double)total;
                }
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// 检查设备是否都存在
        /// </summary>
        private static bool CheckDeviceIsExist(FsServiceContainer services,
            List<MqttAddressMonitorPointInfoModel> srcItems)
        {
            if (services == null)
            {
                MessageService.Show(StringParser.Parse("${res:Torvoto.HmiServices.ServiceNotFound}"));
                return false;
            }
            var deviceSvr = services.DeviceService;

            // Stops at the first tag whose device id has no match in the project's devices and
            // names that tag in the message; later tags are not checked.
            foreach (var item in srcItems)
            {
                if (deviceSvr.Devices.FirstOrDefault(t => t.Id == item.VariableAddress.DeviceId) == null)
                {
                    MessageService.Show(
                        StringParser.Parse(
                            "${res:The.device.used.by.the.MQTT.tag.library.named.corresponding.device.first}")
                            .FormatWith(item.Name.Trim()));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the base-address and value columns of one export row from a source tag. A tag
        /// without VariableAddress returns before anything is written, leaving the row's defaults.
        /// The PLC id, register id, device, local device and register width are fetched once up
        /// front and shared by the steps below.
        /// </summary>
        private static void InitBaseAddressInfo(FsServiceContainer services, MqttAddressMonitorPointInfoModel srcInfo,
            MqttSimpleAddressLabel tagInfo)
        {
            var addressInfo = srcInfo?.VariableAddress;
            if (addressInfo == null) return;
            var plcId = services.DeviceService?.GetPLCIdByDeviceId(addressInfo.DeviceId);
            var realRegId = AddressHelper.GetRealRegisterId(addressInfo.RegisterId);
            var device = services.DeviceService?.GetDeviceByDeviceId(addressInfo.DeviceId);
            var local = services.DeviceService?.GetLocalDevice();
            var regType = AddressHelper.GetAddressWidthType(addressInfo.RegisterId);
            //设备信息
            tagInfo.TagId = srcInfo.TagId.ToString();
            tagInfo.Name = srcInfo.Name.Trim();
            tagInfo.DeviceAlias = services.DeviceService.GetDeviceAliasByDeviceId(addressInfo.DeviceId);

            // A device whose configuration does not expose registers leaves RegName unset. With no
            // PLC id the name comes from the local device, matched by register id alone. Otherwise
            // it comes from the device's own registers, matched by id and width. First throws when
            // nothing matches.
            var configuration = device.GetConfiguration() as IHasRegisters;
            if (configuration != null)
            {
                tagInfo.RegName = !plcId.HasValue
                    ? local.GetConfiguration().Registers.First(t => t.RegisterId == realRegId).Name
                    : configuration.Registers.First(t => t.RegisterId == realRegId && t.AddressWidth == regType).Name;
            }
            
            tagInfo.RegisterTypes = regType.ToString();
            tagInfo.StationNo = addressInfo.StationNO.ToString();
            tagInfo.IsUseStationNoIndex = addressInfo.UseStationReference.ToString();
            tagInfo.MainAddress = addressInfo.MainAddress.ToString();
            tagInfo.SubAddress = addressInfo.SubAddress.ToString();
            // BlockAddress holds a number only for a Constant index. For a Variable index it is empty and the block
            // columns carry the address instead.
            tagInfo.BlockAddress = addressInfo.NewSubAddressIndexType == NumberType.Constant ? addressInfo.SubAddressIndex.ToString() : string.Empty;
            // "True" exactly when the block index is Variable. GetBody reads this back to decide
            // on block columns, and import reads it with Convert.ToBoolean.
            tagInfo.IsUseBlockAddressIndex = addressInfo.NewSubAddressIndexType == NumberType.Variable ? "True" : "False";
            tagInfo.UseWordAsBit = addressInfo.UseByteReference.ToString();
            // A null PLC id is written as "0", which the import side treats as the no-PLC case in
            // IsSupportAddress. Example: PLC id 3 writes "3".
            tagInfo.PlcId = (plcId.HasValue ? plcId.GetValueOrDefault().ToString() : null) ?? "0";
            // Only Bit and Word set this column; any other address type leaves it unset.
            switch (srcInfo.AddressType)
            {
                case AddressType.Bit:
                    tagInfo.AddressType = "Bit";
                    break;
                case AddressType.Word:
                    tagInfo.AddressType = "Word";
                    break;
            }
            tagInfo.DataType = srcInfo.DataType.ToDataTypeString();
            // These defaults stay for Bit tags. The Word branch below overwrites them: String
            // keeps the same numbers and adds length, encoding and the high/low flag.
            tagInfo.DecimalPlace = "0";
            tagInfo.IntergerPlace = "4";
            tagInfo.StringLength = "0";
            tagInfo.IsPossibleHighLow = "false";
            tagInfo.ReadWriteType = srcInfo.ReadWriteType.ToString();
            tagInfo.Unit = srcInfo.Unit;
            // Bit tags get "0" in every scaling column, so those cells are never empty in the
            // file.
            switch (srcInfo.AddressType)
            {
                case AddressType.Bit:
                    tagInfo.Conversion = "0";
                    tagInfo.MinValue = "0";
                    tagInfo.MaxValue = "0";
                    tagInfo.MinProportion = "0";
                    tagInfo.MaxProportion = "0";
                    tagInfo.GainValue = "0";
                    tagInfo.OffsetValue = "0";
                    tagInfo.DeadZone = "0";
                    break;
                case AddressType.Word:
                    //字符串先给个默认值，不然excel读取空的时候会默认为0
                    if (srcInfo.DataType == DataType.String)
                    {
                        tagInfo.DecimalPlace = "0";
                        tagInfo.IntergerPlace = "4";
                        tagInfo.Conversion = "0";
                        tagInfo.MinValue = "0";
                        tagInfo.MaxValue = "0";
                        tagInfo.MinProportion = "0";
                        tagInfo.MaxProportion = "0";
                        tagInfo.GainValue = "0";
                        tagInfo.DeadZone = "0";
                        tagInfo.OffsetValue = "0";

                        // Only string tags carry length, encoding and the high/low flag. Other
                        // tags keep StringLength "0", IsPossibleHighLow "false" and an unset
                        // Encode.
                        tagInfo.StringLength = srcInfo.StringLength.ToString();
                        tagInfo.Encode = srcInfo.Encode;
                        tagInfo.IsPossibleHighLow = srcInfo.IsPossibleHighLow.ToString();
                    }
                    else
                    {
                        // Numeric word tags copy their own scaling settings. The range,
                        // proportion, gain and offset fields are already strings and pass through
                        // unchanged.
                        tagInfo.DecimalPlace = srcInfo.DecimalPlace.ToString();
                        tagInfo.IntergerPlace = srcInfo.IntergerPlace.ToString();
                        tagInfo.Conversion = srcInfo.Conversion.ToString();
                        tagInfo.MinValue = srcInfo.MinValue;
                        tagInfo.MaxValue = srcInfo.MaxValue;
                        tagInfo.MinProportion = srcInfo.MinProportion;
                        tagInfo.MaxProportion = srcInfo.MaxProportion;
                        tagInfo.GainValue = srcInfo.GainValue;
                        tagInfo.OffsetValue = srcInfo.OffsetValue;
                        tagInfo.DeadZone = srcInfo.DeadZone.ToString();
                    }
                    break;
            }
            tagInfo.GroupName = srcInfo.GroupName;
        }

        /// <summary>
        /// 获取信息
        /// </summary>
        private static Tuple<int?, uint, IDevice, ILocalDevice, AddressWidthType> GetAddressInfo(FsServiceContainer services, IWritableAddress rawAddress)
        {
            // Bundles the lookups shared by the station and block exporters: Item1 is the PLC id
            // (null when there is none), Item2 the real register id, Item3 the device, Item4 the
            // local device and Item5 the register width.
            return Tuple.Create(services.DeviceService.GetPLCIdByDeviceId(rawAddress.DeviceId), AddressHelper.GetRealRegisterId(rawAddress.RegisterId),
                services.DeviceService.GetDeviceByDeviceId(rawAddress.DeviceId), services.DeviceService.GetLocalDevice(), rawAddress.RegisterId.GetAddressWidthType());
        }

        /// <summary>
        /// 导出站号信息
        /// </summary>
        private static void InitStationAddressInfo(FsServiceContainer services, IWritableAddress srcInfo, MqttSimpleAddressLabel tagInfo)
        {
            // A label address is replaced by the address of the label it points to. A missing
            // label, like a null input, leaves every station column empty.
            if (srcInfo == null) return;
            var address = srcInfo.IsLabelAddress
                ? services.AddressLabelService.Labels.TryGetValue(srcInfo.AddressLabelId)?.Address
                : srcInfo;
            if (address == null) return;

            Tuple<int?, uint, IDevice, ILocalDevice, AddressWidthType> info = GetAddressInfo(services, address);
            // With no PLC id the alias is StrLocal, and the register name comes from the local
            // device by id alone. Otherwise the device alias is looked up, and the register must
            // match both id and width.
            tagInfo.StationAddressDeviceAlias = info.Item1 != null ? services.DeviceService.GetDeviceAliasByDeviceId(address.DeviceId) : StrLocal;
            tagInfo.StationAddressRegName = info.Item1 != null ? (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;
            tagInfo.StationAddressRegisterTypes = info.Item5.ToString();
            tagInfo.StationAddressStationNo = address.StationNo.ToString();
            tagInfo.StationAddressMainAddress = address.MainAddress.ToString();
            tagInfo.StationAddressBlockAddress = address.SubAddressIndex.ToString();
            // Same rule as the base PlcId column: no PLC id writes "0".
            tagInfo.StationAddressPlcId = (info.Item1 != null ? info.Item1.GetValueOrDefault().ToString() : null) ?? "0";
        }

        /// <summary>
        /// 导出块地址信息
        /// </summary>
        private static void InitBlockAddressInfo(FsServiceContainer services, IWritableAddress srcInfo, MqttSimpleAddressLabel tagInfo)
        {
            // Mirrors InitStationAddressInfo for the block index address, filling the BlockAddress
            // columns from the resolved address with the same local and PLC rules.
            if (srcInfo == null) return;
            var address = srcInfo.IsLabelAddress
                ? services.AddressLabelService.Labels.TryGetValue(srcInfo.AddressLabelId)?.Address
                : srcInfo;
            if (address == null) return;

            Tuple<int?, uint, IDevice, ILocalDevice, AddressWidthType> info = GetAddressInfo(services, address);
            tagInfo.BlockAddressDeviceAlias = info.Item1 != null ? services.DeviceService.GetDeviceAliasByDeviceId(address.DeviceId) : StrLocal;
            tagInfo.BlockAddressRegName = info.Item1 != null ? (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;
            tagInfo.BlockAddressRegisterTypes = info.Item5.ToString();
            tagInfo.BlockAddressStationNo = address.StationNo.ToString();
            tagInfo.BlockAddressMainAddress = address.MainAddress.ToString();
            tagInfo.BlockAddressBlockAddress = address.SubAddressIndex.ToString();
            tagInfo.BlockAddressPlcId = (info.Item1 != null ? info.Item1.GetValueOrDefault().ToString(): null) ?? "0";
        }
        #endregion

        // ---------------------导入----------------------------------

        public IEnumerable<MqttAddressMonitorPointInfoModel> LoadFromData(string fileName, IEnumerable<MqttAddressMonitorPointInfoModel> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            // The device id matters only here. When VariableTagManager classifies that device's
            // tags as the special variable-tag format, the file is first rewritten into a
            // temporary CSV and imported through LoadFromFile. Every other case falls through to
            // the direct import below.
            if (deviceId != null && deviceId != Guid.Empty)
            {
                var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId.Value) as IObservableDevice;
                bool isInovance = VariableTagManager.Instance.IsInovanceVariableTag(deviceId);
                if (isInovance)
                {
                    try
                    {
                        string saveDir = Path.GetDirectoryName(fileName);
                        // Column names for the temporary file. The tag parser receives them
                        // together with an equally long array of nulls and returns the parsed rows
                        // as string arrays.
                        string[] headStrs = new string[] {
                        "Sn","LabelName","DeviceAlias","RegName","RegisterTypes","StationNo","IsUseStationNoIndex",
                        "MainAddress","SubAddress","BlockAddress","IsUseBlockAddressIndex","UseWordAsBit","StationAddressDeviceAlias",
                        "StationAddressRegName","StationAddressRegisterTypes","StationAddressStationNo","StationAddressMainAddress","StationAddressBlockAddress",
                        "BlockAddressDeviceAlias","BlockAddressRegName","BlockAddressRegisterTypes","BlockAddressStationNo","BlockAddressMainAddress",
                        "BlockAddressBlockAddress","PlcId","StationAddressPlcId","BlockAddressPlcId","Version"                      
                    };
                        // The temporary file gets a new GUID name in the source file's folder, so
                        // writing it needs access to that folder; LoadFromFile deletes it after
                        // its report.
                        var tagFileName = Path.Combine(saveDir, System.Guid.NewGuid().ToString() + ".csv");
                        string[] nullStrs = new string[headStrs.Length];
                        List<string[]> prerowData = new List<string[]>();
                        prerowData = CodesysTagParser.ImportFieldParserTag(fileName, nullStrs, headStrs, device);
                        using (StreamWriter writer = new StreamWriter(tagFileName, false, Encoding.Default))
                        {
                            // Each header name and each field is written raw and followed by a
                            // comma, so every line ends in a comma.
                            foreach (var items in headStrs)
                            {
                                writer.Write(items + ",");
                            }
                            writer.WriteLine();
                            foreach (var items in prerowData)
                            {
                                foreach (var item in items)
                                {
                                    writer.Write(item + ",");
                                }
                                writer.WriteLine();
                            }
                        }                      
                        // Converted files take LoadFromFile, which builds station-index addresses.
                        // The plain path in this method builds them the same way.
                        return LoadFromFile(tagFileName, source, IsMqttLabel, isInovance);
                    }
                    catch (Exception)
                    {
                        // Any failure while parsing, writing or importing the converted file shows
                        // this message and returns null.
                        MessageService.Show(StringParser.Parse("${res:Torvoto.Payment.Please.import.a.valid.Huichuan.variable.label}"));
                        return null;
                    }
                }
            }
            // resultList starts as a copy of the source tags. Imported rows are appended or
            // replace a tag with the same name and device, so the returned list is the merged
            // library.
            var failedList = new List<string>();
            var resultList = new List<MqttAddressMonitorPointInfoModel>();
            var overrideCount = 0;
            var count = 0;
            var srcLabels = source;
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            resultList.AddRange(srcLabels);

            try
            {
                // Reading happens inside the try, so a bad file format, data or version is
                // reported by the matching catch below.
                var tagLabels = ImportExportHelper.ReadCsvFileRows<MqttSimpleAddressLabel>(fileName);
                // Cancel in the clash dialog abandons the import before any row is processed.
                var showOverrideMsgBoxType =
                        IsShowOverrideMsgBox(srcLabels.ToList(), tagLabels, out var resLabels);
                if (showOverrideMsgBoxType == EnumAddressLableMsgBoxResult.Cancel) return null;


                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}")))
                using (var subTaskMonitor = monitor.CreateSubTask(1))
                {
                    for (var i = 0; i < tagLabels.Count; i++)
                    {
                        //name为空的或者是只覆盖的行退出
                        if (showOverrideMsgBoxType == EnumAddressLableMsgBoxResult.Override)
                        {
                            // With an Override result, only rows listed in resLabels, the rows
                            // without a clash, go on; every other row adds one to count, which the
                            // report shows separately. This match is exact and case-sensitive on
                            // the trimmed name.
                            if (!resLabels.Any(t => t.Name.Trim().Equals(tagLabels[i].Name.Trim())))
                            {
                                count++;
                                continue;
                            }
                        }

                        if (string.IsNullOrEmpty(tagLabels[i].Name.Trim()))
                        {
                            failedList.Add(StringParser.Parse("${res:AddressLabelErrorLabelName}")
                                .FormatWith(i + 2));
                            continue;
                        }
                        // The read/write type text must be exactly "0" or "1"; anything else
                        // rejects the row.
                        if (tagLabels[i].ReadWriteType != "0" && tagLabels[i].ReadWriteType != "1")
                        {
                            failedList.Add(StringParser.Parse("${res:Line.read-write.type.error}").FormatWith(i + 2));
                            continue;
                        }
                        // An unknown conversion code is not an error; it is reset to "0" and the
                        // row goes on.
                        if (tagLabels[i].Conversion != "0" && tagLabels[i].Conversion != "1" && tagLabels[i].Conversion != "2")
                        {
                            tagLabels[i].Conversion = "0";
                        }

                        // A row that would change the register width, bit mode or index widths of
                        // an existing tag with the same name and device is rejected rather than
                        // applied.
                        if (IsAddressWidthChanged(srcLabels, tagLabels[i]))
                        {
                            failedList.Add(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            continue;
                        }

                        var addressLabel = new MqttAddressMonitorPointInfoModel();
                        // Each step returns false after adding its own message to failedList,
                        // which skips the row. An exception from any step is turned into an
                        // InvalidDataException naming the line, and the catch below then ends the
                        // whole import.
                        try
                        {
                            if (!InitBaseAddressInfo(services, tagLabels[i], addressLabel, i, failedList))
                                continue;
                            // The station and block addresses are built only when their flags read
                            // as true. Flag text other than true or false throws and lands in the
                            // catch below.
                            if (Convert.ToBoolean(tagLabels[i].IsUseStationNoIndex))
                            {
                                if (!InitStationAddressInfo(services, tagLabels[i], addressLabel.VariableAddress, i, failedList))
                                    continue;
                            }

                            if (Convert.ToBoolean(tagLabels[i].IsUseBlockAddressIndex))
                            {
                                if (!InitBlockAddressInfo(services, tagLabels[i], addressLabel.VariableAddress, i,
                                    failedList)) continue;
                            }
                        }
                        catch (Exception)
                        {
                            throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                        }
                        // The same trimmed name (case-sensitive) and the same device id mean
                        // replacement: the old tag is removed and counted, and the new one is
                        // appended at the end of the list.
                        var same = resultList.Find(o =>
                        {
                            if (o.Name.Trim().Equals(addressLabel.Name.Trim()) &&
                                o.VariableAddress?.DeviceId == addressLabel.VariableAddress?.DeviceId)
                            {
                                return true;
                            }
                            return false;
                        });
                        if (same != null)
                        {
                            overrideCount++;
                            resultList.Remove(same);
                        }
                        resultList.Add(addressLabel);

                        subTaskMonitor.Progress = i / (double)tagLabels.Count;
                    }
                }
                // Example without replacements: 3 source tags and 4 rows, 1 of them failed, give a
                // resultList of 6 and a total of 3. With replacements the total is rows minus
                // failures: 4 rows, 1 failed, 2 replacing gives 3.
                var total = overrideCount > 0 ? tagLabels.Count - failedList.Count : resultList.Count - srcLabels.ToList().Count;
                // Distinct drops repeated messages, such as the same resource text produced for
                // several lines.
                var resultMessage = ImportExportHelper.GetImportReportMessage(total, count, failedList).Distinct().ToList();
                var wm = IoC.Get<IWindowManager>();
                var vm = new ImportExportMessageBoxViewModel(resultMessage);
                wm.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
                // A total of 0 returns null instead of the merged list; the report has been shown
                // either way.
                return total == 0 ? null : resultList;
            }
            catch (FileFormatException)
            {
                MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException ex)
            {
                // The message already carries the line number added where the exception was
                // raised.
                MessageService.Show(ex.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show(StringParser.Parse("${res:Csv_FileVersionError}"), StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"));
                return null;
            }
            catch (Exception)
            {
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }

        private static IEnumerable<MqttAddressMonitorPointInfoModel> LoadFromFile(string fileName, IEnumerable<MqttAddressMonitorPointInfoModel> source, bool IsMqttLabel = false, bool isInovance = false)
        {
            // Runs the same row loop as LoadFromData but moves straight from the name check to the
            // width check. Bad read/write type or conversion text reaches InitBaseAddressInfo,
            // where TryParse turns it into 0. When the last flag is set, the file is the temporary
            // conversion output and is deleted after the report.
            var failedList = new List<string>();
            var resultList = new List<MqttAddressMonitorPointInfoModel>();
            var overrideCount = 0;
            var count = 0;
            // Materialised once because the source tags are walked for every row in
            // IsAddressWidthChanged and again for the total.
            var srcLabels = source as MqttAddressMonitorPointInfoModel[] ?? source.ToArray();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            resultList.AddRange(srcLabels);

            try
            {
                var tagLabels = ImportExportHelper.ReadCsvFileRows<MqttSimpleAddressLabel>(fileName);
                var showOverrideMsgBoxType =
                        IsShowOverrideMsgBox(srcLabels.ToList(), tagLabels, out var resLabels);
                if (showOverrideMsgBoxType == EnumAddressLableMsgBoxResult.Cancel) return null;


                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}")))
                using (var subTaskMonitor = monitor.CreateSubTask(1))
                {
                    for (var i = 0; i < tagLabels.Count; i++)
                    {

                        //name为空的或者是只覆盖的行退出
                        if (showOverrideMsgBoxType == EnumAddressLableMsgBoxResult.Override)
                        {
                            if (!resLabels.Any(t => t.Name.Trim().Equals(tagLabels[i].Name.Trim())))
                            {
                                count++;
                                continue;
                            }
                        }

                        if (string.IsNullOrEmpty(tagLabels[i].Name.Trim()))
                        {
                            failedList.Add(StringParser.Parse("${res:AddressLabelErrorLabelName}")
                                .FormatWith(i + 2));
                            continue;
                        }

                        if (IsAddressWidthChanged(srcLabels, tagLabels[i]))
                        {
                            failedList.Add(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            continue;
                        }

                        var addressLabel = new MqttAddressMonitorPointInfoModel();
                        try
                        {
                            if (!InitBaseAddressInfo(services, tagLabels[i], addressLabel, i, failedList))
                                continue;
                            if (Convert.ToBoolean(tagLabels[i].IsUseStationNoIndex))
                            {
                                if (!InitStationAddressInfo(services, tagLabels[i], addressLabel.VariableAddress, i, failedList))
                                    continue;
                            }

                            if (Convert.ToBoolean(tagLabels[i].IsUseBlockAddressIndex))
                            {
                                if (!InitBlockAddressInfo(services, tagLabels[i], addressLabel.VariableAddress, i,
                                        failedList)) continue;
                            }
                        }
                        catch (Exception)
                        {
                            throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                        }
                        var same = resultList.Find(o =>
                        {
                            if (o.Name.Trim().Equals(addressLabel.Name.Trim()) &&
                                o.VariableAddress?.DeviceId == addressLabel.VariableAddress?.DeviceId)
                            {
                                return true;
                            }
                            return false;
                        });
                        if (same != null)
                        {
                            overrideCount++;
                            resultList.Remove(same);
                        }
                        resultList.Add(addressLabel);

                        subTaskMonitor.Progress = i / (double)tagLabels.Count;
                    }
                }
                var total = overrideCount > 0 ? tagLabels.Count - failedList.Count : resultList.Count - srcLabels.ToList().Count;
                var resultMessage = ImportExportHelper.GetImportReportMessage(total, count, failedList).Distinct().ToList();
                var wm = IoC.Get<IWindowManager>();
                var vm = new ImportExportMessageBoxViewModel(resultMessage);
                wm.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
                // The deletion is reached only after the report dialog; the catch branches return
                // without it.
                if (isInovance)
                    File.Delete(fileName);
                return total == 0 ? null : resultList;
            }
            catch (FileFormatException)
            {
                MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException ex)
            {
                MessageService.Show(ex.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show(StringParser.Parse("${res:Csv_FileVersionError}"), StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"));
                return null;
            }
            catch (Exception)
            {
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }

        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(List<MqttAddressMonitorPointInfoModel> srcLabels, IEnumerable<MqttSimpleAddressLabel> tagLabels, out List<MqttSimpleAddressLabel> resLabels)
        {
            // Splits the rows into clashes and the rest, which go into resLabels. A clash is a row
            // whose trimmed name and device alias both match a source tag, ignoring case. With no
            // source tags it returns Override at once with resLabels empty. With no clashes it
            // returns Override with every row in resLabels. Otherwise it shows the clashing names
            // and returns the dialog's Result.
            resLabels = new List<MqttSimpleAddressLabel>();
            List<string> failedList = new List<string>();
            if (srcLabels.Count == 0)
                return EnumAddressLableMsgBoxResult.Override;
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}")))
            using (var subTaskMonitor = monitor.CreateSubTask(1))
            {
                var labels = tagLabels.ToList();
                var total = labels.Count;
                for (var i = 0; i < total; i++)
                {
                    // A source tag without an address or device info never clashes, because
                    // comparing the alias with a null name is false.
                    if (srcLabels.Any(t => t.Name.Equals(labels[i].Name.Trim(), StringComparison.OrdinalIgnoreCase) && labels[i].DeviceAlias.Trim().Equals(t.VariableAddress?.DeviceInfo?.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        failedList.Add(labels[i].Name.Trim());
                    }
                    else
                    {
                        resLabels.Add(labels[i]);
                    }
                    subTaskMonitor.Progress = i / (double)total;
                }
            }
            if (failedList.Count <= 0) return EnumAddressLableMsgBoxResult.Override;
            var message = ImportExportHelper.GetImportReportMessage(failedList);
            var wm = IoC.Get<IWindowManager>();
            var vm = new ImportExportMessageBoxViewModel(message, true);
            wm.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
            // A Result that is neither Cancel nor Override makes the caller process every row, so
            // clashing rows replace their source tags.
            return vm.Result;
        }

        private static bool IsAddressWidthChanged(IEnumerable<MqttAddressMonitorPointInfoModel> srcLabels,
            MqttSimpleAddressLabel srcInfo)
        {
            // Looks at each source tag with the same trimmed name (ignoring case) whose device
            // name equals the row's DeviceAlias. It returns true on a difference in register width
            // text or word-as-bit flag, or in the width of an existing station or block address.
            // Example: a tag on a Bit-width register against a row whose RegisterTypes holds other
            // text returns true.
            foreach (var label in srcLabels)
            {
                if (string.Equals(label.Name.Trim(), srcInfo.Name.Trim(), StringComparison.OrdinalIgnoreCase) && string.Equals(label.VariableAddress.DeviceInfo.Name, srcInfo.DeviceAlias, StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.Equals(label.VariableAddress.RegisterId.GetAddressWidthType().ToString(), srcInfo.RegisterTypes, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    // UseWordAsBit text other than true or false in any case throws
                    // FormatException. The caller runs this outside its per-row try, so the
                    // generic file-error catch ends the import.
                    if (label.VariableAddress.UseByteReference != Convert.ToBoolean(srcInfo.UseWordAsBit))
                    {
                        return true;
                    }

                    if (label.VariableAddress.StationAddress != null)
                    {
                        if (!string.Equals(label.VariableAddress.StationAddress.RegisterId.GetAddressWidthType().ToString(), srcInfo.StationAddressRegisterTypes, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }

                    if (label.VariableAddress.NewSubAddressIndex != null)
                    {
                        if (!string.Equals(label.VariableAddress.NewSubAddressIndex.RegisterId.GetAddressWidthType().ToString(), srcInfo.BlockAddressRegisterTypes, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                }
            }
            return false;
        }

        private static bool InitBaseAddressInfo(FsServiceContainer services, MqttSimpleAddressLabel srcInfo, MqttAddressMonitorPointInfoModel tagInfo, int index, ICollection<string> failedList)
        {
            // Builds the base part of one tag from a row. A Bit register with word-as-bit set, an
            // address IsSupportAddress refuses, or one the address lookup cannot resolve is
            // rejected with the line number and false. Strict Convert calls throw on bad text,
            // which ends the import. Read/write type, conversion, dead zone and the high/low flag
            // fall back to 0 or false.
            var addressInfo = tagInfo.VariableAddress;
            if (string.Equals(srcInfo.RegisterTypes, "Bit", StringComparison.CurrentCultureIgnoreCase) &&
                Convert.ToBoolean(srcInfo.UseWordAsBit))
            {
                failedList.Add(StringParser.Parse("${res:Export_DataFormatError}")
                    .FormatWith(index + 2));
                return false;
            }
            if (!IsSupportAddress(services, srcInfo))
            {
                failedList.Add(StringParser.Parse("${res:Export_DataFormatError}")
                    .FormatWith(index + 2));
                return false;
            }

            // An empty TagId is written back into the row as "0", so it becomes tag id 0;
            // non-numeric text throws in Convert.ToInt32.
            if (string.IsNullOrEmpty(srcInfo.TagId))
                srcInfo.TagId = "0";
            tagInfo.TagId = Convert.ToInt32(srcInfo.TagId);
            tagInfo.Name = srcInfo.Name.Trim();
            tagInfo.GroupName = srcInfo.GroupName.Trim();
            // Any AddressType text other than exactly "Bit", including "bit" or an empty cell,
            // becomes Word.
            if (srcInfo.AddressType == "Bit")
            {
                tagInfo.AddressType = AddressType.Bit;
            }
            else
            {
                tagInfo.AddressType = AddressType.Word;
            }
            // Maps the localised data type text back to the enum; text that matches no name
            // becomes Int16.
            tagInfo.DataType = ToDataTypeString(srcInfo.DataType);
            tagInfo.DecimalPlace = 0;
            tagInfo.IntergerPlace = 4;
            tagInfo.StringLength = 0;
            var isPossibleHighLow = false;
            bool.TryParse(srcInfo.IsPossibleHighLow, out isPossibleHighLow);
            tagInfo.IsPossibleHighLow = isPossibleHighLow;
            var rwType = 0;
            int.TryParse(srcInfo.ReadWriteType, out rwType);
            tagInfo.ReadWriteType = rwType;
            tagInfo.Unit = srcInfo.Unit;
            switch (tagInfo.AddressType)
            {
                case AddressType.Bit:
                    tagInfo.Conversion = 0;
                    tagInfo.MinValue = "0";
                    tagInfo.MaxValue = "0";
                    tagInfo.MinProportion = "0";
                    tagInfo.MaxProportion = "0";
                    tagInfo.GainValue = "0";
                    tagInfo.OffsetValue = "0";
                    tagInfo.DeadZone = 0M;
                    break;
                case AddressType.Word:
                    //字符串先给个默认值，不然excel读取空的时候会默认为0
                    if (tagInfo.DataType == DataType.String)
                    {
                        tagInfo.DecimalPlace = 0;
                        tagInfo.IntergerPlace = 4;
                        tagInfo.Conversion = 0;
                        tagInfo.MinValue = "0";
                        tagInfo.MaxValue = "0";
                        tagInfo.MinProportion = "0";
                        tagInfo.MaxProportion = "0";
                        tagInfo.GainValue = "0";
                        tagInfo.DeadZone = 0M;
                        tagInfo.OffsetValue = "0";

                        tagInfo.StringLength = Convert.ToInt32(srcInfo.StringLength);
                        tagInfo.Encode = srcInfo.Encode;
                    }
                    else
                    {
                        // Convert.ToInt32 returns 0 for a null cell but throws on empty or
                        // non-numeric text; the string-length branch above behaves the same.
                        tagInfo.DecimalPlace = Convert.ToInt32(srcInfo.DecimalPlace);
                        tagInfo.IntergerPlace = Convert.ToInt32(srcInfo.IntergerPlace);
                        var conversion = 0;
                        int.TryParse(srcInfo.Conversion, out conversion);
                        tagInfo.Conversion = conversion;
                        tagInfo.MinValue = srcInfo.MinValue;
                        tagInfo.MaxValue = srcInfo.MaxValue;
                        tagInfo.MinProportion = srcInfo.MinProportion;
                        tagInfo.MaxProportion = srcInfo.MaxProportion;
                        tagInfo.GainValue = srcInfo.GainValue;
                        tagInfo.OffsetValue = srcInfo.OffsetValue;
                        decimal deadZone = 0;
                        decimal.TryParse(srcInfo.DeadZone, out deadZone);
                        tagInfo.DeadZone = deadZone;
                    }

                    break;
            }
            // This is the value GroupName keeps: the untrimmed column text, replacing the trimmed
            // assignment above.
            tagInfo.GroupName = srcInfo.GroupName;
            // Every imported base address is marked as a label address and shows the
            // station-reference option, whatever the row says.
            addressInfo.IsLabelAddress = true;
            addressInfo.UseStationReference = Convert.ToBoolean(srcInfo.IsUseStationNoIndex);
            addressInfo.UseStationReferenceIsVisible = true;
            // Any station or block index address already present is set to Word type before the
            // row's fields are applied.
            if (addressInfo.StationAddress != null)
            {
                addressInfo.StationAddress.AddressType = AddressType.Word;
            }

            if (addressInfo.NewSubAddressIndex != null)
            {
                addressInfo.NewSubAddressIndex.AddressType = AddressType.Word;
            }
            // An integer block index maps to Variable. Otherwise the block number is a Constant, matching
            // how Export writes IsUseBlockAddressIndex.
            addressInfo.NewSubAddressIndexType = Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex)
                ? NumberType.Variable
                : NumberType.Constant;

            try
            {
                string errormsg;
                // The row's text fields go to GetImportedAddressByCsvFields. A null result means
                // the row was not accepted, and errormsg goes through StringParser with the line
                // number filled in before it is added to failedList.
                var mainAddr = addressInfo.GetImportedAddressByCsvFields(services.DeviceService,
                    srcInfo.RegisterTypes, srcInfo.PlcId, srcInfo.RegName, srcInfo.UseWordAsBit, srcInfo.MainAddress,
                    srcInfo.SubAddress, srcInfo.StationNo, srcInfo.BlockAddress, srcInfo.DeviceAlias, out errormsg);
                if (mainAddr == null)
                {
                    failedList.Add(StringParser.Parse(errormsg).FormatWith(index + 2));
                    return false; ;
                }
            }
            catch (Exception)
            {
                // Any exception here becomes an InvalidDataException with the line number. The
                // caller rethrows the same kind, ending the import.
                throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(index + 2));
            }
            return true;
        }

        private static bool IsSupportAddress(FsServiceContainer services, MqttSimpleAddressLabel srcInfo)
        {
            // "0" is what export writes for an address without a PLC id, and such a row may not
            // use a station or block index.
            if (srcInfo.PlcId.Equals("0"))//PlcId = 0,当前项目使用的不是外置PLC,读写地址为服务器地址
            {
                if (Convert.ToBoolean(srcInfo.IsUseStationNoIndex) || Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex))
                {
                    return false;
                }
            }
            else
            {
                // int.Parse throws on a non-numeric PlcId, which ends the import through the
                // caller. A register not found by name (ignoring case) passes here and is left to
                // the address lookup. One found without sub-index support rejects a row that uses
                // a block index.
                var regInfo = services.DeviceService.GetRegInfosByDeviceId(int.Parse(srcInfo.PlcId)).FirstOrDefault(p => string.Equals(p.Name, srcInfo.RegName, StringComparison.OrdinalIgnoreCase));
                if (regInfo != null)
                {
                    if (regInfo.HasSubIndex == false && Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex))
                        return false;
                }
            }
            return true;
        }

        private static bool InitStationAddressInfo(FsServiceContainer services, MqttSimpleAddressLabel srcInfo, AddressInfo tagInfo, int index, ICollection<string> failedList)
        {
            // Fills the tag's existing StationAddress from the StationAddress columns, passing
            // empty strings for word-as-bit and sub-address. A null result adds the lookup's
            // message with the line number and returns false; an exception becomes an
            // import-ending InvalidDataException.
            var addressInfo = tagInfo.StationAddress;
            try
            {
                string errormsg;
                var mainAddr = addressInfo.GetImportedAddressByCsvFields(services.DeviceService,
                    srcInfo.StationAddressRegisterTypes, srcInfo.StationAddressPlcId, srcInfo.StationAddressRegName, string.Empty, srcInfo.StationAddressMainAddress,
                    string.Empty, srcInfo.StationAddressStationNo, srcInfo.StationAddressBlockAddress, srcInfo.StationAddressDeviceAlias, out errormsg);
                if (mainAddr == null)
                {
                    failedList.Add(StringParser.Parse(errormsg).FormatWith(index + 2));
                    return false;
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(index + 2));
            }
            return true;
        }

        private static bool InitBlockAddressInfo(FsServiceContainer services, MqttSimpleAddressLabel srcInfo, AddressInfo tagInfo, int index, ICollection<string> failedList)
        {
            // Mirrors InitStationAddressInfo for the block index address, using the BlockAddress
            // columns and the same rules for a null result and for exceptions.
            var addressInfo = tagInfo.NewSubAddressIndex;
            try
            {
                string errormsg;
                var mainAddr = addressInfo.GetImportedAddressByCsvFields(services.DeviceService,
                    srcInfo.BlockAddressRegisterTypes, srcInfo.BlockAddressPlcId, srcInfo.BlockAddressRegName, string.Empty, srcInfo.BlockAddressMainAddress, string.Empty,
                    srcInfo.BlockAddressStationNo, srcInfo.BlockAddressBlockAddress, srcInfo.BlockAddressDeviceAlias, out errormsg);
                if (mainAddr == null)
                {
                    failedList.Add(StringParser.Parse(errormsg).FormatWith(index + 2));
                    return false; ;
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(StringParser.Parse("${res:Export_DataFormatError}").FormatWith(index + 2));
            }

            return true;
        }

        /// <summary>
        /// Maps a localised data type name back to its enum value, so a file written under another
        /// UI language may not match. Each name is read back as the type that DataType.ToDataTypeString
        /// writes under it. Unknown text becomes Int16.
        /// </summary>
        private static DataType ToDataTypeString(string dataType)
        {
            // Each comparison is an exact, case-sensitive match against the current UI text, so
            // surrounding spaces prevent a match; the first matching name wins.
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType0}"))
            {
                return DataType.UInt16;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType1}"))
            {
                return DataType.Int16;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType2}"))
            {
                return DataType.UInt32;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType3}"))
            {
                return DataType.Int32;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType4}"))
            {
                return DataType.BCD16;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType5}"))
            {
                return DataType.BCD32;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType6}"))
            {
                return DataType.Single;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType7}"))
            {
                return DataType.Double;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType8}"))
            {
                return DataType.String;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType9}"))
            {
                return DataType.Hex16;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType10}"))
            {
                return DataType.Hex32;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType11}"))
            {
                return DataType.Binary16;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType12}"))
            {
                return DataType.Binary32;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType13}"))
            {
                return DataType.UInt64;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType14}"))
            {
                return DataType.Int64;
            }
            if (dataType == ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}"))
            {
                return DataType.Bool;
            }
            // Reached by any text that matches none of the names above, including an empty or null
            // cell.
            return DataType.Int16;
        }
    }
}
