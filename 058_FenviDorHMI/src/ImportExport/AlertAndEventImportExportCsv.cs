/*
 * Writes alarm and event definitions of the current project to a CSV file and reads them back into
 * new alarm items. Export flattens each item's first trigger condition and the addresses it refers
 * to into one SimpleAlertAndEventItem row of string fields, after a header row holding the
 * property names. Import reads those rows back with CsvHelper, checks the header and version, and
 * rebuilds each item, condition and address from the row. Both directions need a project to be
 * open, because device, register and address label lookups go through the project's service
 * container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using CsvHelper;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// Static helpers only; every public entry point opens its own file dialog and reports its
    /// result in a dialog. The export order of the 63 fields and the import check for exactly 63
    /// header columns have to stay in step.
    /// </summary>
    public class AlertAndEventImportExportCsv
    {
        /// <summary>
        /// Device alias written for an address whose device has no PLC id. It is also the fallback
        /// alias when the register name is looked up among the local device's registers.
        /// </summary>
        public const string StrLocal = "Local";

        /// <summary>
        /// Nothing is returned; the outcome shows up only as dialogs. Items that cannot be exported
        /// are counted and reported instead of failing the whole export.
        /// </summary>
        public static void Export(IEnumerable<AlertAndEventItem> items)
        {
            var defaultFileName = FilePathHelper.GetDefaultExportPath("_AlertAndEventLib_", ".csv");
            var saveDialog = FileDialogHelper.SaveFileDialog(defaultFileName, "*.csv", "csv files|*.csv", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            // A cancelled dialog or an empty file name ends the export before any file is touched.
            if (saveDialog.ShowDialog() != true || string.IsNullOrEmpty(saveDialog.FileName))
            {
                return;
            }

            // Overwriting is confirmed by listing the .csv files in the chosen folder and
            // comparing full paths case-insensitively. If the user declines, the method returns
            // without writing.
            var currentFolder = new FileInfo(saveDialog.FileName).Directory;

            if (currentFolder != null)
            {
                var fileInfo = currentFolder.GetFiles("*.csv", SearchOption.TopDirectoryOnly);
                if (fileInfo.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (!MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    {
                        return;
                    }
                }
            }

            // The title item is placed first, so the file's first record becomes the header row
            // that ReadCsvFileRows reads with ReadHeader.
            var titleItem = GetTitle();
            var successList = new List<SimpleAlertAndEventItem>() { titleItem };
            int ignore;

            // GetBody appends one row per exportable item after the title and counts the skipped
            // items in ignore.
            GetBody(items, successList, out ignore);
            try
            {
                // The file is created or truncated in the system default encoding, the same
                // encoding ReadCsvFileRows reads with.
                using (var sw = new StreamWriter(saveDialog.FileName, false, System.Text.Encoding.Default))
                {
                    var csv = new CsvWriter(sw);
                    // Every row, the title included, writes the same 63 fields in this fixed
                    // order. Because the title item's values are its property names, the header
                    // names line up with the data columns, and CsvHelper can map them back by name
                    // on import. Adding or removing a field here also means changing the column
                    // count check in ReadCsvFileRows.
                    foreach (var item in successList)
                    {
                        csv.WriteField(item.Sn);
                        csv.WriteField(item.GroupSerialId);
                        csv.WriteField(item.UrgencyLevelType);
                        csv.WriteField(item.LanguageTextA);
                        csv.WriteField(item.LanguageTextB);
                        csv.WriteField(item.ConditionMode);
                        csv.WriteField(item.ConditionDeviceAlias);
                        csv.WriteField(item.ConditionRegName);
                        csv.WriteField(item.ConditionRegisterTypes);
                        csv.WriteField(item.ConditionStationNo);
                        csv.WriteField(item.ConditionIsUseStationNoIndex);
                        csv.WriteField(item.ConditionMainAddress);
                        csv.WriteField(item.ConditionSubAddress);
                        csv.WriteField(item.ConditionBlockAddress);
                        csv.WriteField(item.ConditionDataType);
                        csv.WriteField(item.ConditionSpeed);
                        csv.WriteField(item.ConditionUseWordAsBit);
                        csv.WriteField(item.BitConditionOn);
                        csv.WriteField(item.ConditionIsUseIndexAddress);
                        csv.WriteField(item.IndexAddressOffset);
                        csv.WriteField(item.OperatorA);
                        csv.WriteField(item.ValueA);
                        csv.WriteField(item.ValueAUseVar);
                        csv.WriteField(item.WordConditionRelationship);
                        csv.WriteField(item.OperatorB);
                        csv.WriteField(item.ValueB);
                        csv.WriteField(item.ValueBUseVar);
                        csv.WriteField(item.IsBuzzer);
                        csv.WriteField(item.IsOverTime);
                        csv.WriteField(item.Duration);
                        csv.WriteField(item.StationAddressDeviceAlias);
                        csv.WriteField(item.StationAddressRegName);
                        csv.WriteField(item.StationAddressRegisterTypes);
                        csv.WriteField(item.StationAddressStationNo);
                        csv.WriteField(item.StationAddressMainAddress);
                        csv.WriteField(item.StationAddressBlockAddress);
                        csv.WriteField(item.StationAddressDataType);
                        csv.WriteField(item.IndexAddressDeviceAlias);
                        csv.WriteField(item.IndexAddressRegName);
                        csv.WriteField(item.IndexAddressRegisterTypes);
                        csv.WriteField(item.IndexAddressStationNo);
                        csv.WriteField(item.IndexAddressMainAddress);
                        csv.WriteField(item.IndexAddressBlockAddress);
                        csv.WriteField(item.IndexAddressDataType);
                        csv.WriteField(item.VariableADeviceAlias);
                        csv.WriteField(item.VariableARegName);
                        csv.WriteField(item.VariableAddressRegisterTypes);
                        csv.WriteField(item.VariableAStationNo);
                        csv.WriteField(item.VariableAMainAddress);
                        csv.WriteField(item.VariableABlockAddress);
                        csv.WriteField(item.VariableBDeviceAlias);
                        csv.WriteField(item.VariableBRegName);
                        csv.WriteField(item.VariableBddressRegisterTypes);
                        csv.WriteField(item.VariableBStationNo);
                        csv.WriteField(item.VariableBMainAddress);
                        csv.WriteField(item.VariableBBlockAddress);
                        csv.WriteField(item.ConditionPlcId);
                        csv.WriteField(item.StationAddressPlcId);
                        csv.WriteField(item.IndexAddressPlcId);
                        csv.WriteField(item.VariableAPlcId);
                        csv.WriteField(item.VariableBPlcId);
                        csv.WriteField(item.ConditionAddressWidth);
                        csv.WriteField(item.Version);
                        csv.NextRecord();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while writing, for example a file held open by another program,
                // shows a message and returns without the success summary.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return;
            }

            // Count - 1 leaves out the header row. Three exported items give four rows in
            // successList and a reported count of 3.
            var message = new List<string> { string.Format(StringParser.Parse("${res:AddressLabelLib_ExportSuccessCount}"), successList.Count - 1) };

            if (ignore > 0)
            {
                message.Add(string.Format(StringParser.Parse("${res:AddressLabelLib_ExportIgnoreCount}"), ignore));
            }

            var wm = IoC.Get<IWindowManager>();
            // The summary dialog gets the saved file's path along with the message lines.
            wm.ShowDialog(new ImportExportMessageBoxViewModel(message, saveDialog.FileName, false), settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Builds the header row by reflection: each property of a new SimpleAlertAndEventItem is
        /// set to its own name. This assumes every public property is a settable string.
        /// </summary>
        private static SimpleAlertAndEventItem GetTitle()
        {
            var itemTitle = new SimpleAlertAndEventItem();
            foreach (var t in itemTitle.GetType().GetProperties())
            {
                t.SetValue(itemTitle, t.Name, null);
            }

            return itemTitle;
        }

        /// <summary>
        /// Converts each alarm item into a row and counts the ones it has to skip. With no open
        /// project, every item is counted as ignored and nothing is added.
        /// </summary>
        private static void GetBody(IEnumerable<AlertAndEventItem> items, List<SimpleAlertAndEventItem> successList, out int ignore)
        {
            ignore = 0;
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
            {
                ignore = items.Count();
                return;
            }

            // Serial numbers start at 1 and rise only for items that are actually exported, so
            // skipped items leave no gap. For three items where the second is on a virtual device,
            // the rows get Sn "1" and "2" and ignore ends at 1.
            var index = 1;
            using (var progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false))
            using (var subTask = progressMonitor.CreateSubTask(1.0))
            {
                // Materializes the sequence once, unless it is already an array, so the count and
                // the loop see the same items.
                var alertAndEventItems = items as AlertAndEventItem[] ?? items.ToArray();
                var count = alertAndEventItems.Length;
                foreach (var item in alertAndEventItems)
                {
                    // Only the first trigger condition of an item is exported; any further
                    // conditions do not appear in the CSV.
                    var condition = item.TriggerConditionCollection.First();
                    // The condition model selects which of the condition's two address objects is
                    // active: the bit address for a bit condition, the word address otherwise.
                    var address = condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo : condition.WordAddressInfo;
                    IWritableAddress rawAddress;
                    // A label address is resolved to the address stored in the label. A label id
                    // with no entry yields null, and the item is then skipped below.
                    if (address.IsLabelAddress)
                    {
                        rawAddress = services.AddressLabelService.Labels.TryGetValue(address.AddressLabelId)?.Address;
                    }
                    else
                    {
                        IWritableAddress temp = address;
                        rawAddress = temp;
                    }

                    // The device type is looked up from the condition address's own DeviceId, not
                    // from the resolved label address.
                    var deviceType =
                        services.DeviceService.Devices.First(t => t.Id == address.DeviceId)
                            .DeviceType;

                    // Items whose address cannot be resolved, or whose device is a virtual device,
                    // are not exported and only raise the ignore count.
                    if (rawAddress == null ||
                        deviceType == DeviceType.VirtualDevice)
                    {
                        ignore++;
                        continue;
                    }

                    // The row is filled in stages: general fields, condition settings, the
                    // condition address, then the A and B comparison values. The station and index
                    // address columns are filled only when the address uses them; otherwise those
                    // fields keep whatever a new SimpleAlertAndEventItem holds.
                    var itemCsv = CreateSimpleAlertAndEventItem(services, item, index);
                    InitConditionInfo(condition, itemCsv);
                    InitConditionAddressInfo(services, address, itemCsv);
                    InitVariableAInfo(services, condition, itemCsv);
                    InitVariableBInfo(services, condition, itemCsv);
                    if (address.UseStationReference)
                    {
                        InitStationAddressInfo(services, address, itemCsv);
                    }

                    if (address.UseAddressReference)
                    {
                        InitIndexAddressInfo(services, address, itemCsv);
                    }

                    successList.Add(itemCsv);
                    index++;
                    // Progress is measured as exported rows against the total number of items.
                    subTask.Progress = (double)index / count;
                }
            }
        }

        /// <summary>
        /// Fills the fields that come from the alarm item itself rather than from its condition.
        /// Version is always "1", the only version ReadCsvFileRows accepts in the first data row.
        /// </summary>
        private static SimpleAlertAndEventItem CreateSimpleAlertAndEventItem(FsServiceContainer services, AlertAndEventItem alertAndEventItem, int index)
        {
            var item = new SimpleAlertAndEventItem
            {
                Sn = index.ToString(),
                UrgencyLevelType = ((int)alertAndEventItem.UrgencyLevelType).ToString(),
            };
            // If reading or formatting the group id throws, group "1" is written instead.
            try
            {
                item.GroupSerialId = alertAndEventItem.GroupSerialId.ToString();
            }
            catch (Exception)
            {
                item.GroupSerialId = "1";
            }

            // Text A is the first language text. For text-library items it is taken from the text
            // library by text item and status id; otherwise it is the first entry of the item's
            // own label texts. Any exception, such as an index past the end, writes an empty text.
            try
            {
                item.LanguageTextA = alertAndEventItem.UsingType == TextUsingType.TextLib ? services.TextLibService.GetLanguageTextsByTextItemGuid(alertAndEventItem.TextItemID, alertAndEventItem.TextItemStatusID).ToList()[0] : alertAndEventItem.LableTextCollection[0].Value;
            }
            catch (Exception)
            {
                item.LanguageTextA = string.Empty;
            }

            // Text B follows the same rule as text A, using the second entry (index 1).
            try
            {
                item.LanguageTextB = alertAndEventItem.UsingType == TextUsingType.TextLib ? services.TextLibService.GetLanguageTextsByTextItemGuid(alertAndEventItem.TextItemID, alertAndEventItem.TextItemStatusID).ToList()[1] : alertAndEventItem.LableTextCollection[1].Value;
            }
            catch (Exception)
            {
                item.LanguageTextB = string.Empty;
            }

            // Booleans are written as "1" or "0". InitAlertAndEventInfo treats only "1" as true on
            // import.
            item.IsBuzzer = alertAndEventItem.IsBuzzer ? "1" : "0";
            item.IsOverTime = alertAndEventItem.IsSustain ? "1" : "0";
            item.Duration = alertAndEventItem.Duration.ToString();
            item.Version = "1";

            return item;
        }

        /// <summary>
        /// Writes the condition settings. Fields that do not apply to the condition model are left
        /// empty: the on/off state for word conditions, and the operators and relationship for bit
        /// conditions.
        /// </summary>
        private static void InitConditionInfo(GraphicsVisibilityConditionInfo condition, SimpleAlertAndEventItem item)
        {
            item.ConditionMode = condition.ConditionModel.ToString();
            // The address width is always taken from the word address's word count, even for a bit
            // condition.
            item.ConditionAddressWidth = condition.WordAddressInfo.WordCount.ToString();
            item.BitConditionOn = condition.ConditionModel == AddressType.Word ? string.Empty : (condition.IsConditionOn ? "1" : "0");
            item.OperatorA = condition.ConditionModel == AddressType.Bit ? string.Empty : GetComparatorByComparatorType(condition.ConditionValue.ComparatorA);
            item.WordConditionRelationship = condition.ConditionModel == AddressType.Bit ? string.Empty : condition.ConditionValue.RelationshipAB.ToString();
            item.OperatorB = condition.ConditionModel == AddressType.Bit ? string.Empty : GetComparatorByComparatorType(condition.ConditionValue.ComparatorB);
            // Records whether each comparison value is a constant or a variable. The name is
            // written through the value type's DTO form.
            item.ValueAUseVar = condition.ConditionValue.AValue.Type.ToDto().ToString();
            item.ValueBUseVar = condition.ConditionValue.BValue.Type.ToDto().ToString();
        }

        /// <summary>
        /// Writes the condition address columns. The address is resolved through its label if it
        /// has one. If the label cannot be found, only the index-address flag has been written and
        /// the remaining columns stay unset.
        /// </summary>
        private static void InitConditionAddressInfo(FsServiceContainer services, [NotNull] AddressInfo address, SimpleAlertAndEventItem item)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            // Written as "True" or "False", which Convert.ToBoolean reads back on import.
            item.ConditionIsUseIndexAddress = address.UseAddressReference.ToString();

            IWritableAddress rawAddress;
            if (address.IsLabelAddress)
            {
                rawAddress = services.AddressLabelService.Labels.TryGetValue(address.AddressLabelId)?.Address;
            }
            else
            {
                IWritableAddress temp = address;
                rawAddress = temp;
            }

            if (rawAddress == null)
            {
                return;
            }

            // Bundles the PLC id, real register id, device, local device and address width of the
            // resolved address for the alias and register name lookups below.
            var info = GetAddressInfo(services, rawAddress);

            // An address without a PLC id is written with the alias "Local"; otherwise the device
            // alias is looked up by the address's device id.
            item.ConditionDeviceAlias = info.Item1 == null
                ? StrLocal
                : services.DeviceService.GetDeviceAliasByDeviceId(rawAddress.DeviceId);
            // On a PLC device, the register is matched on both register id and address width. On
            // the local device, only the register id is used. First throws if no register matches.
            item.ConditionRegName = info.Item1 != null ?
                (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name
                : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;

            item.ConditionRegisterTypes = info.Item5.ToString();
            // The station number is left empty when the station comes from a station reference
            // address.
            item.ConditionStationNo = rawAddress.UseStationReference ? string.Empty : rawAddress.StationNo.ToString();
            item.ConditionMainAddress = rawAddress.MainAddress.ToString();
            item.ConditionSubAddress = rawAddress.SubAddress.ToString();
            // The block address is written only when the sub address index is a constant.
            item.ConditionBlockAddress = rawAddress.NewSubAddressIndexType == NumberType.Constant ? rawAddress.SubAddressIndex.ToString() : string.Empty;
            item.ConditionUseWordAsBit = rawAddress.UseByteReference.ToString();
            // A missing PLC id is written as "0".
            item.ConditionPlcId = info.Item1?.ToString() ?? "0";
            // Data type, speed, station reference flag and offset come from the condition address
            // itself, not from the resolved label address. The offset stays empty unless UseOffset
            // is set, and import turns UseOffset on only when this field is non-empty.
            item.ConditionDataType = address.DataType.ToDto().ToString();
            item.ConditionSpeed = address.Speed.ToDto().ToString();
            item.ConditionIsUseStationNoIndex = address.UseStationReference.ToString();
            item.IndexAddressOffset = address.UseOffset ? address.Offset.ToString() : string.Empty;
        }

        /// <summary>
        /// Writes comparison value A. A constant is written in invariant culture and left empty for
        /// bit conditions. A variable address is resolved and written as alias, register, station,
        /// main and block address and PLC id. Unlike the condition address, the station number and
        /// block address are written unconditionally.
        /// </summary>
        private static void InitVariableAInfo(FsServiceContainer services, GraphicsVisibilityConditionInfo condition, SimpleAlertAndEventItem item)
        {
            if (condition.ConditionValue.AValue.Type == NumberType.Constant)
            {
                // Invariant culture keeps the decimal point a '.', which is how InitVariableAInfo
                // parses it back.
                item.ValueA = condition.ConditionModel == AddressType.Bit ? string.Empty : condition.ConditionValue.AValue.Constant.ToString(CultureInfo.InvariantCulture);
            }
            else if (condition.ConditionValue.AValue.Type == NumberType.Variable)
            {
                IWritableAddress rawAddress;
                if (condition.ConditionValue.AValue.Variable.IsLabelAddress)
                {
                    rawAddress = services.AddressLabelService.Labels.TryGetValue(condition.ConditionValue.AValue.Variable.AddressLabelId)?.Address;
                }
                else
                {
                    IWritableAddress temp = condition.ConditionValue.AValue.Variable;
                    rawAddress = temp;
                }

                // An unresolved label leaves all variable A address columns unset.
                if (rawAddress == null)
                {
                    return;
                }

                var info = GetAddressInfo(services, rawAddress);

                item.VariableADeviceAlias = info.Item1 == null ? StrLocal : services.DeviceService.GetDeviceAliasByDeviceId(rawAddress.DeviceId);

                item.VariableARegName = info.Item1 != null ?
                    (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name
                    : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;

                item.VariableAddressRegisterTypes = info.Item5.ToString();
                item.VariableAStationNo = rawAddress.StationNo.ToString();
                item.VariableAMainAddress = rawAddress.MainAddress.ToString();
                item.VariableABlockAddress = rawAddress.SubAddressIndex.ToString();
                item.VariableAPlcId = info.Item1?.ToString() ?? "0";
            }
        }

        /// <summary>
        /// Mirrors InitVariableAInfo for comparison value B and writes to the VariableB columns.
        /// </summary>
        private static void InitVariableBInfo(FsServiceContainer services, GraphicsVisibilityConditionInfo condition, SimpleAlertAndEventItem item)
        {
            if (condition.ConditionValue.BValue.Type == NumberType.Constant)
            {
                item.ValueB = condition.ConditionModel == AddressType.Bit ? string.Empty : condition.ConditionValue.BValue.Constant.ToString(CultureInfo.InvariantCulture);
            }
            else if (condition.ConditionValue.BValue.Type == NumberType.Variable)
            {
                IWritableAddress rawAddress;
                if (condition.ConditionValue.BValue.Variable.IsLabelAddress)
                {
                    rawAddress = services.AddressLabelService.Labels.TryGetValue(condition.ConditionValue.BValue.Variable.AddressLabelId)?.Address;
                }
                else
                {
                    IWritableAddress temp = condition.ConditionValue.BValue.Variable;
                    rawAddress = temp;
                }

                if (rawAddress == null)
                {
                    return;
                }

                var info = GetAddressInfo(services, rawAddress);

                item.VariableBDeviceAlias = info.Item1 == null ? StrLocal : services.DeviceService.GetDeviceAliasByDeviceId(rawAddress.DeviceId);

                item.VariableBRegName = info.Item1 != null
                        ? (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name
                        : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;

                item.VariableBddressRegisterTypes = info.Item5.ToString();
                item.VariableBStationNo = rawAddress.StationNo.ToString();
                item.VariableBMainAddress = rawAddress.MainAddress.ToString();
                item.VariableBBlockAddress = rawAddress.SubAddressIndex.ToString();
                item.VariableBPlcId = info.Item1?.ToString() ?? "0";
            }
        }

        /// <summary>
        /// Writes the station reference address columns. GetBody calls this only when the condition
        /// address uses a station reference. The data type is taken from the station address object
        /// itself.
        /// </summary>
        private static void InitStationAddressInfo(FsServiceContainer services, AddressInfo address, SimpleAlertAndEventItem item)
        {
            IWritableAddress rawAddress;
            if (address.StationAddress.IsLabelAddress)
            {
                rawAddress = services.AddressLabelService.Labels.TryGetValue(address.StationAddress.AddressLabelId)?.Address;
            }
            else
            {
                IWritableAddress temp = address.StationAddress;
                rawAddress = temp;
            }

            if (rawAddress == null)
            {
                return;
            }

            var info = GetAddressInfo(services, rawAddress);

            item.StationAddressDeviceAlias = info.Item1 == null ? StrLocal : services.DeviceService.GetDeviceAliasByDeviceId(rawAddress.DeviceId);
            item.StationAddressRegName = info.Item1 != null
                ?
                (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name
                : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;

            item.StationAddressRegisterTypes = info.Item5.ToString();
            item.StationAddressStationNo = rawAddress.StationNo.ToString();
            item.StationAddressMainAddress = rawAddress.MainAddress.ToString();
            item.StationAddressBlockAddress = rawAddress.SubAddressIndex.ToString();
            item.StationAddressPlcId = info.Item1?.ToString() ?? "0";
            item.StationAddressDataType = address.StationAddress.DataType.ToDto().ToString();
        }

        /// <summary>
        /// Writes the index reference address columns. GetBody calls this only when the condition
        /// address uses an address reference. The resolution and lookup steps are the same as for
        /// the station address.
        /// </summary>
        private static void InitIndexAddressInfo(FsServiceContainer services, AddressInfo address, SimpleAlertAndEventItem item)
        {
            IWritableAddress rawAddress;
            if (address.AddressReference.IsLabelAddress)
            {
                rawAddress = services.AddressLabelService.Labels.TryGetValue(address.AddressReference.AddressLabelId)?.Address;
            }
            else
            {
                IWritableAddress temp = address.AddressReference;
                rawAddress = temp;
            }

            if (rawAddress == null)
            {
                return;
            }

            var info = GetAddressInfo(services, rawAddress);

            item.IndexAddressDeviceAlias = info.Item1 == null
                ? StrLocal
                : services.DeviceService.GetDeviceAliasByDeviceId(rawAddress.DeviceId);

            item.IndexAddressRegName = info.Item1 != null ?
                (info.Item3.GetConfiguration() as IHasRegisters)?.Registers.First(t => t.RegisterId == info.Item2 && t.AddressWidth == info.Item5).Name
                : info.Item4.GetConfiguration().Registers.First(t => t.RegisterId == info.Item2).Name;

            item.IndexAddressRegisterTypes = info.Item5.ToString();
            item.IndexAddressStationNo = rawAddress.StationNo.ToString();
            item.IndexAddressMainAddress = rawAddress.MainAddress.ToString();
            item.IndexAddressBlockAddress = rawAddress.SubAddressIndex.ToString();
            item.IndexAddressPlcId = info.Item1?.ToString() ?? "0";
            item.IndexAddressDataType = address.AddressReference.DataType.ToDto().ToString();
        }

        /// <summary>
        /// Collects what the writers need to describe an address: its PLC id (null when none), the
        /// real register id derived from its register id, its device, the project's local device,
        /// and its address width type.
        /// </summary>
        private static Tuple<int?, uint, IDevice, ILocalDevice, AddressWidthType> GetAddressInfo(FsServiceContainer services, IWritableAddress rawAddress)
        {
            var plcId = services.DeviceService.GetPLCIdByDeviceId(rawAddress.DeviceId);
            var registerId = AddressHelper.GetRealRegisterId(rawAddress.RegisterId);
            var device = services.DeviceService.GetDeviceByDeviceId(rawAddress.DeviceId);
            var local = services.DeviceService.GetLocalDevice();
            return Tuple.Create(plcId, registerId, device, local, rawAddress.RegisterId.GetAddressWidthType());
        }

        /// <summary>
        /// Maps a comparator to the symbol written in the CSV. Any other enum value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        private static string GetComparatorByComparatorType(ComparatorType comparatorType)
        {
            switch (comparatorType)
            {
                case ComparatorType.Equal:
                    {
                        return "==";
                    }

                case ComparatorType.Greater:
                    {
                        return ">";
                    }

                case ComparatorType.GreaterOrEqual:
                    {
                        return ">=";
                    }

                case ComparatorType.Less:
                    {
                        return "<";
                    }

                case ComparatorType.LessOrEqual:
                    {
                        return "<=";
                    }

                case ComparatorType.NotEqual:
                    {
                        return "!=";
                    }

                default:
                    {
                        throw new InvalidEnumArgumentException("comparatorType");
                    }
            }
        }

        /// <summary>
        /// Inverse of GetComparatorByComparatorType for import. Any other string, including an
        /// empty one, throws, and InitConditionInfo turns that into a row format error.
        /// </summary>
        private static ComparatorType GetComparatorTypeByComparator(string comparator)
        {
            switch (comparator)
            {
                case "==":
                    {
                        return ComparatorType.Equal;
                    }

                case ">":
                    {
                        return ComparatorType.Greater;
                    }

                case ">=":
                    {
                        return ComparatorType.GreaterOrEqual;
                    }

                case "<":
                    {
                        return ComparatorType.Less;
                    }

                case "<=":
                    {
                        return ComparatorType.LessOrEqual;
                    }

                case "!=":
                    {
                        return ComparatorType.NotEqual;
                    }

                default:
                    {
                        throw new InvalidEnumArgumentException("comparator");
                    }
            }
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or the chosen file does not exist. Otherwise
        /// returns the items built from the file, or null if the import aborted.
        /// </summary>
        public static IEnumerable<AlertAndEventItem> Import()
        {
            var openDialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            if (openDialog.ShowDialog() != true || string.IsNullOrEmpty(openDialog.FileName) || !File.Exists(openDialog.FileName))
            {
                return null;
            }

            return LoadFromFile(openDialog.FileName);
        }

        /// <summary>
        /// Builds one alarm item per CSV row. There are two kinds of failure. An address that
        /// cannot be matched to the project skips only that row and adds a reason to the report. A
        /// malformed value throws InvalidDataException, which aborts the whole import, shows the
        /// message and returns null.
        /// </summary>
        private static IEnumerable<AlertAndEventItem> LoadFromFile(string dialogFileName)
        {
            var items = new List<AlertAndEventItem>();
            var failedList = new List<string>();

            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
            {
                return null;
            }

            try
            {
                // The wait dialog is created before the file is read, so reading and converting
                // both happen while it is shown.
                using (var progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false))
                {
                    var itemCsvList = ReadCsvFileRows(dialogFileName);
                    using (var subTask = progressMonitor.CreateSubTask(1.0))
                    {
                        for (var rowIndex = 0; rowIndex < itemCsvList.Count; rowIndex++)
                        {
                            // 生成报警对象
                            var groupSerialId = int.Parse(itemCsvList[rowIndex].GroupSerialId);
                            // The group id is clamped to the range 1 to 32, so "0" becomes 1 and
                            // "40" becomes 32. A non-numeric value makes int.Parse throw, which
                            // falls through to the general handler and aborts the import.
                            groupSerialId = groupSerialId < 1 ? 1 : groupSerialId;
                            groupSerialId = groupSerialId > 32 ? 32 : groupSerialId;

                            var item = AlertAndEventItem.CreateAsChild(groupSerialId);
                            var condition = GraphicsVisibilityConditionInfo.CreateAsChild();
                            // The condition model must be parsed first, because it decides which
                            // address object is filled and whether value A and B are read.
                            condition.ConditionModel = ConvertStringToEnumValue<AddressType>(itemCsvList[rowIndex].ConditionMode, rowIndex);
                            var address = condition.ConditionModel == AddressType.Bit ? condition.BitAddressInfo : condition.WordAddressInfo;
                            InitAlertAndEventInfo(itemCsvList[rowIndex], item, rowIndex);
                            // InitConditionInfo sets the A and B value types, which
                            // InitVariableAInfo and InitVariableBInfo rely on later.
                            InitConditionInfo(condition, itemCsvList[rowIndex], rowIndex);

                            if (!InitConditionAddressInfo(services, address, itemCsvList[rowIndex], rowIndex, failedList))
                            {
                                continue;
                            }

                            // UseStationReference and UseAddressReference are read here only after
                            // InitConditionAddressInfo has set them from the row, so that call
                            // must come first.
                            if (address.UseStationReference && !InitStationAddressInfo(services, address, itemCsvList[rowIndex], rowIndex, failedList))
                            {
                                continue;
                            }

                            if (address.UseAddressReference && !InitIndexAddressInfo(services, address, itemCsvList[rowIndex], rowIndex, failedList))
                            {
                                continue;
                            }

                            // Comparison values are read only for word conditions. Bit conditions
                            // ignore the value columns.
                            if (condition.ConditionModel == AddressType.Word && !InitVariableAInfo(services, address, condition.ConditionValue.AValue, itemCsvList[rowIndex], rowIndex, failedList))
                            {
                                continue;
                            }

                            if (condition.ConditionModel == AddressType.Word && !InitVariableBInfo(services, address, condition.ConditionValue.BValue, itemCsvList[rowIndex], rowIndex, failedList))
                            {
                                continue;
                            }

                            // The condition and item are added only after every step has
                            // succeeded, so a skipped row leaves nothing behind.
                            item.TriggerConditionCollection.Add(condition);
                            items.Add(item);
                            subTask.Progress = (double)rowIndex / itemCsvList.Count;
                        }
                    }
                }

                if (failedList.Count > 0)
                {
                    // A heading line is put in front of the failure reasons.
                    // GetImportReportMessage subtracts it from the failure count.
                    failedList.Insert(0, StringParser.Parse("${res:AddressLabelLib_ImportIgnoreRecipe}"));
                }

                // Counts are computed before Distinct, so duplicate reason lines are shown once
                // while the failed count still includes every skipped row.
                var importResult = GetImportReportMessage(items.Count, failedList).Distinct().ToList();
                var wm = IoC.Get<IWindowManager>();
                wm.ShowDialog(new ImportExportMessageBoxViewModel(importResult), settings: WindowManagerSettings.DefaultShowDialogSettings);
                return items;
            }
            catch (FileFormatException)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FileFormatException}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (InvalidDataException ex)
            {
                Torvoto.Presentation.Services.MessageService.Show(ex.Message, StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (VersionNotFoundException)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:Csv_FileVersionError}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
            catch (Exception)
            {
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return null;
            }
        }

        private static void InitAlertAndEventInfo(SimpleAlertAndEventItem rowItem, AlertAndEventItem item, int index)
        {
            try
            {
                var urgencyLevelType = int.Parse(rowItem.UrgencyLevelType);
                // Urgency is clamped to 1 to 3, so "5" becomes 3 and "0" becomes 1.
                urgencyLevelType = urgencyLevelType < 1 ? 1 : urgencyLevelType;
                urgencyLevelType = urgencyLevelType > 3 ? 3 : urgencyLevelType;
                item.UrgencyLevelType = (UrgencyLevelType)urgencyLevelType;

                // The texts are stored under keys 1 and 2, matching the first and second language
                // text written on export.
                var languageTextA = LableTextInfo.FetchAsChild(new LableTextInfoDto { Key = 1, Value = rowItem.LanguageTextA });
                item.LableTextCollection.Add(languageTextA);

                var languageTextB = LableTextInfo.FetchAsChild(new LableTextInfoDto { Key = 2, Value = rowItem.LanguageTextB });
                item.LableTextCollection.Add(languageTextB);
                item.IsBuzzer = rowItem.IsBuzzer == "1";
                item.IsSustain = rowItem.IsOverTime == "1";
                item.Duration = int.Parse(rowItem.Duration);
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }
        }

        /// <summary>
        /// Reads the condition settings. The operators, A value type and relationship are read only
        /// for word conditions. Operator B and value type B are optional, and an empty field leaves
        /// them unchanged. Operator A, value type A and the relationship are required for word
        /// rows.
        /// </summary>
        private static void InitConditionInfo(GraphicsVisibilityConditionInfo condition, SimpleAlertAndEventItem rowItem, int index)
        {
            try
            {
                condition.IsConditionOn = rowItem.BitConditionOn == "1";
                if (condition.ConditionModel == AddressType.Word)
                {
                    condition.ConditionValue.ComparatorA = GetComparatorTypeByComparator(rowItem.OperatorA);
                    condition.ConditionValue.AValue.Type = ConvertStringToEnumValue<NumberType>(rowItem.ValueAUseVar, index);
                    condition.ConditionValue.RelationshipAB = ConvertStringToEnumValue<RelationshipType>(rowItem.WordConditionRelationship, index);
                    if (!string.IsNullOrEmpty(rowItem.OperatorB))
                    {
                        condition.ConditionValue.ComparatorB = GetComparatorTypeByComparator(rowItem.OperatorB);
                    }

                    if (!string.IsNullOrEmpty(rowItem.ValueBUseVar))
                    {
                        condition.ConditionValue.BValue.Type = ConvertStringToEnumValue<NumberType>(rowItem.ValueBUseVar, index);
                    }
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }
        }

        /// <summary>
        /// Returns false and records the reason when the address fields cannot be matched to the
        /// project. Any exception, including an unparsable enum or number, becomes an
        /// InvalidDataException for the row.
        /// </summary>
        private static bool InitConditionAddressInfo(FsServiceContainer services, AddressInfo address, SimpleAlertAndEventItem rowItem, int index, IList<string> failedList)
        {
            try
            {
                // The address type is remembered before the import so that a row whose register
                // would change the address type is rejected as malformed.
                var oriAddressType = address.AddressType;
                string failedPara;
                if (address.GetImportedAddressByCsvFields(services.DeviceService, rowItem.ConditionRegisterTypes, rowItem.ConditionPlcId, rowItem.ConditionRegName, rowItem.ConditionUseWordAsBit, rowItem.ConditionMainAddress, rowItem.ConditionSubAddress, rowItem.ConditionStationNo, rowItem.ConditionBlockAddress, rowItem.ConditionDeviceAlias, out failedPara) == null)
                {
                    failedList.Add(failedPara);
                    return false;
                }

                if (oriAddressType != address.AddressType)
                {
                    throw new Exception();
                }

                address.DataType = ConvertStringToEnumValue<DataType>(rowItem.ConditionDataType, index);
                address.Speed = ConvertStringToEnumValue<SpeedType>(rowItem.ConditionSpeed, index);

                if (!string.IsNullOrEmpty(rowItem.IndexAddressOffset))
                {
                    address.UseOffset = true;
                    address.Offset = int.Parse(rowItem.IndexAddressOffset);
                }

                // The station and index reference flags are set last. LoadFromFile reads them
                // afterwards to decide whether to import those addresses.
                address.UseAddressReference = Convert.ToBoolean(rowItem.ConditionIsUseIndexAddress);
                address.UseStationReference = Convert.ToBoolean(rowItem.ConditionIsUseStationNoIndex);
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }

            return true;
        }

        private static bool InitVariableAInfo(FsServiceContainer services, [NotNull] IAddress address, NumberInfo info, SimpleAlertAndEventItem rowItem, int index, [NotNull] ICollection<string> failedList)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (failedList == null)
            {
                throw new ArgumentNullException("failedList");
            }

            try
            {
                if (info.Type == NumberType.Constant)
                {
                    info.Constant = ConvertIllegalValue(address.DataType, Convert.ToDouble(rowItem.ValueA, CultureInfo.InvariantCulture));
                }
                else if (info.Type == NumberType.Variable)
                {
                    string failedPara;
                    if (info.Variable.GetImportedAddressByCsvFields(services.DeviceService, rowItem.VariableAddressRegisterTypes, rowItem.VariableAPlcId, rowItem.VariableARegName, string.Empty, rowItem.VariableAMainAddress, string.Empty, rowItem.VariableAStationNo, rowItem.VariableABlockAddress, rowItem.VariableADeviceAlias, out failedPara) == null)
                    {
                        failedList.Add(failedPara);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }

            return true;
        }

        /// <summary>
        /// Same as InitVariableAInfo, but for comparison value B and the VariableB columns.
        /// </summary>
        private static bool InitVariableBInfo(FsServiceContainer services, [NotNull] IAddress address, NumberInfo info, SimpleAlertAndEventItem rowItem, int index, ICollection<string> failedList)
        {
            try
            {
                if (info.Type == NumberType.Constant)
                {
                    info.Constant = ConvertIllegalValue(address.DataType, Convert.ToDouble(rowItem.ValueB, CultureInfo.InvariantCulture));
                }
                else if (info.Type == NumberType.Variable)
                {
                    string failedPara;

                    if (info.Variable.GetImportedAddressByCsvFields(services.DeviceService, rowItem.VariableBddressRegisterTypes, rowItem.VariableBPlcId, rowItem.VariableBRegName, string.Empty, rowItem.VariableBMainAddress, string.Empty, rowItem.VariableBStationNo, rowItem.VariableBBlockAddress, rowItem.VariableBDeviceAlias, out failedPara) == null)
                    {
                        failedList.Add(failedPara);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }

            return true;
        }

        /// <summary>
        /// Imports the station reference address. Matching failures skip the row; exceptions abort
        /// the import with the row number.
        /// </summary>
        private static bool InitStationAddressInfo(FsServiceContainer services, AddressInfo address, SimpleAlertAndEventItem rowItem, int index, IList<string> failedList)
        {
            var stationAddress = address.StationAddress;
            try
            {
                string failedPara;
                if (stationAddress.GetImportedAddressByCsvFields(services.DeviceService, rowItem.StationAddressRegisterTypes, rowItem.StationAddressPlcId, rowItem.StationAddressRegName, string.Empty, rowItem.StationAddressMainAddress, string.Empty, rowItem.StationAddressStationNo, rowItem.StationAddressBlockAddress, rowItem.StationAddressDeviceAlias, out failedPara) == null)
                {
                    failedList.Add(failedPara);
                    return false;
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }

            // Done outside the try, but ConvertStringToEnumValue already throws the same row
            // format error on bad input.
            stationAddress.DataType = ConvertStringToEnumValue<DataType>(rowItem.StationAddressDataType, index);
            return true;
        }

        /// <summary>
        /// Imports the index reference address the same way InitStationAddressInfo imports the
        /// station address.
        /// </summary>
        private static bool InitIndexAddressInfo(FsServiceContainer services, AddressInfo address, SimpleAlertAndEventItem rowItem, int index, IList<string> failedList)
        {
            var addressReference = address.AddressReference;
            try
            {
                string failedPara;
                if (addressReference.GetImportedAddressByCsvFields(services.DeviceService, rowItem.IndexAddressRegisterTypes, rowItem.IndexAddressPlcId, rowItem.IndexAddressRegName, string.Empty, rowItem.IndexAddressMainAddress, string.Empty, rowItem.IndexAddressStationNo, rowItem.IndexAddressBlockAddress, rowItem.IndexAddressDeviceAlias, out failedPara) == null)
                {
                    failedList.Add(failedPara);
                    return false;
                }
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }

            addressReference.DataType = ConvertStringToEnumValue<DataType>(rowItem.IndexAddressDataType, index);
            return true;
        }

        /// <summary>
        /// Enum.Parse accepts both names and numeric strings. IsDefined then rejects numbers
        /// without a defined member, so "99" fails even though it parses. Any failure, including
        /// null input, becomes the row format error for line index + 2.
        /// </summary>
        private static TEnum ConvertStringToEnumValue<TEnum>(string input, int index)
            where TEnum : struct
        {
            try
            {
                var result = (TEnum)Enum.Parse(typeof(TEnum), input);
                if (Enum.IsDefined(typeof(TEnum), result))
                {
                    return result;
                }

                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }
            catch (Exception)
            {
                throw new InvalidDataException(string.Format(StringParser.Parse("${res:Export_DataFormatError}"), index + 2));
            }
        }

        /// <summary>
        /// Clamps a constant to the bounds DataTypeToMinMaxConverter reports for the data type. A
        /// bound the converter returns null for is not applied. If the converter reports a maximum
        /// of 100, then 150 becomes 100 and the minimum is not checked.
        /// </summary>
        private static double ConvertIllegalValue(DataType sourceType, double value)
        {
            var converter = new DataTypeToMinMaxConverter();
            var result = converter.Convert(sourceType, null, "Max", CultureInfo.CurrentCulture);
            if (result != null)
            {
                var max = Convert.ToDouble(result);
                if (value > max)
                {
                    value = max;
                    return value;
                }
            }

            result = converter.Convert(sourceType, null, "Min", CultureInfo.CurrentCulture);

            if (result == null)
            {
                return value;
            }

            var min = Convert.ToDouble(result);

            if (value < min)
            {
                value = min;
            }

            return value;
        }

        /// <summary>
        /// Builds the report. The first line joins the success count and the failed count, where
        /// the failed count is failedList.Count - 1 to leave out the heading. For example, two
        /// skipped rows give a list of three lines and a reported count of 2. When there are
        /// failures, a fixed line and all reasons follow.
        /// </summary>
        private static List<string> GetImportReportMessage(int resultCount, List<string> failedList)
        {
            var result = new List<string> { string.Format(StringParser.Parse("${res:AddressLabelLib_ImportSuccessCount}"), resultCount) + string.Format(StringParser.Parse("${res:AddressLabelLib_ImportFailedCount}"), failedList.Count > 0 ? failedList.Count - 1 : 0) };
            if (failedList.Count > 0)
            {
                result.Add(StringParser.Parse("${res:AddressLabelLib_ImportFailedInfo}"));
                result.AddRange(failedList);
            }

            return result;
        }

        /// <summary>
        /// Reads every data row into SimpleAlertAndEventItem, with CsvHelper mapping columns by
        /// header name. The header and the Version column are validated only once, on the first
        /// data row. A file with a header but no data rows returns an empty list without any
        /// checks.
        /// </summary>
        private static List<SimpleAlertAndEventItem> ReadCsvFileRows(string file)
        {
            var itemCsvList = new List<SimpleAlertAndEventItem>();
            using (var reader = new StreamReader(file, System.Text.Encoding.Default))
            {
                // The first record is taken as the header, matching the title row that Export
                // writes first.
                var csv = new CsvReader(reader); if (csv.Read()) csv.ReadHeader();
                var firstRowFlag = false;
                var firstRowIndex = 0;

                while (csv.Read())
                {
                    if (!firstRowFlag)
                    {
                        // A header without a Version column throws VersionNotFoundException, which
                        // LoadFromFile reports as a version error.
                        if (csv.Context.HeaderRecord.All(t => !t.Equals("Version")))
                        {
                            throw new VersionNotFoundException();
                        }

                        // The header must have exactly 63 columns, the number of fields Export
                        // writes per row.
                        if (csv.Context.HeaderRecord.Length != 63)
                        {
                            throw new FileFormatException();
                        }
                    }

                    var row = csv.GetRecord<SimpleAlertAndEventItem>();
                    if (row == null)
                    {
                        break;
                    }
                    itemCsvList.Add(row);

                    firstRowFlag = true;
                    firstRowIndex++;
                    // Only the first data row's Version is checked, and it must parse as 1. A
                    // non-numeric value makes int.Parse throw a format exception instead.
                    if (firstRowIndex == 1 && int.Parse(row.Version) != 1)
                    {
                        throw new VersionNotFoundException();
                    }
                }
            }

            return itemCsvList;
        }
    }
}
