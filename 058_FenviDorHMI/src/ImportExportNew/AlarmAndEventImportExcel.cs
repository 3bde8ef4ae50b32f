/*
 * Reads an alarm and event workbook laid out like the one AlarmAndEventExportExcel writes, and
 * bulk-inserts its rows. Import opens the file as .xlsx or .xls, then checks the header by finding
 * the "$" marker row in column A and reading the device rows above it. HandleExcelBody then parses
 * the data rows in parallel, using a parser chosen by the version in cell F1, and inserts the
 * parsed items in one call. _contentIndex, _dicDevice and _errowRows carry state between these
 * steps, so ValidExcel must run before HandleExcelBody. Rows that fail to parse are listed as
 * 1-based numbers in an error dialog and make Import return false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Asynchronous;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.AlarmAndEventItems;
using FenviDor.View;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using FenviDor.Services;
using FenviDor.Services.Fs;
using Reversible;

namespace FenviDor.HMI.ImportExportNew
{
    /// <summary>
    /// 导入_报警与事件Excel实现类
    /// </summary>
    public class AlarmAndEventImportExcel
    {
        /// <summary>
        /// Index of the first data row, set by HandExcelHeader to the marker row plus 3.
        /// </summary>
        private int _contentIndex;
        /// <summary>
        /// Maps each short device name from column B to its full name from column C. This field and
        /// _errowRows are never cleared, so a repeated short name, including one left from an
        /// earlier Import on the same instance, makes Add throw and the header check fail.
        /// </summary>
        private readonly Dictionary<string, string> _dicDevice = new Dictionary<string, string>();
        /// <summary>
        /// A concurrent queue, because Parallel.For workers add failed row numbers at the same
        /// time.
        /// </summary>
        private readonly ConcurrentQueue<int> _errowRows = new ConcurrentQueue<int>();
        public bool Import(string filePath, out int successCount)
        {
            successCount = 0;
            IWorkbook workbook = null;
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {

                    // ".xlsx" is tested before ".xls" because any path containing ".xlsx" also
                    // contains ".xls". A path with neither leaves workbook null, which is handled
                    // below. The > 0 test also rejects a match at position 0.
                    if (filePath.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0) // = .xlsx
                        workbook = new XSSFWorkbook(fileStream);
                    else if (filePath.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0) // = .xls
                        workbook = new HSSFWorkbook(fileStream);
                }
            }
            catch (Exception)
            {
                ShowErrorMessage(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                return false;
            }
            if (workbook == null)
            {
                ShowErrorMessage(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                return false;
            }
            // Only the first sheet is read.
            var sheet = workbook.GetSheetAt(0);

            if (!ValidExcel(sheet))
            {
                ShowErrorMessage(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_TemateError}"));
                return false;
            }

            // By this point HandleExcelBody has already inserted the rows that parsed. A non-empty
            // error queue still makes Import return false after listing the failed rows.
            successCount = HandleExcelBody(sheet);
            if (_errowRows.Count > 0)
            {
                var errorItems = new List<string>() { StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_RowError}") };
                var sb = new StringBuilder();
                var i = 0;
                foreach (var errowRow in from errowRow1 in _errowRows
                                         orderby errowRow1 ascending
                                         select errowRow1)
                {
                    sb.Append(errowRow.ToString() + ",");
                    // The sorted row numbers are batched into dialog lines. The first flush comes
                    // after 11 numbers (i = 0..10) and each later flush after 10 more; flushed
                    // lines keep their trailing comma, and only the last line has it trimmed. For
                    // example, 25 failures give lines of 11, 10 and 4 numbers.
                    if (i != 0 && i % 10 == 0)
                    {
                        errorItems.Add(sb.ToString());
                        sb = new StringBuilder();
                    }
                    i++;
                }
                errorItems.Add(sb.ToString().TrimEnd(new[] { ',' }));
                ShowErrorMessage(errorItems);
                return false;
            }
            return true;
        }

        public bool ValidExcel(ISheet sheet)
        {
            return HandExcelHeader(sheet);
        }

        private bool HandExcelHeader(ISheet sheet)
        {
            try
            {
                // A marker at row 0, or no marker at all (-1), fails the check.
                var index = GetExcelSplitRowIndex(sheet);
                if (index > 0)
                {
                    // The grouped-heading row and the title row follow the marker. With 3 devices
                    // in the export, the marker is at row 5 and data starts at row 8.
                    _contentIndex = index + 3;//数据开始位置
                    // Device rows are read from row 2 up to the row before the marker. A missing
                    // row or cell throws, and the catch turns that into a template error.
                    for (var i = 2; i < index; i++)
                    {
                        var row = sheet.GetRow(i);
                        var deviceShortName = row.GetCell(1).ToString();
                        var deviceName = row.GetCell(2).ToString();
                        _dicDevice.Add(deviceShortName, deviceName);
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private int GetExcelSplitRowIndex(ISheet sheet)
        {
            // Scans column A from row 0 for a cell whose text is "$". The loop stops before
            // LastRowNum, so the last row is never checked, and a missing row inside the range
            // throws to the caller's catch.
            for (var i = 0; i < sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                var isSplitRow = row.GetCell(0)?.ToString();
                if (isSplitRow == "$")
                {
                    return i;
                }
            }
            return -1;
        }

        private int HandleExcelBody(ISheet sheet)
        {
            var successCount = 0;
            // 获取流数据中的单个目标实例
            var alertAndEventItems = new ConcurrentQueue<AlarmAndEventDetailInfo>();
            using (Transaction.SuppressRecording)
            {
                using (var progress = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ValidExcel}")))
                {
                    // sub starts at _contentIndex and is incremented for each processed row, so
                    // progress is shown as a fraction of LastRowNum.
                    var sub = _contentIndex;
                    progress.Progress = sub;
                    var row = sheet.GetRow(0);
                    // Cell F1 holds the version written by the export ("V1"). If the cell is
                    // absent, the parser is built with null.
                    var version = row.GetCell(5)?.ToString();
                    var bodyParser = new AlarmAndEventImportBodyParser(version).BodyParser;

                    try
                    {
                        // Rows _contentIndex through LastRowNum, inclusive, are handled in
                        // parallel, so their order is not kept. Missing rows, and rows for which
                        // the parser returns null, are skipped without an error entry.
                        System.Threading.Tasks.Parallel.For(_contentIndex, 0 + sheet.LastRowNum + 1, rowIndex =>
                        {
                            try
                            {
                                var dataRow = sheet.GetRow(rowIndex);
                                if (dataRow != null)
                                {
                                    var alertEventItem = bodyParser.ParseBodyData(dataRow);
                                    if (alertEventItem != null)
                                    {
                                        alertAndEventItems.Enqueue(alertEventItem);
                                    }
                                }

                            }
                            catch (IndexOutOfRangeException lastException)
                            {
                                LoggingService.Error("并行插入集合_alertAndEventItems导致索引越界", lastException);
                                try
                                {
                                    _errowRows.Enqueue(rowIndex + 1);
                                }
                                catch (IndexOutOfRangeException excepitonAlertAndEventItems)
                                {
                                    LoggingService.Error("并行插入集合_errowRows导致索引越界", excepitonAlertAndEventItems);
                                }

                            }
                            catch (Exception)
                            {
                                try
                                {
                                    _errowRows.Enqueue(rowIndex + 1);
                                }
                                catch (IndexOutOfRangeException excepitonAlertAndEventItems)
                                {
                                    LoggingService.Error("并行插入集合_errowRows导致索引越界", excepitonAlertAndEventItems);
                                }
                            }
                            progress.Progress = ++sub / (double)sheet.LastRowNum;
                        });
                        progress.TaskName = StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ImportData}");
                        progress.Progress = double.NaN;
                        successCount = alertAndEventItems.Count;
                        // If the bulk insert fails, the result reports zero successes.
                        if (!AlarmAndEventDetailInfoBLL.BulkInsertAlarmAndEventInfo(alertAndEventItems))
                        {
                            successCount = 0;
                        }
                        return successCount;
                    }
                    catch (AggregateException e)
                    {
                        LoggingService.Error("多线程操作异常", e);
                    }
                    catch (Exception e)
                    {
                        LoggingService.Error(e.Message, e);
                    }
                }
            }
            return successCount;
        }

        private void ShowErrorMessage(string msg)
        {
            ShowErrorMessage(new List<string>() { msg });
        }
        /// <summary>
        /// Every string in the list becomes one entry in the modal import/export message dialog.
        /// </summary>
        private void ShowErrorMessage(List<string> list)
        {
            var dialog = IoC.Get<IWindowManager>();
            var dialogVm = new ImportExportMessageBoxViewModel(list);
            dialog.ShowDialog(dialogVm, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
