/*
 * Moves address labels between the project and a ten-column CSV file, in both directions. Export
 * asks for a target path, turns each label into a row of strings, writes a header row followed by
 * those rows, and reports counts in a dialog. Labels with a station address or on a Local-type
 * device are left out of the export. Import reads the file and checks its header, then asks
 * whether rows whose names clash with existing labels should override or be skipped. It rebuilds
 * each row into a new label against the current project's devices and registers and returns the
 * merged list. Both directions use the same column order and Encoding.Default, so an exported file
 * can be read back by Import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using CsvHelper;
using FenviDor.Services.Fs;
using Microsoft.Win32;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    ///     地址标签排库Csv导入与导出
    /// </summary>
    public class AddressLibCsvImportExport : IAddressLibImportExport
    {
        /// <summary>
        /// One CSV row held as plain strings. The property names equal the header names, which lets
        /// CsvHelper's GetRecord map a data row onto it by name, and GetTitle reuses it to carry
        /// the header row itself.
        /// </summary>
        private class SimpleAddressLabel
        {
            public string LabelName { get; set; }

            public string PlcName { get; set; }

            public string RegName { get; set; }

            public string MainAddress { get; set; }

            public string SubAddress { get; set; }

            public string BlockIndex { get; set; }

            public string StationNo { get; set; }

            public string UseWordRegAsBit { get; set; }

            public string RegType { get; set; }

            public string PlcId { get; set; }
        }

        /// <summary>
        ///     导出地址标签
        /// </summary>
        public void Export(IEnumerable<IAddressLabel> addressLabels)
        {
            var defaultFileName = FilePathHelper.GetDefaultExportPath("_TagLib_", ".csv");
            var saveDialog = FileDialogHelper.SaveFileDialog(defaultFileName, "*.csv", "csv files|*.csv", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as an abort.
            if (saveDialog.ShowDialog() != true || string.IsNullOrEmpty(saveDialog.FileName)) return;

            // 如果文件夹中有同名文件，给出提示弹窗
            var files = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.csv", SearchOption.TopDirectoryOnly);
            // If a .csv with the same full path already exists (compared case-insensitively) and
            // the user declines the question, export stops before anything is written.
            if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)) &&
                !FenviDor.Services.Fs.MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"),
                    StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                return;

            // Collects labels that cannot be expressed in the CSV; only their names are kept, for
            // the report.
            List<SimpleAddressLabel> ignoreAddressLabels = new List<SimpleAddressLabel>();

            List<SimpleAddressLabel> csvMaps = new List<SimpleAddressLabel>();

            // The header goes in as the first record so the write loop treats it like data;
            // GetMessage later subtracts one from the list size to discount it.
            csvMaps.Add(GetTitle());

            GetBody(addressLabels, ignoreAddressLabels, csvMaps);

            try
            {
                // Passing false truncates any existing file. Encoding.Default matches the encoding
                // ReadCsvFileRows uses, so the file round-trips on the same machine.
                using (StreamWriter writer = new StreamWriter(saveDialog.FileName, false, Encoding.Default))
                {
                    var csvWriter = new CsvWriter(writer);

                    // Field order here must match both GetTitle's header and the order checked in
                    // ReadCsvFileRows.
                    foreach (var map in csvMaps)
                    {
                        csvWriter.WriteField(map.LabelName);
                        csvWriter.WriteField(map.PlcName);
                        csvWriter.WriteField(map.RegName);
                        csvWriter.WriteField(map.MainAddress);
                        csvWriter.WriteField(map.SubAddress);

                        csvWriter.WriteField(map.BlockIndex);
                        csvWriter.WriteField(map.StationNo);
                        csvWriter.WriteField(map.UseWordRegAsBit);
                        csvWriter.WriteField(map.RegType);
                        csvWriter.WriteField(map.PlcId);

                        // NextRecord ends the line after the ten fields.
                        csvWriter.NextRecord();
                    }
                }
            }
            catch (Exception)
            {
                // Any write failure, such as the file being held open elsewhere, shows a message
                // and returns before the summary dialog.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"),
                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return;
            }

            // Example: 5 labels with 2 ignored leave 4 entries in csvMaps (header plus 3), so the
            // report says 3 exported and 2 ignored.
            var messageList = GetMessage(csvMaps.Count, ignoreAddressLabels).Distinct().ToList();
            var windowManager = IoC.Get<IWindowManager>();
            // The saved file name is handed to the dialog alongside the message lines.
            var viewModel = new AddressLableMessageBoxViewModel(messageList, saveDialog.FileName, false);

            windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// successList is the size of the written list including the header row, hence the minus
        /// one below.
        /// </summary>
        private List<string> GetMessage(int successList, List<SimpleAddressLabel> ignoreList)
        {
            var messageList = new List<string>();

            var msg = StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}").FormatWith(successList - 1) +
                      StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}").FormatWith(ignoreList.Count);
            messageList.Add(msg);

            if (ignoreList.Count > 0)
            {
                messageList.Add(StringParser.Parse("${res:AddressLabelLib_ExportIgnoreInfo}"));
                // Each ignored label gets its own line, prefixed by the resource text.
                messageList.AddRange(ignoreList.Select(ignore => StringParser.Parse("${res:AddressLabelLib_ExportIgnoreItemName}") + ignore.LabelName));
            }

            return messageList;
        }

        /// <summary>
        /// Fills csvMaps and ignoreList in place, in input order, while driving a wait dialog's
        /// progress bar.
        /// </summary>
        private void GetBody(IEnumerable<IAddressLabel> addressLabels, List<SimpleAddressLabel> ignoreList,
            List<SimpleAddressLabel> csvMaps)
        {
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Exporting}"), false))
            {
                using (var subMonitor = monitor.CreateSubTask(1d))
                {
                    int current = 1;

                    // Materializes the sequence once so it is not enumerated again for the count
                    // and the loop.
                    var addressLabelArr = addressLabels as IAddressLabel[] ?? addressLabels.ToArray();

                    int sum = addressLabelArr.ToList().Count;

                    foreach (var addressLabel in addressLabelArr)
                    {
                        var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;

                        // The label's device must exist in the project, since First throws when no
                        // device has the label's DeviceId.
                        var deviceType = deviceService?.Devices.First(t => t.Id == addressLabel.Address.DeviceId)
                            .DeviceType;
                        // Labels with a station address or bound to a Local-type device are listed
                        // as ignored and written nowhere. Progress still advances for them, so the
                        // bar reaches 1 at the end.
                        if (addressLabel.Address.StationAddress != null || deviceType == DeviceType.Local)
                        {
                            ignoreList.Add(new SimpleAddressLabel
                            {
                                LabelName = addressLabel.Name
                            });
                            // Example: with 4 labels progress goes 0.25, 0.5, 0.75, 1.0, whichever
                            // branch each label takes.
                            subMonitor.Progress = current / (double)sum;
                            current++;
                            continue;
                        }

                        // A null PLC id routes the label to the local device in the branches
                        // below.
                        int? plcId = deviceService?.GetPLCIdByDeviceId(addressLabel.Address.DeviceId);
                        // The stored register id is a combined value (see CombineRegisterId in
                        // LoadFromFile); the real id and the width are split back out of it here.
                        var realRegId = AddressHelper.GetRealRegisterId(addressLabel.Address.RegisterId);
                        var newDeviceModel = deviceService?.GetDeviceByDeviceId(addressLabel.Address.DeviceId);
                        var localDeviceModel = deviceService?.GetLocalDevice();
                        // regType is written by its enum name, which Import reads back with
                        // Enum.Parse.
                        var regType = AddressHelper.GetAddressWidthType(addressLabel.Address.RegisterId);

                        var map = new SimpleAddressLabel
                        {
                            LabelName = addressLabel.Name,
                            RegType = regType.ToString(),
                            MainAddress = addressLabel.Address.MainAddress.ToString(),
                            SubAddress = addressLabel.Address.SubAddress.ToString(),
                            BlockIndex = addressLabel.Address.SubAddressIndex.ToString(),
                            StationNo = addressLabel.Address.StationNo.ToString(),
                        };
                        // UseByteReference is encoded as "1" or "0", the same strings Import
                        // compares against.
                        map.UseWordRegAsBit = addressLabel.Address.UseByteReference ? "1" : "0";
                        // PlcId "0" is the marker Import uses to route a row to the local device.
                        map.PlcId = plcId?.ToString() ?? "0";
                        map.PlcName = plcId == null ? "Local" : deviceService.GetPLCNameByPlcId(plcId.Value);
                        // Local registers are matched by real id alone, PLC registers by real id
                        // and width. In both cases First throws if the register is missing from
                        // the device configuration.
                        map.RegName = plcId == null
                            ? ((IHasRegisters) localDeviceModel.GetConfiguration()).Registers
                            .First(t => t.RegisterId == realRegId).Name
                            : (newDeviceModel.GetConfiguration() as IHasRegisters).Registers
                            .First(t => t.RegisterId == realRegId && t.AddressWidth == regType).Name;

                        csvMaps.Add(map);
                        subMonitor.Progress = current / (double)sum;
                        current++;
                    }

                }
            }
        }

        /// <summary>
        /// The header names here must stay equal to the property names and to the names
        /// ReadCsvFileRows checks.
        /// </summary>
        private SimpleAddressLabel GetTitle()
        {
            return new SimpleAddressLabel
            {
                LabelName = "LabelName",
                PlcName = "PlcName",
                RegName = "RegName",
                MainAddress = "MainAddress",
                SubAddress = "SubAddress",
                StationNo = "StationNo",
                BlockIndex = "BlockIndex",
                UseWordRegAsBit = "UseWordRegAsBit",
                RegType = "RegType",
                PlcId = "PlcId"
            };
        }


        /// <summary>
        ///     地址标签导入
        /// </summary>
        public IEnumerable<IAddressLabel> Import(IEnumerable<IAddressLabel> source)
        {
            var openFileDialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            // Cancel, an empty name or a file that no longer exists all return null, meaning
            // nothing to import.
            if (openFileDialog.ShowDialog() != true || string.IsNullOrEmpty(openFileDialog.FileName) ||
                !File.Exists(openFileDialog.FileName))
                return null;

            // The caller's labels are passed through so LoadFromFile can merge the imported rows
            // into them.
            return LoadFromFile(openFileDialog.FileName, source);
        }

        /// <summary>
        /// Returns the merged label list: existing labels plus imported ones, with overridden names
        /// replaced. It returns null when the user cancels, when nothing was counted as imported,
        /// or when any error aborted the import. Errors are reported to the user here rather than
        /// thrown.
        /// </summary>
        private IEnumerable<IAddressLabel> LoadFromFile(string fileName,
            IEnumerable<IAddressLabel> source)
        {
            // Collects per-row failure lines for the final report; a heading line is put in front
            // later when the list is non-empty.
            var importReportSourceList = new List<string>();
            var targetList = new List<IAddressLabel>();
            var overrideCount = 0;
            var ignoreCount = 0; //忽略数量
            var srcLabels = source as IAddressLabel[] ?? source.ToArray();
            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;

            //直接加入原来项存在的地址标签
            targetList.AddRange(srcLabels);

            try
            {
                // Throws FileFormatException on a bad header, which is caught below.
                var rows = ReadCsvFileRows(fileName);

                List<SimpleAddressLabel> resLabels;

                // resLabels receives the rows whose names are not yet used by existing labels; the
                // dialog is only shown when some names clash.
                var showResult = IsShowOverrideMsgBox(srcLabels, rows, out resLabels);

                //取消,直接退出方法
                if (showResult == EnumAddressLableMsgBoxResult.Cancel)
                    return null;

                using (var monitor =
                    AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false))
                {
                    using (var subMonitor = monitor.CreateSubTask(1d))
                    {
                        for (var i = 0; i < rows.Count; i++)
                        {
                            // Under Skip, a row whose name is not among the clash-free rows names
                            // an existing label. It is left out and counted as ignored rather than
                            // failed.
                            if (showResult == EnumAddressLableMsgBoxResult.Skip &&
                                !resLabels.Any(t => t.LabelName.Equals(rows[i].LabelName)))
                            {
                                ignoreCount++;
                                continue;
                            }

                            if (string.IsNullOrEmpty(rows[i].LabelName))
                            {
                                importReportSourceList.Add(StringParser.Parse("${res:AddressLabelErrorLabelName}").FormatWith(i + 2));
                                continue;
                            }

                            // Each imported row gets a fresh Guid, so an override replaces the old
                            // label object instead of keeping its id.
                            var addressLabel = AddressLabelModel.Load(new AddressLabelInfoDto());
                            addressLabel.Id = Guid.NewGuid();
                            addressLabel.AddressInfo = AddressModel.Load(new AddressInfoDto());

                            try
                            {
                                // RegType must be an AddressWidthType name as written by Export; a
                                // bad name throws and is turned into the row error below.
                                var addressWidthType = (AddressWidthType)Enum.Parse(typeof(AddressWidthType), rows[i].RegType);
                                // PlcId "0" means the local device; any other value is looked up
                                // as a PLC in the current project.
                                if (rows[i].PlcId != "0")
                                {
                                    var deviceId = deviceService.GetDeviceIdByPlcId(int.Parse(rows[i].PlcId));
                                    // Guid.Empty means no device in the project has that PLC id.
                                    // If the id still resolves to a name, the user is told to add
                                    // that device; otherwise the id is reported as invalid. The
                                    // row is skipped either way.
                                    if (deviceId == Guid.Empty)
                                    {
                                        var plcName = deviceService.GetPLCNameByPlcId(int.Parse(rows[i].PlcId));
                                        importReportSourceList.Add(string.IsNullOrEmpty(plcName)
                                            ? StringParser.Parse("${res:AddressLabelErrorPlcId}").FormatWith(rows[i].PlcId)
                                            : StringParser.Parse("${res:AddressLabelLib_ImportAddDevice}").FormatWith(plcName));
                                        continue;
                                    }

                                    addressLabel.AddressInfo.DeviceId = deviceId;
                                    // The register is found by name and width in the device's
                                    // configuration and combined with the width into the stored
                                    // id. A missing register makes First throw, which aborts the
                                    // import with this row's error.
                                    var registerId = AddressHelper.CombineRegisterId(
                                        (deviceService.GetDeviceByDeviceId(deviceId).GetConfiguration() as IHasRegisters)
                                        .Registers.First(
                                            t => t.Name == rows[i].RegName &&
                                                 t.AddressWidth == addressWidthType).RegisterId,
                                        addressWidthType);
                                    addressLabel.AddressInfo.RegisterId = registerId;
                                }
                                else
                                {
                                    // Every row whose PlcId is "0" goes to the local device and is
                                    // matched against its own register table.
                                    var deviceId = deviceService.GetLocalDeviceId();
                                    addressLabel.AddressInfo.DeviceId = deviceId;
                                    var registerId = AddressHelper.CombineRegisterId(
                                        ((IHasRegisters) deviceService.GetLocalDevice()
                                            .GetConfiguration()).Registers.First(t => t.Name == rows[i].RegName &&
                                                                                     t.AddressWidth == addressWidthType)
                                            .RegisterId, addressWidthType);
                                    addressLabel.AddressInfo.RegisterId = registerId;
                                }

                                addressLabel.Name = rows[i].LabelName;
                                addressLabel.AddressInfo.UseByteReference = rows[i].UseWordRegAsBit == "1";
                                addressLabel.AddressInfo.MainAddress = uint.Parse(rows[i].MainAddress);
                                addressLabel.AddressInfo.StationNo = int.Parse(rows[i].StationNo);
                                // A label is BOOL when its register is bit-width or when a word
                                // register is used bit-wise; everything else is WORD.
                                addressLabel.AddressInfo.AddressType = addressWidthType == AddressWidthType.Bit || rows[i].UseWordRegAsBit == "1"
                                    ? AddressType.BOOL
                                    : AddressType.WORD;
                                addressLabel.AddressInfo.SubAddress = uint.Parse(rows[i].SubAddress);
                                addressLabel.AddressInfo.SubAddressIndex = uint.Parse(rows[i].BlockIndex);
                            }
                            catch (Exception)
                            {
                                // Any parse or lookup failure aborts the whole import, not just
                                // this row. The message carries the file line number and is shown
                                // by the InvalidDataException handler, which returns null so
                                // nothing is applied.
                                throw new InvalidDataException(
                                    StringParser.Parse("${res:Export_DataFormatError}").FormatWith(i + 2));
                            }


                            // Name matching is exact and case-sensitive and also sees labels added
                            // by earlier rows. A name repeated in the file therefore replaces the
                            // earlier row and counts as an override.
                            var label = targetList.Find(o => o.Name.Equals(addressLabel.Name));
                            if (label != null)
                            {
                                overrideCount++;
                                // The replaced label is removed and the new one appended, so
                                // overridden labels move to the end of the list.
                                targetList.Remove(label);
                            }

                            targetList.Add(addressLabel);
                            // Progress uses i before it is incremented, so it stays below 1 until
                            // the wait dialog closes.
                            subMonitor.Progress = i / (double)rows.Count;
                        }
                    }
                }

                // The heading goes in front of the failure lines, so it is counted in
                // importReportSourceList.Count from here on.
                if (importReportSourceList.Count > 0)
                    importReportSourceList.Insert(0, StringParser.Parse("${res:AddressLabelLib_ImportIgnoreRecipe}"));

                // With overrides, count is rows minus report lines: 10 rows with one failed row
                // give 2 report lines (heading plus failure) and a count of 8. Without overrides
                // it is the growth of the list: 5 existing labels and 3 added rows give 3.
                var count = overrideCount > 0
                    ? rows.Count - importReportSourceList.Count
                    : targetList.Count - srcLabels.Length;
                var messages = GetImportReportMessage(count, ignoreCount, importReportSourceList)
                    .Distinct()
                    .ToList();
                var windowManager = IoC.Get<IWindowManager>();
                var viewModel = new AddressLableMessageBoxViewModel(messages);

                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);

                // A count of 0 returns null so the caller applies nothing.
                return count == 0 ? null : targetList;
            }
            catch (FileFormatException)
            {
                // Raised by ReadCsvFileRows when the header row does not match the expected ten
                // columns.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"),
                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException ex)
            {
                // Shows the row-numbered message built in the row loop.
                Torvoto.Presentation.Services.MessageService.Show(ex.Message,
                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (Exception)
            {
                // Any other failure, such as an unreadable file, gets a generic message.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"),
                    StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));

                return null;
            }
        }

        /// <summary>
        /// Splits the incoming rows by whether their name already exists among srcLabels and
        /// returns the clash-free ones through resLabels. Only when at least one name clashes does
        /// it show a dialog listing those names and return the user's choice. With no clashes it
        /// returns Unknow, which LoadFromFile treats like override: every row is processed.
        /// </summary>
        private EnumAddressLableMsgBoxResult IsShowOverrideMsgBox(IAddressLabel[] srcLabels, IEnumerable<SimpleAddressLabel> tagLabels, out List<SimpleAddressLabel> resLabels)
        {
            resLabels = new List<SimpleAddressLabel>();
            var importReportSourceList = new List<string>();

            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibChecking}"), false))
            {
                using (var subMonitor = monitor.CreateSubTask(1d))
                {
                    var labels = tagLabels as SimpleAddressLabel[] ?? tagLabels.ToArray();

                    var count = labels.Length;
                    for (int i = 0; i < count; i++)
                    {
                        // Exact, case-sensitive name comparison, the same rule used when replacing
                        // labels on import.
                        if (srcLabels.Any(t => t.Name.Equals(labels[i].LabelName)))
                        {
                            importReportSourceList.Add(labels[i].LabelName);
                        }
                        else
                        {
                            resLabels.Add(labels[i]);
                        }
                        subMonitor.Progress = i / (double)count;
                    }
                }
            }

            if (importReportSourceList.Count > 0)
            {
                var messages = GetImportReportMessage(importReportSourceList);
                
                var windowManager = IoC.Get<IWindowManager>();
                // The user's choice is read back from viewModel.Result after ShowDialog returns.
                var viewModel = new AddressLableMessageBoxViewModel(messages, true);

                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);

                return viewModel.Result;
            }
            return EnumAddressLableMsgBoxResult.Unknow;
        }

        /// <summary>
        ///     获取导入结果报告信息:被覆盖的标签名列表
        /// </summary>
        private List<string> GetImportReportMessage(IEnumerable<string> nameList)
        {
            // One line per clashing name, followed by the closing override question.
            var messageList = new List<string>();

            foreach (var nameStr in nameList)

            {
                messageList.Add(StringParser.Parse("${res:AddressLabelLib_ImportTagName}").FormatWith(nameStr));
            }
            messageList.Add(StringParser.Parse("${res:AddressLabelLib_ImportIsOverride}"));

            return messageList;
        }

        /// <summary>
        ///     获取导入结果报告信息
        /// </summary>
        private List<string> GetImportReportMessage(int count, int ignoreCount,
            List<string> failedList)
        {
            // The first line combines the success, ignored and failed counts. failedList.Count
            // includes the heading line LoadFromFile inserted when there were failures.
            var messageList = new List<string>();
            var msg = StringParser.Parse("${res:AddressLabelLib_ImportSuccessCount}").FormatWith(count) +
                      StringParser.Parse("${res:AddressLabelLib_ImportIgnoreCount}").FormatWith(ignoreCount) +
                      StringParser.Parse("${res:AddressLabelLib_ImportFailedCount}").FormatWith(failedList.Count);
            messageList.Add(msg);

            if (failedList.Count > 0)
            {
                messageList.Add(StringParser.Parse("${res:AddressLabelLib_ImportFailedInfo}"));
                messageList.AddRange(failedList);
            }

            return messageList;
        }

        private static AddressWidthType GetAddressWidthTypeByRegType(string regType)
        {
            switch (regType)
            {
                case "0":
                    return AddressWidthType.BIT;

                case "1":
                    return AddressWidthType.BYTE;

                default:
                    return AddressWidthType.WORD;
            }
        }

        /// <summary>
        /// Reads every data row into a list. The first Read plus ReadHeader consume the header
        /// line. The header is checked on the first data row only, against exactly ten names in
        /// export order, and a mismatch throws FileFormatException. A file with a header but no
        /// data rows returns an empty list without that check.
        /// </summary>
        private List<SimpleAddressLabel> ReadCsvFileRows(string file)
        {
            var rows = new List<SimpleAddressLabel>();
            
            using (var reader = new CsvReader(new StreamReader(file, Encoding.Default)))
            {
                var fileFormatOk = false; if (reader.Read()) reader.ReadHeader();
                while (reader.Read())
                {
                    if (!fileFormatOk && (reader.Context.HeaderRecord.Length != 10 || !reader.Context.HeaderRecord[0].Equals("LabelName")
                                                                           || !reader.Context.HeaderRecord[1].Equals("PlcName")
                                                                           || !reader.Context.HeaderRecord[2].Equals("RegName")
                                                                           || !reader.Context.HeaderRecord[3].Equals("MainAddress")
                                                                           || !reader.Context.HeaderRecord[4].Equals("SubAddress")
                                                                           || !reader.Context.HeaderRecord[5].Equals("BlockIndex")
                                                                           || !reader.Context.HeaderRecord[6].Equals("StationNo")
                                                                           || !reader.Context.HeaderRecord[7].Equals("UseWordRegAsBit")
                                                                           || !reader.Context.HeaderRecord[8].Equals("RegType")
                                                                           || !reader.Context.HeaderRecord[9].Equals("PlcId")))
                        throw new FileFormatException();

                    // GetRecord maps columns to SimpleAddressLabel properties by header name.
                    var row = reader.GetRecord<SimpleAddressLabel>();
                    if (row == null) break;

                    rows.Add(row);
                    // Once one row has passed, the header check is not repeated, since the header
                    // does not change.
                    fileFormatOk = true;
                }
            }

            return rows;
        }
    }
}
