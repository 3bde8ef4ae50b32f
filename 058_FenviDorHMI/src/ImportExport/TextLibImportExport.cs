/*
 * Exports a text library to a one-sheet .xls workbook, and imports one back from .xls or .xlsx as
 * TextItemInfo objects. Export writes three fixed columns and one column per valid project
 * language, then one row per status of each text. Import checks the header and the status column
 * first. ImportCore then walks the rows in order: a row with a Guid, or the first row with a name
 * that is new, starts a text, and rows after it add statuses to it. Names already in the caller's
 * list go to _repeatNames and rejected rows go to _failedList; both feed the report and the
 * skip/overwrite choice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Torvoto.Helper;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.ImportExport
{
    public class TextLibImportExport
    {
        /// <summary>
        /// Error messages for rejected rows, added by ImportCore; GetReportMessage counts them and
        /// lists them in the import report.
        /// </summary>
        private readonly List<string> _failedList = new List<string>();
        /// <summary>
        /// Names that appear both in the file and in the source list given to Import. The out
        /// parameter hands out this same list instance, so the caller sees it later cleared or
        /// shortened.
        /// </summary>
        private readonly List<string> _repeatNames = new List<string>();
        /// <summary>
        /// Set by Import from the chosen file's extension; ValideTitle, ValidBody and ImportCore
        /// all read its first sheet.
        /// </summary>
        private IWorkbook _workbook;
        /// <summary>
        /// One culture per language column of the imported header, in column order. It is built by
        /// ValideTitle and AddTextStatus uses its index to find a column, so the header check must
        /// run before ImportCore.
        /// </summary>
        private List<CultureInfo> _cultureInfos;
        /// <summary>
        /// Static, so it is shared by all instances. When an imported name matches an entry here,
        /// the new item takes that entry's Id instead of a fresh Guid.
        /// </summary>
        public static List<TextItemInfo> textLibIdList = new List<TextItemInfo>();
        /// <summary>
        /// The first three header columns, in order. Export writes them, and import requires them
        /// with exactly this text.
        /// </summary>
        private readonly string[] Titles = { "Guid", "Name", "Status" };
        /// <summary>
        /// The project's language configurations ordered by Id, loaded when ImportCore starts. Each
        /// imported status gets one language text per entry.
        /// </summary>
        private List<ILanguageConfigItem> _languageConfigItems;
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="textItemInfos"></param>
        public void Export(IList<TextItemInfo> textItemInfos)
        {
            //文件路径
            string defaultName = FilePathHelper.GetDefaultExportPath("_TextLib_", ".xls");

            //显示文件夹对话框------------------
            SaveFileDialog saveDialog = FileDialogHelper.SaveFileDialog(defaultName, "*.xls", "xls files|*.xls");
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            // ShowDialog returns a nullable bool. Cancelling, or an empty file name, ends the
            // export before anything is written.
            if (!(bool)saveDialog.ShowDialog() || string.IsNullOrEmpty(saveDialog.FileName)) return;

            //检查文件是否已经存在
            var files = new FileInfo(saveDialog.FileName).Directory?.GetFiles("*.xls", SearchOption.TopDirectoryOnly);
            // The overwrite question is asked only when a file with the same full path exists
            // among the .xls files at the top of the target folder. Declining aborts the export.
            if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName)))
            {
                bool isOverride = FenviDor.Services.Fs.MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"));
                if (!isOverride) return;
            }

            //处理文件
            try
            {
                // The wait dialog stays open while the workbook is built and written. Progress is
                // set to NaN at the start and to 1 after the file is written.
                using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_Exporting}")))
                {
                    monitor.Progress = double.NaN;

                    // HSSFWorkbook produces the binary .xls format that the save dialog's filter
                    // offers.
                    var book = new HSSFWorkbook();
                    var sheet = book.CreateSheet("TextLib");
                    // CreateTitle returns the languages it gave columns to, so CreateBody fills
                    // the same columns in the same order.
                    var languageInfos = CreateTitle(sheet);
                    CreateBody(textItemInfos, sheet, languageInfos);
                    // FileMode.Create truncates an existing file, which is why the overwrite
                    // question comes first.
                    using (var fileStream = new FileStream(saveDialog.FileName, FileMode.Create))
                    {
                        book.Write(fileStream);
                    }
                    book.Close();
                    monitor.Progress = 1;
                }
            }
            catch (Exception ex)
            {
                
                // A failure while building or writing the workbook shows a message and returns
                // before the success dialog.
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return;
            }

            var windowsManager = IoC.Get<IWindowManager>();

            // The count is the number of texts, not rows: a text with three statuses counts once.
            var list = new List<string> {StringParser.Parse("${res:TextLib_ExportSuccessCount}").FormatWith(textItemInfos.Count)};
            ImportExportMessageBoxViewModel viewModel = new ImportExportMessageBoxViewModel(list, saveDialog.FileName, false);
            windowsManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
        /// <summary>
        /// 创建表头
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns>The languages that got a column, in column order.</returns>
        private List<LanguageInfo> CreateTitle(ISheet sheet)
        {
            // Row 0 is the header; CreateBody starts its rows at 1.
            var headerRow = sheet.CreateRow(0);
            headerRow.CreateCell(0).SetCellValue("Guid");
            // Writes Guid, Name and Status into columns 0 to 2, giving each cell its own bold
            // style.
            for (var i = 0; i < Titles.Length; i++)
            {
                var cell = headerRow.CreateCell(i);
                cell.SetCellValue(Titles[i]);
                cell.CellStyle = SetFontBoldStyle(sheet);
                sheet.AutoSizeColumn(i);
            }

            // Only languages with SN above 0 that are marked valid get a column, ordered by SN.
            var languages = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos
                .OrderBy(t=>t.SN).Where(t=>t.SN>0 && t.IsValid).ToList();
            // Each title joins SN, display name and LCID with '-', e.g. "1-English (United
            // States)-1033". Import reads only the part after the last '-', so a '-' inside the
            // display name does no harm.
            var languageInfos = languages.Select(t=>t.SN+"-"+t.CultureInfo.DisplayName+"-"+ t.CultureInfo.LCID).ToList();
            for (var i = 0; i < languageInfos.Count(); i++)
            {
                // Language columns start right after the fixed titles, at column 3.
                var cell = headerRow.CreateCell(i + Titles.Length);
                cell.SetCellValue(languageInfos[i]);
                cell.CellStyle = SetFontBoldStyle(sheet);
                sheet.AutoSizeColumn(i + Titles.Length);
            }
            return languages;
        }
        /// <summary>
        /// 创建内容
        /// </summary>
        /// <param name="textItemInfos"></param>
        /// <param name="sheet"></param>
        /// <param name="languageInfos">The header's language columns, as CreateTitle returned them.</param>
        private void CreateBody(IList<TextItemInfo> textItemInfos, ISheet sheet, List<LanguageInfo> languageInfos)
        {
            // Rows start below the header. rowIndex advances once per status, so a text with
            // StatusCount 2 fills two rows in a row.
            var rowIndex = 1;
            // The body writes one text per language column of the header, in the same order,
            // picking each status's text by the language SN.
            foreach (var textItemInfo in textItemInfos)
            {
                var itemRow = sheet.CreateRow(rowIndex);
                // The Guid is written only on a text's first row. Its later status rows leave
                // column 0 empty, and import reads such rows as statuses of the text above.
                itemRow.CreateCell(0).SetCellValue(textItemInfo.Id.ToString());

                for (var i = 0; i < textItemInfo.StatusCount; i++)
                {
                    // Status 0 reuses the row that holds the Guid; each later status gets a new
                    // row at rowIndex.
                    IRow statusRow = null;
                    if (i != 0)
                    {
                        statusRow = sheet.CreateRow(rowIndex);
                    }
                    else
                    {
                        statusRow = itemRow;
                    }
                    // The name is repeated on every status row, and the status number is the loop
                    // index, 0, 1, 2 and so on.
                    statusRow.CreateCell(1).SetCellValue(textItemInfo.Name);
                    statusRow.CreateCell(2).SetCellValue(i);
                    for (var j = 0; j < languageInfos.Count; j++)
                    {
                        // TextStatusInfos must hold at least StatusCount entries. When a status
                        // has no text for a language SN, null is passed as the value.
                        statusRow.CreateCell(3 + j).SetCellValue(textItemInfo.TextStatusInfos[i].LanguageTextInfos.TryGetLanguageTextById(languageInfos[j].SN)?.LanguageText);
                    }
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// 设置字体加粗
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public ICellStyle SetFontBoldStyle(ISheet sheet)
        {
            // Each call adds a new style and a new font to the workbook, so every header cell gets
            // its own pair: 10-point bold.
            ICellStyle style = sheet.Workbook.CreateCellStyle();
            IFont font = sheet.Workbook.CreateFont();
            font.FontHeightInPoints = 10;
            font.Boldweight = (short)FontBoldWeight.Bold;

            style.SetFont(font);
            return style;
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <returns>返回成功读取的文本数据</returns>
        public IList<TextItemInfo> Import(List<TextItemInfo> sourceList,out List<string> repeatNames)
        {
            // The out list is bound before the dialog, so the caller gets it even when the method
            // returns null.
            repeatNames = _repeatNames;
            OpenFileDialog fileOpenDialog = FileDialogHelper.OpenFileDialog("*.xls", "excel files|*.xls;*.xlsx");
            // A cancelled dialog, an empty name or a missing file returns null without opening the
            // wait dialog.
            if (!(bool)fileOpenDialog.ShowDialog() || string.IsNullOrEmpty(fileOpenDialog.FileName) || !File.Exists(fileOpenDialog.FileName)) return null;
            string filepath = fileOpenDialog.FileName;
            using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("正在导入"), false, false))
            {
                monitor.Progress = double.NaN;
                try
                {
                    using (var fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                    {
                        // ".xlsx" is checked before ".xls" because ".xls" also occurs inside
                        // ".xlsx".
                        if (filepath.IndexOf(".xlsx", StringComparison.Ordinal) > 0)
                            _workbook = new XSSFWorkbook(fileStream);
                        else if (filepath.IndexOf(".xls", StringComparison.Ordinal) > 0)
                            _workbook = new HSSFWorkbook(fileStream);
                        // The header is checked before the body. Each check closes the monitor and
                        // shows its own message on failure, and the method then falls through to
                        // return null.
                        if (ValideTitle(monitor) && ValidBody(monitor))
                        {
                            try
                            {
                                // ImportCore fills _repeatNames and _failedList, which
                                // GetReportMessage reads next.
                                var textItemList = ImportCore(sourceList);
                                // The wait dialog is closed before the report dialog is shown.
                                monitor.Dispose();
                                var resultList = GetReportMessage(textItemList.Count);
                                var windowsManager = IoC.Get<IWindowManager>();
                                // With repeated names, the dialog is opened in the mode that
                                // offers a choice about them.
                                if (_repeatNames.Count > 0)
                                {
                                    var viewModel = new ImportExportMessageBoxViewModel(resultList, true);
                                    windowsManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                                    // Skip removes the repeated names from the result, so only
                                    // new entries are imported. Cancel cancels the whole import.
                                    // Any other result returns every entry, and existing ones are
                                    // overwritten.
                                    if (viewModel.Result == EnumAddressLableMsgBoxResult.Skip)
                                    {
                                        foreach (var name in _repeatNames)
                                        {
                                            // Removes the first item carrying each repeated name
                                            // from the result.
                                            textItemList.Remove(textItemList.FirstOrDefault(t => t.Name.Equals(name)));
                                        }
                                        _repeatNames.Clear();
                                        return textItemList;
                                    }
                                    if(viewModel.Result==EnumAddressLableMsgBoxResult.Cancel)
                                        return null;
                                }
                                else
                                {
                                    var viewModel = new ImportExportMessageBoxViewModel(resultList);
                                    windowsManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                                }
                                // Reached when there are no repeats, or when the dialog gave
                                // neither Skip nor Cancel.
                                return textItemList;
                                
                            }
                            catch (Exception ex)
                            {
                                // Exceptions from ImportCore or the report dialogs are reported as
                                // a format error, and null is returned.
                                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_FormatError}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also catches exceptions thrown while opening the file or running the header
                    // and body checks.
                    MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                }

            }

            return null;
        }

        private bool ValideTitle(IProgressMonitor monitor)
        {
            // Only the first sheet is read.
            var sheet = _workbook.GetSheetAt(0);
            var headerRow = sheet.GetRow(0);
            // Columns 0 to 2 must match Titles as text. A header with fewer cells throws, and
            // Import's outer catch reports it.
            for (int i = 0; i < 3; i++)
            {
                if (Titles[i] != headerRow.Cells[i].ToString())
                {
                    monitor.Dispose();
                    MessageService.Show(StringParser.Parse("${res:TextLib_TemplateError}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return false;
                }
            }
            var titleList = new List<string>();
            // LastCellNum is one past the last cell index, so i covers every language column.
            for (int i = 3; i < headerRow.LastCellNum; i++)
            {
                titleList.Add(headerRow.Cells[i].ToString());
            }

            try
            {
                // Each LCID is the number after the last '-', e.g. "1-English-1033" gives 1033. A
                // title without a valid number makes int.Parse or the CultureInfo constructor
                // throw, and the catch below reports it.
                _cultureInfos = titleList.Select(t => new CultureInfo(int.Parse(t.Split('-').Last()))).ToList();
                foreach (var cultureInfo in _cultureInfos)
                {
                    // The file is rejected if any LCID occurs twice; the message names the first
                    // culture found twice.
                    if (_cultureInfos.Count(t => t.LCID == cultureInfo.LCID) > 1)
                    {
                        monitor.Dispose();
                        MessageService.Show(StringParser.Parse("${res:TextLib_LCIDDuplicate}").FormatWith(cultureInfo.DisplayName), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                monitor.Dispose();
                MessageService.Show(StringParser.Parse("${res:TextLib_LCIDIllegal}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                return false;
            }
            
            return true;
        }
        private bool ValidBody(IProgressMonitor monitor)
        {
            var sheet = _workbook.GetSheetAt(0);
            // Checks every data row, from 1 to LastRowNum inclusive.
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                var itemRow = sheet.GetRow(i);
                var id = itemRow.GetCell(0)?.ToString();
                var status = itemRow.GetCell(2)?.ToString();
                int number;

                // The status must be present and an integer. i+1 is the 1-based row number shown
                // in a spreadsheet.
                if (status == null || !int.TryParse(status, out number))
                {
                    monitor.Dispose();
                    MessageService.Show(StringParser.Parse("${res:TextLib_StatusIllegal}").FormatWith(i+1), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return false;
                }
                // A row with a Guid starts a text, so its status text must be exactly "0".
                if (!string.IsNullOrEmpty(id))
                {
                    if (status != "0")
                    {
                        monitor.Dispose();
                        MessageService.Show(StringParser.Parse("${res:TextLib_StatusMustStartWithZero}").FormatWith(i+1));
                        return false;
                    }
                }
            }
            return true;
        }


        private IList<TextItemInfo> ImportCore(List<TextItemInfo> sourceList)
        {
            _languageConfigItems = HmiServices.ProjectService.CurrentProject?.Services.LanguageConfigurationService.Configurations.OrderBy(t => t.Id).ToList();

            var sheet = _workbook.GetSheetAt(0);
            // isInvalid marks the current text as rejected, so its later status rows are ignored
            // and it is not added to the result.
            bool isInvalid = false, isRelpace = false, isAdd = false;//是否丢弃该行信息||是否替换||是否新增ID
            TextItemInfo textItem = null;
            var returnList = new List<TextItemInfo>();
            // nameList holds names that are new to the source list and already seen in the file;
            // idList holds the Guids seen so far.
            var nameList = new List<string>();
            
            var idList = new List<string>();
           
           
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                // isAdd is true only for the first row of a name found neither in sourceList nor
                // earlier in the file.
                isAdd = false;
                var itemRow = sheet.GetRow(i);
                var id = itemRow.GetCell(0)?.ToString();
                if (!string.IsNullOrEmpty(id))
                {
                    // When a Guid has already been seen, every later row with that Guid is skipped
                    // entirely, including its status rows.
                    if (idList.Exists(p => p == id))
                    {
                        continue;
                    }
                    idList.Add(id);
                }
                var name = itemRow.GetCell(1)?.ToString();
                var status = itemRow.GetCell(2).ToString();

                //检查重复数据
                if (sourceList.Any(p => p.Name==name))
                {
                    if (!_repeatNames.Contains(name))
                    {
                        _repeatNames.Add(name);
                        isRelpace = true;
                    }
                }
                else
                {
                    if (!nameList.Exists(p => p == name))
                    {
                        nameList.Add(name);
                        isAdd = true;
                    }
                }
                // A Guid row ends the previous text, which is added if still valid, and starts a
                // new one.
                if (!string.IsNullOrEmpty(id))
                {
                    if (!isInvalid && textItem != null)
                    {
                        textItem.StatusCount = textItem.TextStatusInfos.Count;
                        returnList.Add(textItem);
                    }

                    isInvalid = false;
                    //自建ID
                    TextItemInfo info = TextItemInfo.CreateAsChild();
                    // The Guid in the file is not used as the Id. The Id comes from a
                    // textLibIdList entry with the same name, or else a fresh Guid.
                    TextItemInfo textLibInfo = textLibIdList.FirstOrDefault(p => p.Name == name);
                    if (textLibInfo!=null)
                    {
                        info.Id = textLibInfo.Id;
                    }
                    else
                    {
                        info.Id = Guid.NewGuid();
                    }
                    info.Name = name;
                    info.PinyinName = Chinese2PinyinHelper.GetPinyin(info.Name).Trim();
                    AddTextStatus(info, itemRow);
                    textItem = info;
                  

                }
                else if (string.IsNullOrEmpty(id) & isAdd)
                {
                    if (!isInvalid && textItem != null)
                    {
                        textItem.StatusCount = textItem.TextStatusInfos.Count;
                        returnList.Add(textItem);
                    }

                    isInvalid = false;
                    TextItemInfo info = TextItemInfo.CreateAsChild();
                    TextItemInfo textLibInfo = textLibIdList.FirstOrDefault(p => p.Name == name);
                    if (textLibInfo != null)
                    {
                        info.Id = textLibInfo.Id;
                    }
                    else
                    {
                        info.Id = Guid.NewGuid();
                    }
                    info.Name = name;
                    info.PinyinName = Chinese2PinyinHelper.GetPinyin(info.Name).Trim();
                    AddTextStatus(info, itemRow);
                    textItem = info;
                }
                else
                {
                    /*如果ID为空，则设置为文本下的文本状态*/
                    if (!isInvalid)
                    {
                        // Allowed status values are 0 to 254. An out-of-range row records an
                        // error, marks the text invalid and takes its name out of _repeatNames if
                        // flagged.
                        if (int.Parse(status)>254||int.Parse(status)<0)
                        {
                            string err = StringParser.Parse("${res:TextLib_StatusMustBeLegalNumber}").FormatWith(i+1);
                            _failedList.Add(err);
                            isInvalid = true;
                            if (isRelpace)
                            {
                                _repeatNames.Remove(name);
                            }
                            continue;
                        }
                        else                      
                        {
                            // The status must equal the number of statuses collected so far. After
                            // statuses 0 and 1, a row with "2" is accepted, but a row with "3"
                            // rejects the whole text.
                            if (textItem != null && textItem.TextStatusInfos.Count.ToString() != status)
                            {
                                string err = StringParser.Parse("${res:TextLib_StatusMustBeSerailNumber}").FormatWith(i + 1);
                                _failedList.Add(err);
                                isInvalid = true;
                                if (isRelpace)
                                {
                                    _repeatNames.Remove(name);
                                }
                                continue;
                            }
                        }
                       
                        
                        AddTextStatus(textItem, itemRow);
                    }

                }
            }


            // The last text has no following start row to add it, so it is added here.
            if (!isInvalid && textItem != null)
            {
                textItem.StatusCount = textItem.TextStatusInfos.Count;
                returnList.Add(textItem);
            }

            return returnList;
        }

        private void AddTextStatus(TextItemInfo textItemInfo, IRow row)
        {
            // SN equals the position, so the first status gets SN 0.
            var textStatusInfo = textItemInfo.TextStatusInfos.AddNew();
            textStatusInfo.SN = textItemInfo.TextStatusInfos.Count - 1;
            // Adds one language text per project language. A language whose culture is not in the
            // header gets an empty string.
            foreach (var languageConfigItem in _languageConfigItems)
            {
                var languageTextInfo = textStatusInfo.LanguageTextInfos.AddNew();
                if (_cultureInfos.Any(t => t.LCID == languageConfigItem.Culture.LCID))
                {
                    // Finds the column through the culture's index, e.g. cultures [2052, 1033] and
                    // a language with culture 1033 give index 1, which is column 4.
                    int index = _cultureInfos.IndexOf(languageConfigItem.Culture);
                    languageTextInfo.LanguageSN = languageConfigItem.Id;
                    languageTextInfo.LanguageText = row.GetCell(3 + index)?.ToString();
                }
                else
                {
                    languageTextInfo.LanguageSN = languageConfigItem.Id;
                    languageTextInfo.LanguageText = string.Empty;
                }

            }
        }

        private IList<string> GetReportMessage(int count)
        {
            // Successes are the count minus the repeated names, e.g. 10 texts with 2 repeats
            // report 8. The failure count comes from _failedList.
            var resultList = new List<string>
            {
                StringParser.Parse("${res:ImportSuccessCount}").FormatWith(count-_repeatNames.Count) +
                StringParser.Parse("${res:ImportFailedCount}").FormatWith(_failedList.Count)};
            

            if (_failedList.Count > 0)
            {
                resultList.Add(StringParser.Parse("${res:ImportFailedInfo}"));
                resultList.AddRange(_failedList);
            }

            // Lists each repeated name, then adds the overwrite line once if any repeats exist.
            foreach (var name in _repeatNames)
            {
                resultList.Add(StringParser.Parse("${res:TextItemExsist}").FormatWith(name));
            }
            if (_repeatNames.Any())
            {
                resultList.Add(StringParser.Parse("${res:ImportIsOverride}"));
            }
            return resultList;
        }
    }
}
