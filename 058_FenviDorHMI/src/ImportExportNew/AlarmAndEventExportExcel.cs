/*
 * Builds an .xls workbook of alarm and event settings and writes it to a path obtained from the
 * export helper. Export checks the export and gets the target path, then ExportExcel fills one
 * sheet, the workbook is written to a stream, and a dialog reports the counts. The sheet is laid
 * out from the top down: a merged tips row with a version tag, then a device list closed by a "$"
 * marker row, then a row of grouped headings, a row of column titles, and one row per item.
 * SetDeviceList must run before the later steps, because it sets _explainRowsCount and every later
 * step uses that value to place its rows and validation ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.HMI.ImportExport.Models;
using FenviDor.Hmi.Services;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.HMIWizard;
using FenviDor.Project;
using FenviDor.View;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.ImportExportNew
{
    /// <summary>
    /// 导出_报警与事件
    /// 注意 V1 内容，不要修改
    /// </summary>
    public class AlarmAndEventExportExcel
    {
        /// <summary>
        /// Row index of the column-title row, which SetDeviceList sets to the device count plus 4.
        /// The grouped-heading row is one above it and data starts one below it. With 3 devices the
        /// value is 7: devices fill rows 2–4, "$" is on row 5, the groups are on row 6, the titles
        /// on row 7, and data starts at row 8.
        /// </summary>
        private int _explainRowsCount = 0;
        private readonly ExcelHelper _excelHelper;
       
        /// <summary>
        /// Supplies the save path through ValidExport and shows the error dialog.
        /// </summary>
        private readonly AlarmAndEventExportHelper _exportHelper;
        public AlarmAndEventExportExcel()
        {
            _excelHelper = new ExcelHelper();
            _exportHelper = new AlarmAndEventExportHelper(FileType.Excel);
        }
        public void Export(IList<AlarmAndEventDetailInfo> items)
        {
            string path;
            int successCount;
            // ValidExport is given an empty item list. A false result ends the export before
            // anything is built or written. On success it returns the target path and the count
            // that the success message shows later.
            if (!_exportHelper.ValidExport(new List<AlertAndEventItem>(), out path, out successCount))
            {
                return;
            }
            // Any exception while building or writing the workbook shows the Excel error and
            // returns, so the success dialog appears only after the file has been written
            // completely.
            try
            {
                var excel = ExportExcel(items);
                // FileMode.Create replaces any existing file at the path.
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    excel.Write(fileStream);
                }
                excel.Close();
            }
            catch (Exception)
            {
                _exportHelper.ShowErrorMessage(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                return;
            }
            var dialog = IoC.Get<IWindowManager>();
            // The success text gets the number of items passed in and the count from ValidExport
            // as its two format arguments. The path is passed to the dialog along with the
            // message.
            var dialogVm = new ImportExportMessageBoxViewModel(new List<string>()
            {
                string.Format(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), items.Count,successCount)
            }, path, false);
            dialog.ShowDialog(dialogVm, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }
        private HSSFWorkbook ExportExcel(IList<AlarmAndEventDetailInfo> items)
        {
            var hssfWorkBook = new HSSFWorkbook();
            var sheet = hssfWorkBook.CreateSheet(StringParser.Parse("${res:XML.MainMenu.StudioSetup.AlarmAndEvent}"));
            // Order matters here: SetExplain fills row 0, and SetDeviceList sets
            // _explainRowsCount, which each following step reads.
            SetExplain(sheet);
            SetDeviceList(sheet);
            SetCombineTitle(sheet);
            SetTitle(sheet);
            SetBody(sheet, items);
            SetDisableColumn(sheet);
            SetComboxCloumn(sheet);
            // NPOI column widths are in 1/256 of a character, so column A is 14 characters wide
            // and columns B–E are 24.
            sheet.SetColumnWidth(0, 256 * 14);
            sheet.SetColumnWidth(1, 256 * 24);
            sheet.SetColumnWidth(2, 256 * 24);
            sheet.SetColumnWidth(3, 256 * 24);
            sheet.SetColumnWidth(4, 256 * 24);
            return hssfWorkBook;
        }

        private void SetExplain(ISheet sheet)
        {
            var row = sheet.CreateRow(0);
            var cell = row.CreateCell(0);
            // The tips text spans columns A–E of row 0 as one merged cell.
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 4));
            cell.SetCellValue(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_Tips}"));

            var style = sheet.Workbook.CreateCellStyle();
            style.VerticalAlignment = VerticalAlignment.Center;
            style.WrapText = true;
            // NPOI row height is in twips, so 256 * 4 = 1024 twips, about 51 points, which leaves
            // room for the wrapped tips text.
            row.Height = 256 * 4;
            cell.CellStyle = style;

            // Cell F1 holds the template version "V1". AlarmAndEventImportExcel reads row 0, cell
            // 5 to choose its body parser.
            var v1Cell = row.CreateCell(5);
            v1Cell.SetCellValue("V1");
            var style1 = sheet.Workbook.CreateCellStyle();
            style.VerticalAlignment = VerticalAlignment.Center;
            v1Cell.CellStyle = style;
        }
        private void SetDeviceList(ISheet sheet)
        {
            // Port service entries give the ids of devices to leave out of the list. If any link
            // in this chain is null, only Ethernet service devices are excluded.
            var autoIds = FsProjectService.CurrentProject.HMIInfo?.ServiceInfo?.PortServiceInfos?.ToList();
            List<IDeviceCoreInfo> devices;
            if (autoIds != null)
            {
                devices =
                    HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().Where(
                        p => p.DeviceType != Hmi.Device.Configuration.DeviceType.EthernetService && autoIds.All(t => t.DeviceId != p.Id)).ToList();
            }
            else
            {
                devices =
                    HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetDeviceCoreInfos().Where(
                        p => p.DeviceType != Hmi.Device.Configuration.DeviceType.EthernetService).ToList();
            }
            // Device rows start at row 2, so the "$" marker ends up on row N+2. N+4 then places
            // the grouped headings on row N+3 and the titles on row N+4.
            _explainRowsCount = devices.Count + 4;//此值即为 V1 的行数
            int index = 1;
            // Row 1 holds bold headings in columns B–E. After this line index points at row 2, the
            // first device row.
            var title = sheet.CreateRow(index++);
            _excelHelper.CreatFontBoldCell(title, 1, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_DeviceName}"));
            _excelHelper.CreatFontBoldCell(title, 2, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_DeviceAllName}"));
            _excelHelper.CreatFontBoldCell(title, 3, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_BitRegisters}"));
            _excelHelper.CreatFontBoldCell(title, 4, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_WordRegisters}"));

            var deviceRow = sheet.CreateRow(index);
            //设备清单
            _excelHelper.SetCombineTitle(deviceRow, 0, 2, devices.Count, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_DeviceList}"));
            foreach (var device in devices)
            {
                // The short name is the text before the first ':', so "Dev1:Port" becomes "Dev1",
                // and a name without ':' is kept whole. The import reads column B as the key and
                // column C as the value of its device dictionary.
                var deviceName = device.Name.Split(new[] { ':' })[0];
                var deviceNameCell = deviceRow.CreateCell(1);
                deviceNameCell.SetCellValue(deviceName);
                deviceNameCell.CellStyle = _excelHelper.GetCenterTextStyle(sheet);

                var fullNameCell = deviceRow.CreateCell(2);
                fullNameCell.SetCellValue(device.Name);
                fullNameCell.CellStyle = _excelHelper.GetCenterTextStyle(sheet);
                try
                {
                    // The device's registers are split by address width. Names of bit-width
                    // registers go to column D and names of all other widths go to column E, each
                    // list joined with ", ". If the lookup throws, columns D and E stay empty but
                    // the name cells already written remain.
                    var registers = ((IHasRegisters)HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.TryGetValue(device.Id).GetConfiguration()).Registers.ToList();
                    var bits = from p in registers where p.AddressWidth == AddressWidthType.Bit select p.Name;
                    var words = from p in registers where p.AddressWidth != AddressWidthType.Bit select p.Name;

                    var bitRegistersCell = deviceRow.CreateCell(3);
                    bitRegistersCell.SetCellValue(string.Join(", ", bits));
                    bitRegistersCell.CellStyle = _excelHelper.GetWrapTextStyle(sheet);
                    var wordRegistersCell = deviceRow.CreateCell(4);
                    wordRegistersCell.SetCellValue(string.Join(", ", words));
                    wordRegistersCell.CellStyle = _excelHelper.GetWrapTextStyle(sheet);
                }
                catch (Exception)
                {
                    //ignored 设备未启动时会抛异常
                }
                // A fresh row is created after each device, so once the loop ends index equals 2 +
                // N.
                deviceRow = sheet.CreateRow(++index);
            }

            // This recreates the row made by the last loop step (row 2 when there are no devices)
            // and puts "$" in column A. The import scans column A for this marker to find where
            // the device list ends.
            var endRow = sheet.CreateRow(index);
            var deviceEndCell = endRow.CreateCell(0);
            deviceEndCell.SetCellValue("$");
        }
        private void SetCombineTitle(ISheet sheet)
        {
            // The grouped headings sit directly above the column titles.
            int indexRow = _explainRowsCount - 1;
            var row = sheet.CreateRow(indexRow);
            // The start columns chain together: each one equals the previous start plus the
            // previous third argument (1+4=5, 5+10=15, 15+10=25, 25+9=34, 34+3=37, 37+6=43,
            // 43+13=56, 56+13=69, 69+13=82). The final flag alternates between neighbouring
            // groups.
            _excelHelper.SetCombineTitle(row, 1, 4, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_BasicSetting}"), _explainRowsCount - 1, false);
            _excelHelper.SetCombineTitle(row, 5, 10, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_TriggerConditionOne}"), _explainRowsCount - 1, true);
            _excelHelper.SetCombineTitle(row, 15, 10, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_TriggerConditionTwo}"), _explainRowsCount - 1, false);
            _excelHelper.SetCombineTitle(row, 25, 9, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_TriggerConditionThree}"), _explainRowsCount - 1, true);

            _excelHelper.SetCombineTitle(row, 34, 3, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_Voice}"), _explainRowsCount - 1, false);
            _excelHelper.SetCombineTitle(row, 37, 6, StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Export_OtherLanguages}"), _explainRowsCount - 1, true);

            _excelHelper.SetCombineTitle(row, 43, 13, StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemView_ActionTriggering}"), _explainRowsCount - 1, false);
            _excelHelper.SetCombineTitle(row, 56, 13, StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemView_ActionConfirming}"), _explainRowsCount - 1, true);
            _excelHelper.SetCombineTitle(row, 69, 13, StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemView_ActionRestoreing}"), _explainRowsCount - 1, false);
            _excelHelper.SetCombineTitle(row, 82, 7, StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemView_TextSetting}"), _explainRowsCount - 1, true);
        }

        private void SetTitle(ISheet sheet)
        {
            // Titles come from AlarmAndEventInfo's public properties, in the order GetProperties
            // returns them, starting at column 0. Each title is labelled by GetDescription.
            var row = sheet.CreateRow(_explainRowsCount);
            var properties = typeof(AlarmAndEventInfo).GetProperties();
            var index = 0;
            foreach (var info in properties)
            {
                var key = GetDescription(info);
                var cell = row.CreateCell(index);
                cell.SetCellValue(key);
                cell.CellStyle = _excelHelper.GetFontBoldStyle(sheet, false);
                // ExportExcel later sets fixed widths for columns A–E, and those replace the
                // automatic sizes made here.
                sheet.AutoSizeColumn(index);
                index++;
            }
        }
        private void SetBody(ISheet sheet, IList<AlarmAndEventDetailInfo> list)
        {
            // A null or empty list leaves the sheet with only its header rows.
            if (list == null || list.Count <= 0)
            {
                return;
            }
            // The first data row is one below the titles, and item k goes to row dataStart + k.
            // With 3 devices, item 0 lands on row 8.
            var dataStart = _explainRowsCount + 1;
            for (int rowIndex = dataStart; rowIndex < list.Count + dataStart; rowIndex++)
            {
                var properties = typeof(AlarmAndEventDetailInfo).GetProperties();
                var row = sheet.CreateRow(rowIndex);
                // The loop starts at property 1, so the first property of AlarmAndEventDetailInfo
                // is not written, and property i goes to column i − 1.
                for (int colIndex = 1; colIndex < properties.Length; colIndex++)
                {
                    // The helper chooses the cell type and the value conversion from the
                    // property's type name.
                    var cell = row.CreateCell((colIndex - 1), _excelHelper.GetCellType(properties[colIndex].PropertyType.Name));
                    var value = properties[colIndex].GetValue(list[rowIndex - dataStart], null);
                    _excelHelper.SetCellValue(cell, properties[colIndex].PropertyType.Name, value);
                }
            }
        }
        /// <summary>
        /// Applies the helper's disabled style to columns 0, 44, 46, 57, 59, 70, 72 and 83,
        /// starting from the title row. The inline comments name the group each column belongs to.
        /// </summary>
        private void SetDisableColumn(ISheet sheet)
        {
            //基本设置
            _excelHelper.SetCellDisableStyle(sheet, 0, _explainRowsCount);
            //触发条件1--消除条件2
            _excelHelper.SetCellDisableStyle(sheet, 44, _explainRowsCount);
            _excelHelper.SetCellDisableStyle(sheet, 46, _explainRowsCount);
            //确认条件2--确认删除条件3
            _excelHelper.SetCellDisableStyle(sheet, 57, _explainRowsCount);
            _excelHelper.SetCellDisableStyle(sheet, 59, _explainRowsCount);
            //复位条件2--复位条件3
            _excelHelper.SetCellDisableStyle(sheet, 70, _explainRowsCount);
            _excelHelper.SetCellDisableStyle(sheet, 72, _explainRowsCount);
            //文本设置--模板变量2
            _excelHelper.SetCellDisableStyle(sheet, 83, _explainRowsCount);
        }
        /// <summary>
        /// Adds drop-down lists that start at the first data row. Most lists use enum names;
        /// data-type columns use the converter's DataTypeArray. The two trigger blocks repeat at a
        /// step of 10 (14/15/16 and 24/25/26). The three action blocks repeat at a step of 13
        /// (43/45/47/50/51/52, 56/58/60/63/64/65, 69/71/73/76/77/78).
        /// </summary>
        private void SetComboxCloumn(ISheet sheet)
        {
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(UrgencyLevelType)), 4, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(AddressType)), 5, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 6, _explainRowsCount + 1);
            #region 触发条件
            //触发条件1
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(LogicType)), 14, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(AddressType)), 15, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 16, _explainRowsCount + 1);
            //触发条件2
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(LogicType)), 24, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(AddressType)), 25, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 26, _explainRowsCount + 1);
            #endregion
            #region 语音设置
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 34, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 35, _explainRowsCount + 1);
            #endregion 
            #region 触发执行动作

            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 43, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 45, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 47, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(SwitchType)), 50, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 51, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 52, _explainRowsCount + 1);
            #endregion
            #region 确认执行动作
          
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 56, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 58, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 60, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(SwitchType)), 63, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 64, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 65, _explainRowsCount + 1);
            #endregion
            #region 恢复执行动作

            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 69, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 71, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 73, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(SwitchType)), 76, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(BoolType)), 77, _explainRowsCount + 1);
            _excelHelper.SetCombox(sheet, AlarmAndEventDetailInfoConverter.DataTypeArray, 78, _explainRowsCount + 1);
            #endregion
            //文本设置
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(TextUsingType)), 82, _explainRowsCount + 1);
            //模板变量
            _excelHelper.SetCombox(sheet, Enum.GetNames(typeof(VariableType)), 86, _explainRowsCount + 1);
        }
        /// <summary>
        /// Uses the first ResourceKeyAttribute on the property and resolves its Key through
        /// StringParser. A non-empty ExtraKey has its resolved text appended directly, with no
        /// separator. Without the attribute, the property name itself becomes the title.
        /// </summary>
        private string GetDescription(System.Reflection.PropertyInfo property)
        {
            var attrs = property.GetCustomAttributes(typeof(Torvoto.Obdetor.Commons.Windows.ResourceKeyAttribute), false);
            if (attrs.Length > 0)
            {
                var resource = StringParser.Parse("${res:" + ((Torvoto.Obdetor.Commons.Windows.ResourceKeyAttribute)attrs[0]).Key + "}");
                var extraKey = ((ResourceKeyAttribute)attrs[0]).ExtraKey;
                if (!string.IsNullOrEmpty(extraKey))
                {
                    return resource + StringParser.Parse("${res:" + extraKey + "}");
                }
                return resource;
            }
            return property.Name;
        }
    }
}
