/*
 * Moves address labels between the project and CSV files. Export resolves each label, following a
 * reference to another label where there is one, flattens its base, station-index and block-index
 * addresses into a SimpleAddressLabel row, and writes one CSV record per row after a header row.
 * Import reads SimpleAddressLabel rows and asks about name clashes with the labels passed in. It
 * rebuilds AddressLabelModel objects through GetImportedAddressByCsvFields and returns the merged
 * list of old and new labels, or null when nothing was taken. For some device types the chosen
 * file is first converted by CodesysTagParser into a temporary CSV with the same column layout,
 * and the shared loading code then reads that file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using Torvoto.Presentation.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

using Microsoft.Win32;

using Caliburn.Micro;

using CsvHelper;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Main;

using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    using EnumAddressLableMsgBoxResult = FenviDor.Hmi.ImportExport.EnumAddressLableMsgBoxResult;

    /// <summary>
    /// Implements IAddressLibImportExport for CSV files. It has no instance state apart from a
    /// constant, so every call fetches the current project's service container and works through
    /// it.
    /// </summary>
    public class AddressLabelImportExportCsv : IAddressLibImportExport
    {
        /// <summary>
        /// 导出到csv文件定义
        /// </summary>
        public const string StrLocal = "LOCAL:[本地寄存器]";
        /// <summary>
        /// Checks that the project and every label's device exist, then asks for a target file and
        /// confirms overwriting an existing CSV. It builds the rows, writes them and reports the
        /// exported and skipped counts. Cancelling a dialog, or any failure during writing, ends
        /// the method without the report.
        /// </summary>
        public void Export(IEnumerable<AddressLabelInfo> addressLabels)
        {
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // Materializes the input once, so the device check and GetBody see the same items
            // without enumerating the source twice.
            var enumerable = addressLabels as AddressLabelInfo[] ?? addressLabels.ToArray();
            // Stops when there is no open project or at the first label whose device id matches no
            // device. GetBody relies on this check, because it reads the found device's type
            // without a null test.
            if (!CheckDeviceIsExist(services, enumerable)) return;
            var fileName = FilePathHelper.GetDefaultExportPath("_TagLib_", ".csv");
            var saveDialog = FileDialogHelper.SaveFileDialog(fileName, "*.csv", "csv files|*.csv");
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            if (saveDialog.ShowDialog() != true || string.IsNullOrEmpty(saveDialog.FileName)) return;
            // Lists the CSV files in the target folder so the overwrite question is asked only
            // when the chosen path already exists, compared ignoring case; declining cancels the
            // export.
            var fileInfos = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.csv");
            if (fileInfos != null && fileInfos.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
            {
                if (!FenviDor.Services.Fs.MessageService.AskQuestion("${res:FileFolder_FileExsit}".Parse(),
                    "${res:FenviDor.HMI.AudioConfigView_Tip}".Parse())) return;
            }

            // The first entry is the header row built from SimpleAddressLabel. The same field loop
            // below writes it like the data rows, and the exported count later subtracts one for
            // it.
            var successList = new List<SimpleAddressLabel>
            {
                ImportExportHelper.GetCsvHeadName<SimpleAddressLabel>()
            };
            // ignore receives the number of labels on Modbus devices, which get no row.
            GetBody(services,enumerable, successList, out var ignore);
            try
            {
                // The false argument truncates an existing file instead of appending to it. Text
                // is encoded with Encoding.Default.
                using (var sw = new StreamWriter(saveDialog.FileName, false, System.Text.Encoding.Default))
                {
                    var csv = new CsvWriter(sw);
                    // The order of these fields fixes the column order of the file. The first 28
                    // columns match, name for name, the fixed header arrays used when device files
                    // are converted for import; Description and GroupName follow them.
                    foreach (var item in successList)
                    {
                        csv.WriteField(item.Sn);
                        csv.WriteField(item.LabelName);
                        csv.WriteField(item.DeviceAlias);
                        csv.WriteField(item.RegName);
                        csv.WriteField(item.RegisterTypes);
                        csv.WriteField(item.StationNo);
                        csv.WriteField(item.IsUseStationNoIndex);
                        csv.WriteField(item.MainAddress);
                        csv.WriteField(item.SubAddress);
                        csv.WriteField(item.BlockAddress);
                        csv.WriteField(item.IsUseBlockAddressIndex);
                        csv.WriteField(item.UseWordAsBit);
                        csv.WriteField(item.StationAddressDeviceAlias);
                        csv.WriteField(item.StationAddressRegName);
                        csv.WriteField(item.StationAddressRegisterTypes);
                        csv.WriteField(item.StationAddressStationNo);
                        csv.WriteField(item.StationAddressMainAddress);
                        csv.WriteField(item.StationAddressBlockAddress);
                        csv.WriteField(item.BlockAddressDeviceAlias);
                        csv.WriteField(item.BlockAddressRegName);
                        csv.WriteField(item.BlockAddressRegisterTypes);
                        csv.WriteField(item.BlockAddressStationNo);
                        csv.WriteField(item.BlockAddressMainAddress);
                        csv.WriteField(item.BlockAddressBlockAddress);
                        csv.WriteField(item.PlcId);
                        csv.WriteField(item.StationAddressPlcId);
                        csv.WriteField(item.BlockAddressPlcId);
                        csv.WriteField(item.Version);
                        csv.WriteField(item.Description);
                        csv.WriteField(item.GroupName);
                        // NextRecord ends the current row, so each SimpleAddressLabel, including
                        // the header, becomes one line.
                        csv.NextRecord();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while opening or writing the file, for example one that another
                // program holds open, lands here; the user sees a message and no report.
                MessageService.Show("${res:TextLibrary_CSVFile_BeingProcessed}".Parse(),
                                      "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
                return;
            }

            var msg = new List<string>();
            // Example: three labels of which one is on a Modbus device give a header plus two
            // rows, so the success line shows 2 and the ignore line shows 1.
            msg.Add("${res:AddressLabelLib_ExportSuccessCount}".Parse().FormatWith(successList.Count - 1));
            if (ignore > 0)
                msg.Add("${res:AddressLabelLib_ExportIgnoreCount}".Parse().FormatWith(ignore));

            var windowManager = IoC.Get<IWindowManager>();
            // The saved path is handed to the report dialog together with the messages.
            var viewModel = new ImportExportMessageBoxViewModel(msg, saveDialog.FileName, true);
            windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Converts each label to a row, in input order, appending to successList after the header.
        /// Labels on Modbus devices are counted in ignore and skipped. Station and block columns
        /// are filled only when the label uses a station reference or a variable block index.
        /// </summary>
        private static void GetBody(FsServiceContainer services, IEnumerable<AddressLabelInfo> srcItems, ICollection<SimpleAddressLabel> successList, out int ignore)
        {
            ignore = 0;
            var index = 1;
            using (var service =
                   AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false, false))
            using (var progress = service.CreateSubTask(1))
            {
                var enumerable = srcItems as AddressLabelInfo[] ?? srcItems.ToArray();
                // count is the full input size, including skipped Modbus labels. index starts at 1
                // and rises only after a row is added, so the progress bar advances only for
                // labels that are written.
                var count = enumerable.Length;
                foreach (var srcItem in enumerable)
                {
                    // The device lookup does not return null here, because CheckDeviceIsExist has
                    // already confirmed every label's device.
                    if (services.DeviceService.Devices.FirstOrDefault(t => t.Id == srcItem.AddressInfo.DeviceId)
                        .DeviceType == DeviceType.Modbus)
                    {
                        ignore++;
                        continue;
                    }
                    var tagInfo = new SimpleAddressLabel();
                    //0
                    InitBaseAddressInfo(services, srcItem, tagInfo);
                    //1
                    if (srcItem.AddressInfo.UseStationReference)
                        InitStationAddressInfo(services, srcItem.AddressInfo.StationAddress, tagInfo);
                    //2
                    if (Convert.ToBoolean(tagInfo.IsUseBlockAddressIndex))
                        InitBlockAddressInfo(services, srcItem.AddressInfo.NewSubAddressIndex, tagInfo);
                    // A row is added even when InitBaseAddressInfo returned early on an unresolved
                    // label reference; such a row keeps empty fields.
                    successList.Add(tagInfo);
                    index++;
                    progress.Progress = (double)index / count;
                }
            }
        }

        /// <summary>
        /// Fills the base columns of one row. When the label's address refers to another label,
        /// that label's address is used. If the reference cannot be resolved, the method returns
        /// and leaves every field of the row unset.
        /// </summary>
        private static void InitBaseAddressInfo(FsServiceContainer services, AddressLabelInfo srcInfo, SimpleAddressLabel tagInfo)
        {
            var addressInfo = srcInfo.AddressInfo.IsLabelAddress
                ? services.AddressLabelService.Labels.TryGetValue(srcInfo.AddressInfo.AddressLabelId)?.Address
                : srcInfo.AddressInfo;
            if (addressInfo == null) return;
            // GetAddressInfo supplies the PLC id, real register id and owning device; regType
            // below comes from the raw register id. Registers are then matched on real id and
            // width together.
            var result = GetAddressInfo(services, addressInfo);
            var plcId = result.Item1;
            var registerId = result.Item2;
            var device = result.Item3;
            var localDevice = ((IReadonlyDeviceService)services.DeviceService)?.GetLocalDevice();
            var regType = addressInfo.RegisterId.GetAddressWidthType();
            tagInfo.Sn = srcInfo.Id.ToString();
            tagInfo.LabelName = srcInfo.Name;
            tagInfo.DeviceAlias = services.DeviceService.GetDeviceAliasByDeviceId(addressInfo.DeviceId);
            // The register name is filled only for devices whose configuration exposes registers.
            // With a null PLC id the local device's registers are searched by id alone; otherwise
            // both id and address width must match.
            if (device.GetConfiguration() is IHasRegisters hasRegister)
                tagInfo.RegName = plcId == null ? localDevice.GetConfiguration().Registers.First(t => t.RegisterId == registerId).Name : hasRegister.Registers.First(t => t.RegisterId == registerId && t.AddressWidth == regType).Name;
            tagInfo.RegisterTypes = regType.ToString();
            tagInfo.StationNo = addressInfo.StationNo.ToString();
            tagInfo.IsUseStationNoIndex = addressInfo.UseStationReference.ToString();
            tagInfo.MainAddress = addressInfo.MainAddress.ToString();
            tagInfo.SubAddress = addressInfo.SubAddress.ToString();
            // BlockAddress is only written for a constant block index. A variable index is what marks
            // the block index as used, which is the inverse mapping applied on import.
            tagInfo.BlockAddress = addressInfo.NewSubAddressIndexType == NumberType.Constant ? addressInfo.SubAddressIndex.ToString() : string.Empty;
            tagInfo.IsUseBlockAddressIndex = (addressInfo.NewSubAddressIndexType == NumberType.Variable).ToString();
            tagInfo.UseWordAsBit = addressInfo.UseByteReference.ToString();
            // A missing PLC id is written as "0". IsSupportAddress reads that value on import as a
            // local address, where no station or block index is allowed.
            tagInfo.PlcId = plcId?.ToString() ?? "0";
            tagInfo.Version = "1";
            tagInfo.Description = srcInfo.Description;
            tagInfo.GroupName = srcInfo.GroupName;
        }

        /// <summary>
        /// Fills the StationAddress columns from the address that supplies the station number. A
        /// label reference is followed as in the base case. A null or unresolved address leaves
        /// these columns empty.
        /// </summary>
        private static void InitStationAddressInfo(FsServiceContainer services, IWritableAddress srcInfo, SimpleAddressLabel tagInfo)
        {
            if (srcInfo == null) return;
            var addressInfo = srcInfo.IsLabelAddress
                ? services.AddressLabelService.Labels.TryGetValue(srcInfo.AddressLabelId)?.Address
                : srcInfo;
            if (addressInfo == null) return;
            var result = GetAddressInfo(services, addressInfo);
            var plcId = result.Item1;
            var registerId = result.Item2;
            var device = result.Item3;
            var local = result.Item4;
            var regType = result.Item5;
            // An address without a PLC id is written with StrLocal in place of a device alias;
            // otherwise the device's alias is looked up by its id.
            tagInfo.StationAddressDeviceAlias = plcId == null ? StrLocal : services.DeviceService.GetDeviceAliasByDeviceId(addressInfo.DeviceId);
            // Register lookup mirrors the base case: id only on the local device, id plus width on
            // others. For a device without registers the name stays null.
            tagInfo.StationAddressRegName = plcId == null ? local.GetConfiguration().Registers.First(t => t.RegisterId == registerId).Name : (device.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == registerId && t.AddressWidth == regType).Name;
            tagInfo.StationAddressRegisterTypes = regType.ToString();
            tagInfo.StationAddressStationNo = addressInfo.StationNo.ToString();
            tagInfo.StationAddressMainAddress = addressInfo.MainAddress.ToString();
            // Unlike the base BlockAddress column, this one always holds SubAddressIndex, with no
            // check of the index type.
            tagInfo.StationAddressBlockAddress = addressInfo.SubAddressIndex.ToString();
            tagInfo.StationAddressPlcId = plcId?.ToString() ?? "0";
        }

        /// <summary>
        /// Fills the BlockAddress columns from the address that supplies the block index, by the
        /// same steps as InitStationAddressInfo.
        /// </summary>
        private static void InitBlockAddressInfo(FsServiceContainer services, IWritableAddress srcInfo, SimpleAddressLabel tagInfo)
        {
            if (srcInfo == null) return;
            var addressInfo = srcInfo.IsLabelAddress
                ? services.AddressLabelService.Labels.TryGetValue(srcInfo.AddressLabelId)?.Address
                : srcInfo;
            if (addressInfo == null) return;
            var result = GetAddressInfo(services, addressInfo);
            var plcId = result.Item1;
            var registerId = result.Item2;
            var device = result.Item3;
            var local = result.Item4;
            var regType = result.Item5;
            tagInfo.BlockAddressDeviceAlias = plcId == null ? StrLocal : services.DeviceService.GetDeviceAliasByDeviceId(addressInfo.DeviceId);
            tagInfo.BlockAddressRegName = plcId == null ? local.GetConfiguration().Registers.First(t => t.RegisterId == registerId).Name : (device.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == registerId && t.AddressWidth == regType).Name;
            tagInfo.BlockAddressRegisterTypes = regType.ToString();
            tagInfo.BlockAddressStationNo = addressInfo.StationNo.ToString();
            tagInfo.BlockAddressMainAddress = addressInfo.MainAddress.ToString();
            tagInfo.BlockAddressBlockAddress = addressInfo.SubAddressIndex.ToString();
            tagInfo.BlockAddressPlcId = plcId?.ToString() ?? "0";
        }
        /// <summary>
        /// Gathers in one tuple what the three export fillers need from one address: the PLC id
        /// (null for the local device), the real register id, the owning device, the local device,
        /// and the width taken from the raw register id.
        /// </summary>
        private static Tuple<int?, uint, IDevice, ILocalDevice, AddressWidthType> GetAddressInfo(FsServiceContainer services, IWritableAddress rawAddress)
        {
            var plcId = services.DeviceService.GetPLCIdByDeviceId(rawAddress.DeviceId);
            var registerId = AddressHelper.GetRealRegisterId(rawAddress.RegisterId);
            var device = services.DeviceService.GetDeviceByDeviceId(rawAddress.DeviceId);
            var localDevice = services.DeviceService.GetLocalDevice();
            var regType = rawAddress.RegisterId.GetAddressWidthType();
            return Tuple.Create(plcId, registerId, device, localDevice, regType);
        }

        /// <summary>
        /// Returns false and shows a message when there is no project, or at the first label whose
        /// device id is not among the project's devices. An empty label list passes.
        /// </summary>
        private static bool CheckDeviceIsExist(FsServiceContainer services, IEnumerable<AddressLabelInfo> srcItems)
        {
            if (services == null)
            {
                MessageService.Show("${res:Torvoto.HmiServices.ServiceNotFound}".Parse());
                return false;
            }
            var devices = services.DeviceService;

            foreach (var item in srcItems)
            {
                var device = devices.Devices.FirstOrDefault(t => t.Id == item.AddressInfo.DeviceId);
                if (device == null)
                {
                    MessageService.Show("${res:AddressLabelExport_DeviceAliasNotExist}".Parse().FormatWith(item.Name));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 从csv文件获取
        /// </summary>
        /// <param name="source"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>

        public IEnumerable<IAddressLabel> Import(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel=false)
        {
            // Returns null when the dialog is cancelled, the file does not exist, or loading
            // fails. Only a device id for which IsInovanceVariableTag holds takes the conversion
            // path; every other file is loaded directly as a CSV in the export layout.
            var dialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
                return null;

            //code sys编辑软件导出的csv文件转换分割符后导入
            if (deviceId != null && deviceId != Guid.Empty)
            {
                // The device looked up by id is passed to the parser together with the file.
                var hmi = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId.Value) as IObservableDevice;
                var isInovance = VariableTagManager.Instance.IsInovanceVariableTag(deviceId);
                if (isInovance)
                {
                    try
                    {
                        var directory = Path.GetDirectoryName(dialog.FileName);
                        // Fixed header of 28 names, identical in order to the first 28 export
                        // columns, so the converted file can be read as SimpleAddressLabel rows;
                        // it has no Description or GroupName column.
                        var head = new string[]{"Sn",
"LabelName",
"DeviceAlias",
"RegName",
"RegisterTypes",
"StationNo",
"IsUseStationNoIndex",
"MainAddress",
"SubAddress",
"BlockAddress",
"IsUseBlockAddressIndex",
"UseWordAsBit",
"StationAddressDeviceAlias",
"StationAddressRegName",
"StationAddressRegisterTypes",
"StationAddressStationNo",
"StationAddressMainAddress",
"StationAddressBlockAddress",
"BlockAddressDeviceAlias",
"BlockAddressRegName",
"BlockAddressRegisterTypes",
"BlockAddressStationNo",
"BlockAddressMainAddress",
"BlockAddressBlockAddress",
"PlcId",
"StationAddressPlcId",
"BlockAddressPlcId",
"Version"
};
                        // The converted file goes next to the source under a fresh GUID name, so
                        // it cannot replace an existing file.
                        var newName = Path.Combine(directory, $"{Guid.NewGuid()}.csv");
                        var tagArrs = new string[head.Length];
                        var arr = new List<string[]>();
                        // The parser returns one string array per label, and each array is written
                        // as one line under the header.
                        arr = CodesysTagParser.ImportFieldParserTag(dialog.FileName, tagArrs, head, hmi);
                        using (var areaList = new StreamWriter(newName, false, System.Text.Encoding.Default))
                        {
                            foreach (var headStringu in head)
                            {
                                // Every header name and value is followed by a comma, so each line
                                // ends with a separator. Values are written as they are, without
                                // quoting.
                                areaList.Write(headStringu + ",");
                            }
                            areaList.WriteLine();
                            foreach (var item in arr)
                            {
                                foreach (var v in item)
                                {
                                    areaList.Write(v + ",");
                                }

                                areaList.WriteLine();
                            }
                        }
                        // The four-argument overload is called with isInovance true, so this
                        // temporary file is deleted after the report dialog.
                        return LoadFromFile(newName, source, IsMqttLabel, isInovance);
                    }
                    catch (Exception)
                    {
                        // A failure during parsing, writing or loading ends in this one message
                        // and a null result.
                        MessageService.Show("${res:Torvoto.Payment.Please.import.a.valid.Huichuan.variable.label}".Parse());
                        return null;
                    }

                }
            }

            // With three arguments the compiler chooses the three-parameter LoadFromFile, because
            // it needs no default values. That overload never deletes the file, so the user's own
            // file stays in place.
            return LoadFromFile(dialog.FileName, source, IsMqttLabel);
        }

        /// <summary>
        /// Splits a short tag string into a type prefix and a hexadecimal address. The outputs
        /// start empty and keep only what the steps below set. A false result means the length is
        /// out of range or a character is not a digit or capital letter.
        /// </summary>
        private bool GetTypeAndAddr(string stuff, out string retType, out string retRegisterTypes, out string retAddr, out string retSubAddr)
        {
            retType = "";
            retRegisterTypes = "";
            retAddr = "";
            retSubAddr = "";
            // Strings of 20 characters or more are rejected before their bytes are copied into the
            // 30-byte buffer. Bytes past the text stay zero.
            if (stuff.Length >= 20) return false;
            var bytes = new byte[30];
            Encoding.Default.GetBytes(stuff).CopyTo(bytes, 0);
            // A leading "UW" sets the word type and "UB" the bit type. Any other prefix leaves
            // both type outputs empty, and parsing goes on.
            if (bytes[0] == 'U' && bytes[1] == 'W')
            {
                retType = "UW";
                retRegisterTypes = "Word";
            }
            if (bytes[0] == 'U' && bytes[1] == 'B')
            {
                retType = "UB";
                retRegisterTypes = "Bit";
            }
            // Only strings of 4 to 10 characters reach the digit loops.
            var addrLength = stuff.Length - 3;
            if (addrLength <= 0 || addrLength >= 8) return false;
            var digits = new byte[8];
            // Copies the last eight characters right-aligned into digits, so the final character
            // lands in digits[7]. Spaces and positions before the start of the string stay zero.
            for (var i = 7; i >= 0; i--)
            {
                var pos = stuff.Length - 1 - (7 - i);
                if (pos >= 0 && bytes[pos] != ' ')
                    digits[i] = bytes[pos];
            }
            // Each nonzero slot becomes a digit value: '0' to '9' give 0 to 9 and 'A' to 'Z' give
            // 10 upward. Any other byte fails the whole parse. Zero slots are skipped and count as
            // 0.
            for (var i = 0; i < 8; i++)
            {
                if (digits[i] == 0) continue;
                if (digits[i] >= '0' && digits[i] <= '9')
                    digits[i] = (byte)(digits[i] - '0');
                else if (digits[i] >= 'A' && digits[i] <= 'Z')
                    digits[i] = (byte)(digits[i] - 'A' + 10);
                else
                    return false;
            }
            var value = 0;
            // Slot i carries the weight 16^(7-i), so digits[7] is the ones place.
            for (var i = 0; i < 8; i++)
            {
                value += digits[i] << 4 * (7 - i);
            }
            // The lowest hex digit becomes the sub-address and the rest the address. Example: a
            // value of 0x1A3 (419) gives address 26 (419 / 16) and sub-address 3 (419 % 16).
            retAddr = (value / 16).ToString();
            retSubAddr = (value % 16).ToString();
            return true;
        }

        /// <summary>
        /// Takes the same loading steps as the three-parameter overload. The one difference: when
        /// isInovance is true, the file is deleted after the report dialog. Callers pass the
        /// temporary files they have converted.
        /// </summary>
        private static IEnumerable<IAddressLabel> LoadFromFile(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false,bool isInovance=false)
        {
            var failedList = new List<string>();
            var resList = new List<IAddressLabel>();
            int success = 0;
            int ingore = 0;
            // resList starts with all existing labels. Imported rows either replace a matching
            // entry or are appended, so the returned list is the complete new label set, not only
            // the imported part.
            var enumerable = source as AddressLabelInfo[] ?? source.ToArray();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            resList.AddRange(enumerable);
            try
            {
                // Every exception from reading, the clash check or row parsing is caught below,
                // where its type selects the message; the import then ends with null.
                var rows = ImportExportHelper.ReadCsvFileRows<SimpleAddressLabel>(fileName);
                var resActionType = IsShowOverrideMsgBox(enumerable, rows, out var overrideLabels);
                // Choosing Cancel in the clash dialog ends the import before any label is built.
                if (resActionType == EnumAddressLableMsgBoxResult.Cancel) return null;
                using (var service = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false, false))
                using (var progress = service.CreateSubTask(1))
                {
                    for (var i = 0; i < rows.Count; ++i)
                    {
                        // With Skip, only rows in overrideLabels go on: those are the rows without
                        // a name and device clash. Clashing rows are counted as ignored.
                        if (resActionType == EnumAddressLableMsgBoxResult.Skip &&
                             !overrideLabels.Any(t => t.LabelName.Trim().Equals(rows[i].LabelName.Trim()))) { ingore++; continue; }
                        if (string.IsNullOrEmpty(rows[i].LabelName.Trim()))
                        {
                            failedList.Add(("${res:AddressLabelErrorLabelName}".Parse()).FormatWith(i + 2));
                            continue;
                        }
                        // A row naming an existing label on the same device must keep that label's
                        // address widths. A row that would change them fails instead of being
                        // imported.
                        if (IsAddressWidthChanged(enumerable, rows[i]))
                        {
                            failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                            continue;
                        }
                        // Fresh label and sub-address models are built first, because the Init
                        // methods write straight into AddressInfo, StationAddress and
                        // NewSubAddressIndex.
                        var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto());
                        addressLabel.IsMqttLabel = IsMqttLabel;

                        addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.StationAddress = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.NewSubAddressIndex = AddressModel.Load(new AddressInfoDto());
                        try
                        {
                            // Each failing step adds its own message and skips the row. The
                            // station and block parts are parsed only when the row's flags ask for
                            // them.
                            if (!InitBaseAddressInfo(services, rows[i], addressLabel, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseStationNoIndex) && !InitStationAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseBlockAddressIndex) && !InitBlockAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;

                        }
                        catch (Exception)
                        {
                            // Any unexpected exception, such as an Sn that is not a GUID, stops
                            // the whole import. This InvalidDataException carries the row number
                            // and reaches the catch below that shows its message.
                            throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                        }
                        // A match on trimmed name, MQTT flag and device id counts as an update:
                        // the new label takes the old Id and the old entry is removed, so the list
                        // keeps one label for that key.
                        var getLables = resList.Find(o =>
                         o.Name.Trim().Equals(addressLabel.Name.Trim()) &&
                    o.IsMqttLabel.Equals(addressLabel.IsMqttLabel) &&
                         o.Address?.DeviceId == addressLabel.AddressInfo?.DeviceId);
                        if (getLables != null)
                        {
                            success++;
                            addressLabel.Id = getLables.Id;
                            resList.Remove(getLables);
                        }


                        // If a label of the other MQTT kind in the project already uses this Id,
                        // the new label gets a fresh GUID, so the two kinds never share an Id.
                        if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.Labels.FirstOrDefault(x => x.Id == addressLabel.Id && x.IsMqttLabel != IsMqttLabel) != null)
                            addressLabel.Id = Guid.NewGuid();

                        resList.Add(addressLabel);

                        progress.Progress = (double)i / rows.Count;
                    }
                }
                // Without matches the count is the number of labels appended: 2 existing labels
                // and 5 rows with 1 failure leave resList at 6, giving 4. With at least one match
                // it is rows minus failures, 5 - 1 = 4.
                var unSaveCount = success > 0 ? rows.Count - failedList.Count : resList.Count - enumerable.Length;
                var msg = ImportExportHelper.GetImportReportMessage(unSaveCount, ingore, failedList).Distinct().ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new ImportExportMessageBoxViewModel(msg);
                windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
                // The converted temporary file is removed only after the report has been shown.
                if (isInovance) System.IO.File.Delete(fileName);
                // Null tells the caller that nothing was imported, even though the report has
                // already been shown.
                return unSaveCount <= 0 ? null : resList;
            }
            catch (FileFormatException e)
            {
                MessageService.Show("${res:FileFormatException}".Parse(),
                                      "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (InvalidDataException e)
            {
                // This message is the row-numbered text built where the exception was thrown.
                MessageService.Show(e.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show("${res:Csv_FileVersionError}".Parse(),
                                      "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse());
            }
            catch (Exception)
            {
                MessageService.Show("${res:TextLibrary_CSVFile_BeingProcessed}".Parse(),
                                       "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }

            return null;
        }

        /// <summary>
        /// Loads a file the user picked directly, by the same steps as the four-parameter overload.
        /// The file is never deleted here.
        /// </summary>
        private static IEnumerable<IAddressLabel> LoadFromFile(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false)
        {
            var failedList = new List<string>();
            var resList = new List<IAddressLabel>();
            int success = 0;
            int ingore = 0;
            var enumerable = source as AddressLabelInfo[] ?? source.ToArray();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            resList.AddRange(enumerable);
            try
            {
                var rows = ImportExportHelper.ReadCsvFileRows<SimpleAddressLabel>(fileName);
                var resActionType = IsShowOverrideMsgBox(enumerable, rows, out var overrideLabels);
                if (resActionType == EnumAddressLableMsgBoxResult.Cancel) return null;
                using (var service = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false, false))
                using (var progress = service.CreateSubTask(1))
                {
                    for (var i = 0; i < rows.Count; ++i)
                    {
                        if (resActionType == EnumAddressLableMsgBoxResult.Skip &&
                             !overrideLabels.Any(t => t.LabelName.Trim().Equals(rows[i].LabelName.Trim()))) { ingore++; continue; }
                        if (string.IsNullOrEmpty(rows[i].LabelName.Trim()))
                        {
                            failedList.Add(("${res:AddressLabelErrorLabelName}".Parse()).FormatWith(i + 2));
                            continue;
                        }
                        if (IsAddressWidthChanged(enumerable, rows[i]))
                        {
                            failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                            continue;
                        }
                        var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto()); 
                        addressLabel.IsMqttLabel = IsMqttLabel;

                        addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.StationAddress = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.NewSubAddressIndex = AddressModel.Load(new AddressInfoDto());
                        try
                        {
                            if (!InitBaseAddressInfo(services, rows[i], addressLabel, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseStationNoIndex) && !InitStationAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseBlockAddressIndex) && !InitBlockAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;
                        }
                        catch (Exception)
                        {
                            throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                        }
                        var getLables = resList.Find(o =>
                         o.Name.Trim().Equals(addressLabel.Name.Trim()) &&
                    o.IsMqttLabel.Equals(addressLabel.IsMqttLabel) &&
                         o.Address?.DeviceId == addressLabel.AddressInfo?.DeviceId);
                        if (getLables != null)
                        {
                            success++;
                            addressLabel.Id = getLables.Id;
                            resList.Remove(getLables);
                        }


                        if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.Labels.FirstOrDefault(x => x.Id == addressLabel.Id && x.IsMqttLabel != IsMqttLabel) != null)
                            addressLabel.Id = Guid.NewGuid();

                        resList.Add(addressLabel);

                        progress.Progress = (double)i / rows.Count;
                    }
                }
                // Same count rule as the four-parameter overload: with matches it is rows minus
                // failures, without them the number of appended labels.
                var unSaveCount = success > 0 ? rows.Count - failedList.Count : resList.Count - enumerable.Length;
                var msg = ImportExportHelper.GetImportReportMessage(unSaveCount, ingore, failedList).Distinct().ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new ImportExportMessageBoxViewModel(msg);
                windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
                if (unSaveCount <= 0)
                    return null;
                return resList;
            }
            catch (FileFormatException e)
            {
                MessageService.Show("${res:FileFormatException}".Parse(),
                                      "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (InvalidDataException e)
            {
                MessageService.Show(e.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show("${res:Csv_FileVersionError}".Parse(),
      "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse());
            }
            catch (Exception)
            {
                MessageService.Show("${res:TextLibrary_CSVFile_BeingProcessed}".Parse(),
                                       "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }

            return null;
        }

        /// <summary>
        /// Rejects a row before any address parsing when a Bit register is combined with
        /// word-as-bit, or when IsSupportAddress refuses its index use. Otherwise it copies the
        /// identity fields and builds the label's own address.
        /// </summary>
        private static bool InitBaseAddressInfo(FsServiceContainer services, SimpleAddressLabel srcInfo, AddressLabelModel tagInfo, int index, ICollection<string> failedList)
        {
            var addressInfo = tagInfo.AddressInfo;
            if (string.Equals(srcInfo.RegisterTypes, "Bit", StringComparison.CurrentCultureIgnoreCase) && Convert.ToBoolean(srcInfo.UseWordAsBit))
            {
                failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(index + 2));
                return false;
            }
            if (!IsSupportAddress(services, srcInfo))
            {
                failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(index + 2));
                return false;
            }
            // A blank Sn gets a new GUID, written back to the row. A non-blank Sn that is not a
            // GUID makes Guid.Parse throw, and the caller turns that into an error that ends the
            // import.
            if (string.IsNullOrEmpty(srcInfo.Sn))
            {
                srcInfo.Sn = Guid.NewGuid().ToString();
            }
            tagInfo.Id = Guid.Parse(srcInfo.Sn);
            tagInfo.Name = srcInfo.LabelName;
            tagInfo.Description = srcInfo.Description;
            tagInfo.GroupName = srcInfo.GroupName;
            // AccessRight is optional: an empty or non-numeric value leaves the model's value
            // unchanged.
            int accessRight = 0;
            if (int.TryParse(srcInfo.AccessRight,out accessRight))
            {
                tagInfo.AccessRight = accessRight;
            }
            // The label's own address is marked as a label address with its station reference
            // shown, and both sub-addresses are set to Local type.
            addressInfo.IsLabelAddress = true;
            addressInfo.UseStationReference = Convert.ToBoolean(srcInfo.IsUseStationNoIndex);
            addressInfo.UseStationReferenceIsVisible = true;
            addressInfo.StationAddress.AddressType = AddressType.Local;
            addressInfo.NewSubAddressIndex.AddressType = AddressType.Local;
            // This is the inverse of the export mapping: the "use block index" flag true maps to
            // Variable.
            addressInfo.NewSubAddressIndexType = Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex) ? NumberType.Variable : NumberType.Constant;
            try
            {
                // GetImportedAddressByCsvFields fills addressInfo from the text columns and
                // returns null on failure. errMsg is then a resource text that still takes the row
                // number.
                if (addressInfo.GetImportedAddressByCsvFields(services.DeviceService, srcInfo.RegisterTypes, srcInfo.PlcId, srcInfo.RegName, srcInfo.UseWordAsBit, srcInfo.MainAddress, srcInfo.SubAddress, srcInfo.StationNo, srcInfo.BlockAddress, srcInfo.DeviceAlias, out var errMsg) == null)
                {
                    failedList.Add(errMsg.Parse().FormatWith(index + 2));
                    return false;
                }
            }
            catch (Exception)
            {
                throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(index + 2));
            }

            return true;
        }

        /// <summary>
        /// Builds the station sub-address from the StationAddress columns. Empty strings go to the
        /// word-as-bit and sub-address parameters, because the station columns have neither.
        /// </summary>
        private static bool InitStationAddressInfo(FsServiceContainer services, SimpleAddressLabel srcInfo, AddressModel tagInfo, int index, ICollection<string> failedList)
        {
            var addressInfo = tagInfo.StationAddress;
            try
            {
                if (addressInfo.GetImportedAddressByCsvFields(services.DeviceService, srcInfo.StationAddressRegisterTypes, srcInfo.StationAddressPlcId, srcInfo.StationAddressRegName,
                        string.Empty, srcInfo.StationAddressMainAddress, string.Empty, srcInfo.StationAddressStationNo, srcInfo.StationAddressBlockAddress,
                        srcInfo.StationAddressDeviceAlias, out var errMsg) == null)
                {
                    failedList.Add(errMsg.Parse().FormatWith(index + 2));
                    return false;
                }
            }
            catch (Exception)
            {
                throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(index + 2));
            }

            return true;
        }

        /// <summary>
        /// Builds the block sub-address from the BlockAddress columns, passing empty word-as-bit
        /// and sub-address values as the station case does.
        /// </summary>
        private static bool InitBlockAddressInfo(FsServiceContainer services, SimpleAddressLabel srcInfo, AddressModel tagInfo, int index, ICollection<string> failedList)
        {
            var addressInfo = tagInfo.NewSubAddressIndex;
            try
            {
                if (addressInfo.GetImportedAddressByCsvFields(services.DeviceService, srcInfo.BlockAddressRegisterTypes, srcInfo.BlockAddressPlcId, srcInfo.BlockAddressRegName,
                        string.Empty, srcInfo.BlockAddressMainAddress, string.Empty, srcInfo.BlockAddressStationNo, srcInfo.BlockAddressBlockAddress,
                        srcInfo.BlockAddressDeviceAlias, out var errMsg) == null)
                {
                    failedList.Add(errMsg.Parse().FormatWith(index + 2));
                    return false;
                }
            }
            catch (Exception)
            {
                throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(index + 2));
            }

            return true;
        }

        /// <summary>
        /// Splits rows into clashes and the rest. A clash is a row with the same label name and
        /// device alias as an existing label, ignoring case. The rest go to resLabels. With no
        /// existing labels, or with no clash, it returns Override without a dialog; otherwise the
        /// dialog's choice is returned.
        /// </summary>
        private static EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(AddressLabelInfo[] srcLabels, IEnumerable<SimpleAddressLabel> tagLabels, out List<SimpleAddressLabel> resLabels)
        {
            resLabels = new List<SimpleAddressLabel>(); var failedList = new List<string>();
            if (srcLabels.Length == 0) return EnumAddressLableMsgBoxResult.Override;
            using (var service = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibChecking}".Parse(), false, false))
            using (var progress = service.CreateSubTask(1))
            {
                var labels = tagLabels as SimpleAddressLabel[] ?? tagLabels.ToArray();
                var count = labels.Length;
                for (var i = 0; i < count; i++)
                {
                    if (labels[i].LabelName == null)
                    { 
                        // A row without a LabelName throws before any dialog, and the loader's
                        // catch shows this as a message.
                        throw new System.IO.InvalidDataException("${res:iotmqtt.System.Label.name.cannot.be.empty}".Parse());
                    }
                    //判断标签名和设备名是否全相同
                    if (srcLabels.Any(t => t.Name.Equals(labels[i].LabelName.Trim(), StringComparison.OrdinalIgnoreCase) &&
                    labels[i].DeviceAlias.Trim().Equals(t.AddressInfo?.DeviceInfo?.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        failedList.Add(labels[i].LabelName);
                    }
                    else
                    {
                        //判断标签ID是否重复
                        if (srcLabels.Any(t => t.Id.ToString().Equals(labels[i].Sn.Trim(), StringComparison.OrdinalIgnoreCase)))
                        {
                            labels[i].Sn = Guid.NewGuid().ToString();
                        }
                        resLabels.Add(labels[i]);
                    }
                    progress.Progress = (double)i / count;
                }
            }
            if (failedList.Count <= 0) return EnumAddressLableMsgBoxResult.Override;
            // Only the clashing label names are listed in the dialog. Its result decides between
            // overriding, skipping and cancelling.
            var msg = ImportExportHelper.GetImportReportMessage(failedList).ToList();
            var windowManager = IoC.Get<IWindowManager>();
            var viewModel = new ImportExportMessageBoxViewModel(msg, true);
            windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
            return viewModel.Result;
        }

        /// <summary>
        /// A PlcId of "0" marks a local address, on which neither a station nor a block index is
        /// allowed. For other PLC ids the register is looked up by name, ignoring case. A block
        /// index is refused only when that register is found and has no sub-index, so an unknown
        /// register name passes here. A non-numeric PlcId makes int.Parse throw.
        /// </summary>
        private static bool IsSupportAddress(FsServiceContainer services, SimpleAddressLabel srcInfo)
        {
            if (srcInfo.PlcId.Equals("0"))
            {
                if (Convert.ToBoolean(srcInfo.IsUseStationNoIndex) || Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex))
                    return false;
            }
            else
            {
                //是否有 SubIndex
                var regInfo = services.DeviceService.GetRegInfosByDeviceId(int.Parse(srcInfo.PlcId)).FirstOrDefault(p =>
                    string.Equals(p.Name, srcInfo.RegName, StringComparison.OrdinalIgnoreCase));
                if (regInfo != null && !regInfo.HasSubIndex && Convert.ToBoolean(srcInfo.IsUseBlockAddressIndex))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for an existing label with the same name and device name, ignoring case. For that
        /// label it returns true as soon as the base width, the word-as-bit flag, or the station or
        /// block width differs from the row. The station and block widths are compared only when
        /// the existing label has those sub-addresses. Example: an existing Word label and a row
        /// with "Bit" gives true.
        /// </summary>
        private static bool IsAddressWidthChanged(IEnumerable<AddressLabelInfo> srcLabels, SimpleAddressLabel srcInfo)
        {
            foreach (var srcLabel in srcLabels)
            {
                if (string.Equals(srcLabel.Name, srcInfo.LabelName, StringComparison.OrdinalIgnoreCase) && string.Equals(srcLabel.AddressInfo.DeviceInfo.Name, srcInfo.DeviceAlias, StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.Equals(srcLabel.AddressInfo.RegisterId.GetAddressWidthType().ToString(), srcInfo.RegisterTypes, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (srcLabel.AddressInfo.UseByteReference != Convert.ToBoolean(srcInfo.UseWordAsBit))
                    {
                        return true;
                    }
                    if (srcLabel.AddressInfo.StationAddress != null)
                    {
                        if (!string.Equals(srcLabel.AddressInfo.StationAddress.RegisterId.GetAddressWidthType().ToString(), srcInfo.StationAddressRegisterTypes, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                    if (srcLabel.AddressInfo.NewSubAddressIndex != null)
                    {
                        if (!string.Equals(srcLabel.AddressInfo.NewSubAddressIndex.RegisterId.GetAddressWidthType().ToString(), srcInfo.BlockAddressRegisterTypes, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This format carries no RTU settings (those come with FL5 tags): nothing to import, as for SIEMENS.
        /// </summary>
        public AddressLabelsWithRTUInfo ImportWithRTU(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null)
        {
            return null;
        }

        /// <summary>
        /// Only picks a file. It returns an empty string, not null, when the dialog is cancelled or
        /// the file is missing, and LoadFromData does the reading.
        /// </summary>
        public string ImportNew(IEnumerable<AddressLabelInfo> source, Guid? deviceId = null, bool IsMqttLabel = false)
        {
            var dialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
                return "";
            return dialog.FileName;
        }

        /// <summary>
        /// Loads a chosen file. First it checks that the file is not held open elsewhere. With a
        /// device id it tries the Inovance conversion and then the VEICHI C5 conversion. Otherwise
        /// it refuses an exported variable file that has no device selected, and then runs the same
        /// loading steps as LoadFromFile inline.
        /// </summary>
        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<AddressLabelInfo> source, bool IsMqttLabel = false, Guid? deviceId = null)
        {
            try
            {
                // Opening with FileShare.None fails while any other handle to the file is open, so
                // a file still open in another program is reported and not read.
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                fs.Close();
            }
            catch
            {
                MessageService.Show("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_Maximum_number_The_file_is_occupied_please_check}".Parse());
                return null;
            }

            //code sys编辑软件导出的csv文件转换分割符后导入
            if (deviceId != null && deviceId != Guid.Empty)
            {
                // mqtt goes to IsVEICHIVC5VariableTag by reference, so that call can change it
                // before it reaches the parser.
                var mqtt = "8270";
                var hmi = HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId.Value) as IObservableDevice;
                var isInovance = VariableTagManager.Instance.IsInovanceVariableTag(deviceId);
                if (isInovance)
                {
                    try
                    {
                        var directory = Path.GetDirectoryName(fileName);
                        var head = new string[]{"Sn",
        "LabelName",
        "DeviceAlias",
        "RegName",
        "RegisterTypes",
        "StationNo",
        "IsUseStationNoIndex",
        "MainAddress",
        "SubAddress",
        "BlockAddress",
        "IsUseBlockAddressIndex",
        "UseWordAsBit",
        "StationAddressDeviceAlias",
        "StationAddressRegName",
        "StationAddressRegisterTypes",
        "StationAddressStationNo",
        "StationAddressMainAddress",
        "StationAddressBlockAddress",
        "BlockAddressDeviceAlias",
        "BlockAddressRegName",
        "BlockAddressRegisterTypes",
        "BlockAddressStationNo",
        "BlockAddressMainAddress",
        "BlockAddressBlockAddress",
        "PlcId",
        "StationAddressPlcId",
        "BlockAddressPlcId",
        "Version"
    };
                        var newName = Path.Combine(directory, $"{Guid.NewGuid()}.csv");
                        var tagArrs = new string[head.Length];
                        var arr = new List<string[]>();
                        arr = CodesysTagParser.ImportFieldParserTag(fileName, tagArrs, head, hmi);
                        using (var areaList = new StreamWriter(newName, false, System.Text.Encoding.Default))
                        {
                            foreach (var headStringu in head)
                            {
                                areaList.Write(headStringu + ",");
                            }
                            areaList.WriteLine();
                            foreach (var item in arr)
                            {
                                foreach (var v in item)
                                {
                                    areaList.Write(v + ",");
                                }

                                areaList.WriteLine();
                            }
                        }
                        // isInovance is true here, so LoadFromFile deletes the converted file
                        // after its report.
                        return LoadFromFile(newName, source, IsMqttLabel, isInovance);
                    }
                    catch (Exception)
                    {
                        MessageService.Show("${res:Torvoto.Invalid.label.label}".Parse());
                        return null;
                    }

                }
                // Reached only when the Inovance check is false.
                var isVeichiC5 = VariableTagManager.Instance.IsVEICHIVC5VariableTag(deviceId,ref mqtt); //VEICHI C5 
                if (isVeichiC5)
                {
                    // The encoding is detected first, so the marker line below compares correctly
                    // in UTF-8, UTF-16 or the default code page.
                    Encoding encode = System.Text.Encoding.UTF8;
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                        encode = GetTypeByCode(stream);
                    using (StreamReader gmz = new StreamReader(fileName, encode))
                    {
                        // Only the first line is checked. It must equal the expected marker
                        // exactly, or the file is refused before any conversion.
                        if (gmz.ReadLine() != "#变量导出文件")
                        {
                            MessageService.Show("${res:FenviDor.The.current.label.file.is.invalid.Please.select.a.valid.label.file}".Parse(),
      "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse());
                            return null;
                        }
                    }

                    try
                    {
                        var directory = Path.GetDirectoryName(fileName);
                        // Same 28 columns as the other header arrays plus AccessRight, which
                        // InitBaseAddressInfo reads when it is numeric.
                        var head = new string[]{"Sn",
                    "LabelName",
                    "DeviceAlias",
                    "RegName",
                    "RegisterTypes",
                    "StationNo",
                    "IsUseStationNoIndex",
                    "MainAddress",
                    "SubAddress",
                    "BlockAddress",
                    "IsUseBlockAddressIndex",
                    "UseWordAsBit",
                    "StationAddressDeviceAlias",
                    "StationAddressRegName",
                    "StationAddressRegisterTypes",
                    "StationAddressStationNo",
                    "StationAddressMainAddress",
                    "StationAddressBlockAddress",
                    "BlockAddressDeviceAlias",
                    "BlockAddressRegName",
                    "BlockAddressRegisterTypes",
                    "BlockAddressStationNo",
                    "BlockAddressMainAddress",
                    "BlockAddressBlockAddress",
                    "PlcId",
                    "StationAddressPlcId",
                    "BlockAddressPlcId",
                    "Version","AccessRight"
                };
                        var newName = Path.Combine(directory, $"{Guid.NewGuid()}.csv");
                        var tagArrs = new string[head.Length];
                        var arr = new List<string[]>();
                        arr = CodesysTagParser.ImportFieldVEICHIVC5ParserTag(fileName, tagArrs, head, hmi, mqtt);
                        using (var areaList = new StreamWriter(newName, false, System.Text.Encoding.Default))
                        {
                            foreach (var headStringu in head)
                            {
                                areaList.Write(headStringu + ",");
                            }
                            areaList.WriteLine();
                            foreach (var item in arr)
                            {
                                foreach (var v in item)
                                {
                                    areaList.Write(v + ",");
                                }

                                areaList.WriteLine();
                            }
                        }
                        // isVeichiC5 is passed as the delete flag, so this converted file is also
                        // removed after the report.
                        return LoadFromFile(newName, source, IsMqttLabel, isVeichiC5);
                    }
                    catch (Exception)
                    {
                        MessageService.Show("${res:Torvoto.Invalid.label.label}".Parse());
                        return null;
                    }

                }
            }
            // For a .csv file, the first line is tested against both marker lines. A match without
            // a device id is refused, because such files go through the device conversions above.
            var extension = Path.GetExtension(fileName);

            if (!string.IsNullOrEmpty(extension) && extension.ToLower() == ".csv")
            {
                Encoding encode = System.Text.Encoding.UTF8;
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    encode = GetTypeByCode(stream);
                using (StreamReader sr = new StreamReader(fileName, encode))
                {
                    while (sr.ReadLine() is { } strLine)
                    {
                        if (strLine == "#变量导出文件（汇川）" || strLine == "#变量导出文件")
                        {
                            if (deviceId == null || deviceId == Guid.Empty)
                            {
                                MessageService.Show("${res:FenviDor.Please.select.device.the.label.file.first.and.then.import.the.label.file}"
                                                .Parse(),
                                       "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse());
                                return null;
                            }
                        }
                        // The loop always stops after the first line. An empty file reads no line
                        // and skips the check.
                        break;
                    }
                }
            }

            // From here the steps are the same as LoadFromFile. Only the general failure message
            // differs, and the file is kept.
            var failedList = new List<string>();
            var resList = new List<IAddressLabel>();
            int success = 0;
            int ingore = 0;
            var enumerable = source as AddressLabelInfo[] ?? source.ToArray();
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            resList.AddRange(enumerable);
            try
            {
                var rows = ImportExportHelper.ReadCsvFileRows<SimpleAddressLabel>(fileName);
                var resActionType = IsShowOverrideMsgBox(enumerable, rows, out var overrideLabels);
                if (resActionType == EnumAddressLableMsgBoxResult.Cancel) return null;
                using (var service = AsynchronousWaitDialog.ShowWaitDialog("${res:HmiConfig_TextLibImporting}".Parse(), false, false))
                using (var progress = service.CreateSubTask(1))
                {
                    for (var i = 0; i < rows.Count; ++i)
                    {
                        if (resActionType == EnumAddressLableMsgBoxResult.Skip &&
                             !overrideLabels.Any(t => t.LabelName.Trim().Equals(rows[i].LabelName.Trim()))) { ingore++; continue; }
                        if (string.IsNullOrEmpty(rows[i].LabelName.Trim()))
                        {
                            failedList.Add(("${res:AddressLabelErrorLabelName}".Parse()).FormatWith(i + 2));
                            continue;
                        }
                        if (IsAddressWidthChanged(enumerable, rows[i]))
                        {
                            failedList.Add("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                            continue;
                        }
                        var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto());
                        addressLabel.IsMqttLabel = IsMqttLabel;

                        addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.StationAddress = AddressModel.Load(new AddressInfoDto());
                        addressLabel.AddressInfo.NewSubAddressIndex = AddressModel.Load(new AddressInfoDto());
                        try
                        {
                            if (!InitBaseAddressInfo(services, rows[i], addressLabel, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseStationNoIndex) && !InitStationAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;
                            if (Convert.ToBoolean(rows[i].IsUseBlockAddressIndex) && !InitBlockAddressInfo(services, rows[i], addressLabel.AddressInfo, i, failedList)) continue;

                        }
                        catch (Exception)
                        {
                            throw new System.IO.InvalidDataException("${res:Export_DataFormatError}".Parse().FormatWith(i + 2));
                        }
                        var getLables = resList.Find(o =>
                         o.Name.Trim().Equals(addressLabel.Name.Trim()) &&
                        o.IsMqttLabel.Equals(addressLabel.IsMqttLabel) &&
                         o.Address?.DeviceId == addressLabel.AddressInfo?.DeviceId);
                        if (getLables != null)
                        {
                            success++;
                            addressLabel.Id = getLables.Id;
                            resList.Remove(getLables);
                        }

                        if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.Labels.FirstOrDefault(x => x.Id == addressLabel.Id && x.IsMqttLabel != IsMqttLabel) != null)
                            addressLabel.Id = Guid.NewGuid();
                        resList.Add(addressLabel);
                        progress.Progress = (double)i / rows.Count;
                    }
                }
                var unSaveCount = success > 0 ? rows.Count - failedList.Count : resList.Count - enumerable.Length;
                var msg = ImportExportHelper.GetImportReportMessage(unSaveCount, ingore, failedList).Distinct().ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new ImportExportMessageBoxViewModel(msg);
                windowManager.ShowDialog(viewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
                return unSaveCount <= 0 ? null : resList;

            }
            catch (FileFormatException e)
            {
                MessageService.Show("${res:FileFormatException}".Parse(),
                                      "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (InvalidDataException e)
            {
                MessageService.Show(e.Message, "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            catch (VersionNotFoundException)
            {
                MessageService.Show("${res:Csv_FileVersionError}".Parse(),
                                       "${res:FenviDor.HMIControls.AddressLabel.Tip}".Parse());
            }
            catch (Exception)
            {
                MessageService.Show("${res:TextLibrary_CSVFile_FormatError}".Parse(),
                                       "${res:TextLib.View.DeleteTextItem.Hint}".Parse());
            }
            return null;
        }

        /// <summary>
        /// Reads the whole stream and returns UTF-8, big-endian UTF-16 or little-endian UTF-16
        /// according to the tests below, and Encoding.Default otherwise. Pure ASCII passes the
        /// UTF-8 scan, so ASCII files are read as UTF-8.
        /// </summary>
        public static Encoding GetTypeByCode(FileStream fs)
        {
            Encoding reVal = Encoding.Default;
            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            int i;
            // The length goes through int.TryParse, so a length beyond the int range leaves i at
            // 0.
            int.TryParse(fs.Length.ToString(), out i);
            byte[] ss = r.ReadBytes(i);
            // The UTF-8 scan runs before the byte-order-mark test. If the file ends in the middle
            // of a multi-byte sequence, the scan reports the content as not UTF-8.
            if (IsUTF8Bytes(ss) || (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                reVal = Encoding.UTF8;
            }
            else if (ss[0] == 0xFE && ss[1] == 0xFF && ss[2] == 0x00)
            {
                reVal = Encoding.BigEndianUnicode;
            }
            else if (ss[0] == 0xFF && ss[1] == 0xFE && ss[2] == 0x41)
            {
                reVal = Encoding.Unicode;
            }
            // Closing the BinaryReader also closes the stream it wraps. The caller's using block
            // then disposes a stream that is already closed.
            r.Close();
            return reVal;
        }
        /// <summary>
        /// Checks that every lead byte of 0x80 or above is followed by as many continuation bytes
        /// as it announces. charByteCounter holds 1 between characters and counts down inside a
        /// sequence.
        /// </summary>
        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;
            {
                byte curByte;
                for (int i = 0; i < data.Length; i++)
                {
                    curByte = data[i];
                    if (charByteCounter == 1)
                    {
                        if (curByte >= 0x80)
                        {
                            // The shifts count the leading 1 bits of the lead byte. For 0xE4 they
                            // give 0xC8 and 0x90 with the top bit set, then 0x20 without it, so
                            // charByteCounter becomes 3 and two continuation bytes are expected.
                            while (((curByte <<= 1) & 0x80) != 0)
                            {
                                charByteCounter++;
                            }
                            // A lead byte of the form 10xxxxxx leaves the counter at 1, which is a
                            // continuation byte with no lead. A count above 6 is not a valid lead
                            // either. Both end the scan with false.
                            if (charByteCounter == 1 || charByteCounter > 6)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Each continuation byte must have the form 10xxxxxx. Each one lowers the
                        // counter until it is back at 1 for the next character.
                        if ((curByte & 0xC0) != 0x80)
                        {
                            return false;
                        }
                        charByteCounter--;
                    }
                }
                // The data ended before the last multi-byte sequence was complete. This case
                // returns false.
                if (charByteCounter > 1)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
