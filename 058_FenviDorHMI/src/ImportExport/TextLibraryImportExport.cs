/*
 * Exports the project's text library to a CSV file and imports such a file back as new text items.
 * Export writes one header row, then one row per status of each item: the first row carries the
 * Guid and Name, and later rows leave the Name empty. The language header text
 * "SN-DisplayName-LCID" built by GetSimpleTextLibFileTitle is what ImportCore parses back into
 * cultures. ImportCore reads the rows with ReadCsvFileRows and checks headers, statuses and names
 * first. It then walks the rows, starting an item at each named row and adding a status at each
 * unnamed one. Finally it shows a report that may offer to overwrite items whose names already
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using Caliburn.Micro;
using CsvHelper;
using Torvoto.Helper;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.FsDataException;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// Has no fields; each call works on its arguments, the current project and dialogs it opens.
    /// </summary>
    public class TextLibraryImportExport
    {
        /// <summary>
        /// Writes nothing when the save dialog is cancelled or the user declines to overwrite an
        /// existing file.
        /// </summary>
        public void Export(IList<TextItemInfo> textItemInfos)
        {
            string fileName = FilePathHelper.GetDefaultExportPath("_TextLibrary_", ".csv");
            var saveDialog = FileDialogHelper.SaveFileDialog(fileName, "*.csv", "csv files|*.csv", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            if (saveDialog.ShowDialog() != true || string.IsNullOrEmpty(saveDialog.FileName)) return;

            // The target file's existence is checked by listing the top-level *.csv files of its
            // folder and comparing full paths ignoring case.
            var info = new FileInfo(saveDialog.FileName).Directory;
            var files = info?.GetFiles("*.csv", SearchOption.TopDirectoryOnly);
            if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase))
                && !FenviDor.Services.Fs.MessageService.AskQuestion(StringParser.Parse("${res:FileFolder_FileExsit}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                return;

            var simpleTextLibFile = new List<SimpleTextLibraryItem>();
            // Only valid languages with SN above 0 become columns, ordered by SN; the header and
            // the body both write them in this order.
            var languageInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos.OrderBy(t => t.SN).Where(t => t.SN > 0 && t.IsValid).ToList();
            // The header must be added before the body so it is the first record. The body is a
            // lazy iterator, so AddRange runs it here, and its wait dialog opens and closes before
            // the file is opened.
            simpleTextLibFile.AddRange(GetSimpleTextLibFileTitle(languageInfos));
            simpleTextLibFile.AddRange(GetSimpleTextLibFileBody(textItemInfos, languageInfos));
            try
            {
                // The file is overwritten (append is false) and written as UTF-8.
                using (var sw = new StreamWriter(saveDialog.FileName, false, Encoding.UTF8))
                {
                    var csv = new CsvHelper.CsvWriter(sw);
                    // Each item becomes one record: Guid, Name, Status, then one field per
                    // language column. Continuation rows have an empty Name and a Guid that was
                    // never set.
                    foreach (var line in simpleTextLibFile)
                    {
                        csv.WriteField(line.Guid);
                        csv.WriteField(line.Name);
                        csv.WriteField(line.Status);
                        foreach (string language in line.Languages)
                        {
                            csv.WriteField(language);
                        }
                        csv.NextRecord();
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception while writing only shows a message; the method does not return
                // here.
                Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }

            // The result dialog reports textItemInfos.Count as the exported count, together with
            // the chosen path.
            var wm = IoC.Get<IWindowManager>();
            var dataContext = new ImportExportMessageBoxViewModel(
                new List<string>
                {
                    StringParser.Parse("${res:TextLib_ExportSuccessCount}").FormatWith(textItemInfos.Count),
                }, saveDialog.FileName, false);
            wm.ShowDialog(dataContext, settings: WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or the file no longer exists. ignoreList is
        /// assigned first, so on that path the caller gets an empty list.
        /// </summary>
        public IList<TextItemInfo> Import(IList<TextItemInfo> textItemInfos, out List<TextItemInfo> ignoreList)
        {
            var openDialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            ignoreList = new List<TextItemInfo>();
            if (openDialog.ShowDialog() != true || string.IsNullOrEmpty(openDialog.FileName) || !File.Exists(openDialog.FileName)) return null;

            return ImportCore(openDialog.FileName, textItemInfos, out ignoreList);
        }

        private IList<TextItemInfo> ImportCore(string fileName, IList<TextItemInfo> textItemInfos, out List<TextItemInfo> ignoreList)
        {
            var list = new List<TextItemInfo>(); //正常导入的文本
            var failedList = new List<string>(); //重复或无效的行
            ignoreList = new List<TextItemInfo>(); //忽略的文本
            // Receives every status from the unnamed rows that follow its named row.
            TextItemInfo latesetTextItem = null; //存储上一个合法TextItemInfo

            using (var progessMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HmiConfig_TextLibImporting}"), false, false))
            {
                // rows excludes the header; headers is filled by the reader only once a data row
                // has been read.
                var rows = ReadCsvFileRows(fileName, out var headers);
                // Also empty when the reader failed before the first data row; it has already
                // shown its own message then.
                if (rows.Count == 0)
                {
                    return null;
                }
                IList<CultureInfo> cultures;
                int statusCount = 0;
                bool isInvalidTextItem = false;
                try
                {
                    // Drops the Guid, Name and Status columns. A header with fewer than three
                    // columns throws here and ends in the LCID message.
                    for (int j = 0; j < 3; j++)
                    {
                        headers.RemoveAt(0);
                    }
                    // Only the text after the last '-' is parsed, so a display name containing '-'
                    // still works. For example, "2-Some-Name-1033" gives new CultureInfo(1033).
                    cultures = headers.Select(t => new CultureInfo(int.Parse(t.Split('-').Last()))).ToList();
                }
                catch (System.Exception)
                {
                    MessageService.Show(StringParser.Parse("${res:TextLib_LCIDIllegal}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    return null;
                }
                foreach (CultureInfo cultureInfo in cultures)
                {
                    // Two columns with the same LCID abort the import, naming that culture.
                    if (cultures.Count(t => t.LCID == cultureInfo.LCID) > 1)
                    {
                        MessageService.Show(StringParser.Parse("${res:TextLib_LCIDDuplicate}").FormatWith(cultureInfo.DisplayName), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                        return null;
                    }
                }
                // First pass, before anything is built: every Status must parse as an int.
                for (int i = 0; i < rows.Count; i++)
                {
                    if (int.TryParse(rows[i].Status, out int status) == false)
                    {
                        MessageService.Show(StringParser.Parse("${res:TextLib_StatusIllegal}").FormatWith(i + 2), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                        return null;
                    }
                    for (int j = i + 1; j < rows.Count; j++)
                    {
                        // Empty names belong to continuation rows and are skipped. Names are
                        // compared exactly, so names differing only in case pass this check.
                        if (string.IsNullOrEmpty(rows[i].Name) || string.IsNullOrEmpty(rows[j].Name))
                            continue;
                        if (rows[i].Name == rows[j].Name)
                        {
                            MessageService.Show(StringParser.Parse("${res:TextLib_NameDuplicate}").FormatWith(i + 2, j + 2), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                            return null;
                        }
                    }
                }


                var project = HmiServices.ProjectService.CurrentProject;
                // Ordered by Id; this fixes the order of LanguageTextInfos inside every status
                // built below.
                List<ILanguageConfigItem> languageConfigItems = project?.Services.LanguageConfigurationService.Configurations.OrderBy(t => t.Id).ToList();
                if (languageConfigItems == null)
                {
                    return null;
                }
                using (var progress = progessMonitor.CreateSubTask(1))
                {
                    // Second pass. A named row starts an item and an unnamed row adds the next
                    // status to latesetTextItem. Once an item is rejected, isInvalidTextItem makes
                    // its remaining unnamed rows skip until the next named row.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // A named row must have the Status text exactly "0". It is a string
                        // comparison, so "00" is rejected although it parses. The rejection also
                        // marks the following unnamed rows as invalid.
                        if (!string.IsNullOrEmpty(rows[i].Name) && rows[i].Status != "0")
                        {
                            failedList.Add(StringParser.Parse("${res:TextLib_StatusMustStartWithZero}").FormatWith(i + 2));
                            isInvalidTextItem = true;
                            continue;
                        }

                        var isCurrentNewItem = !string.IsNullOrEmpty(rows[i].Name);
                        if (isCurrentNewItem)
                        {
                            isInvalidTextItem = false;
                        }
                        // False on the last row of the file or when the next row is unnamed.
                        // AddTextStatus uses it to tell whether this row closes the item.
                        var isNextNewItem = i + 1 != rows.Count && !string.IsNullOrEmpty(rows[i + 1].Name);
                        if (isInvalidTextItem)
                        {
                            continue;
                        }
                        if (isCurrentNewItem)
                        {
                            TextItemInfo textItemInfo = TextItemInfo.CreateAsChild();
                            // The id is always new; the Guid column of the file is not read into
                            // the item.
                            var id = Guid.NewGuid();
                            statusCount = 0;
                            textItemInfo.Id = id;
                            textItemInfo.Name = rows[i].Name;
                            textItemInfo.PinyinName = Chinese2PinyinHelper.GetPinyin(textItemInfo.Name).Trim();

                            
                            // With statusCount reset to 0, this adds status 0 and returns 1.
                            statusCount = AddTextStatus(statusCount, textItemInfo, rows[i], isNextNewItem, i, rows.Count, cultures, languageConfigItems);
                            latesetTextItem = textItemInfo;

                            // Matching by name here is ordinal and case-sensitive. A matched item
                            // goes to ignoreList but stays latesetTextItem, so its later status
                            // rows are still added to it.
                            if (textItemInfos.Any(t => t.Name.Equals(rows[i].Name)))
                            {
                                ignoreList.Add(textItemInfo);
                            }
                            else if (textItemInfos.Any(t => t.Id == id))
                            {
                                failedList.Add(StringParser.Parse("${res:TextLib_GuidDuplicateWithProject}").FormatWith(i + 2));
                                // Drops any earlier imported item with the same name, ignoring
                                // case.
                                if (list.Any(t => t.Name.Equals(textItemInfo.Name, StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    list.Remove(list.First(t => t.Name.Equals(textItemInfo.Name, StringComparison.InvariantCultureIgnoreCase)));
                                }
                                isInvalidTextItem = true;
                                continue;
                            }
                            else
                            {
                                list.Add(textItemInfo);
                            }
                        }
                        else
                        {
                            // Continuation statuses must lie in 0..254. A bad row rejects the
                            // whole current item: it is taken out of list and ignoreList by name,
                            // ignoring case.
                            if (int.Parse(rows[i].Status) > 254 || int.Parse(rows[i].Status) < 0)
                            {
                                failedList.Add(StringParser.Parse("${res:TextLib_StatusMustBeLegalNumber}").FormatWith(i+2));
                                if (latesetTextItem != null)
                                {
                                    if (list.Any(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        list.Remove(list.First(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)));
                                    }
                                    if (ignoreList.Any(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        ignoreList.Remove(ignoreList.First(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)));
                                    }
                                }
                                isInvalidTextItem = true;
                                continue;
                            }
                            // Statuses must count up without gaps. Rows 0, 1, 3 fail at 3, because
                            // statusCount is 2 there, and the whole item is removed.
                            if (int.Parse(rows[i].Status) != statusCount)
                            {
                                failedList.Add(StringParser.Parse("${res:TextLib_StatusMustBeSerailNumber}").FormatWith(i + 2));
                                if (latesetTextItem != null)
                                {
                                    if (list.Any(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        list.Remove(list.First(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)));
                                    }
                                    if (ignoreList.Any(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        ignoreList.Remove(ignoreList.First(t => t.Name.Equals(latesetTextItem.Name, StringComparison.InvariantCultureIgnoreCase)));
                                    }
                                }
                                isInvalidTextItem = true;
                                continue;
                            }
                            statusCount = AddTextStatus(statusCount, latesetTextItem, rows[i], isNextNewItem, i, rows.Count, cultures, languageConfigItems);
                        }
                        // Rows left by continue do not update the progress.
                        progress.Progress = (double)i / rows.Count;
                    }
                }
            }

            // Distinct drops repeated report lines before display.
            var importReportMessage = GetImportReportMessage(list.Count, ignoreList.Select(t => t.Name).ToList(), failedList).Distinct().ToList();
            var wm = IoC.Get<IWindowManager>();
            // The dialog with the overwrite choice appears only when some names already exist; its
            // Result decides what is returned.
            if (ignoreList.Count > 0)
            {
                var dataContext = new ImportExportMessageBoxViewModel(importReportMessage, true);
                wm.ShowDialog(dataContext, settings: WindowManagerSettings.DefaultShowDialogSettings);
                // Override keeps the existing item ids for overwritten items so references to them
                // stay intact; Skip keeps only new items; Cancel (or closing the prompt) clears both
                // lists so nothing is imported.
                if (dataContext.Result == EnumAddressLableMsgBoxResult.Override)
                {
                    // After Override, ignoreList still holds these items, which are now also in
                    // list.
                    foreach (var addr in ignoreList)
                    {                       
                        var textItem = textItemInfos.First(t => t.Name.Equals(addr.Name, StringComparison.InvariantCultureIgnoreCase));
                        addr.Id = textItem.Id;
                        list.Add(addr);
                    }
                    
                }
                else if(dataContext.Result == EnumAddressLableMsgBoxResult.Skip)
                {
                    ignoreList.Clear();
                }
                else if(dataContext.Result == EnumAddressLableMsgBoxResult.Cancel)
                {
                    list.Clear();
                    ignoreList.Clear();
                }
                
            }
            else
            {
                // With no name collisions only the report is shown, and list is returned as built.
                var dataContext = new ImportExportMessageBoxViewModel(importReportMessage);
                wm.ShowDialog(dataContext, settings: WindowManagerSettings.DefaultShowDialogSettings);
            }
            return list;
        }

        /// <summary>
        /// Adds one status to textItemInfo from a single CSV row and returns the increased status
        /// count. The caller passes that count back in for the next row of the same item.
        /// </summary>
        private int AddTextStatus(int statusCount, TextItemInfo textItemInfo, SimpleTextLibraryItem simpleTextLibItem, bool isNextNewItem, int currentIndex, int rowCount, [NotNull] IList<CultureInfo> cultureInfos, [NotNull] IList<ILanguageConfigItem> languageConfigItems)
        {
            if (cultureInfos == null) throw new FsDataNullException(nameof(cultureInfos));
            if (languageConfigItems == null) throw new FsDataNullException(nameof(languageConfigItems));

            // Incremented first, so the returned value is the number of statuses added so far for
            // this item.
            statusCount++;
            var status = textItemInfo.TextStatusInfos.AddNew();
            // SN is the status's position in TextStatusInfos. For an item built only by this
            // method it equals statusCount - 1.
            status.SN = textItemInfo.TextStatusInfos.Count - 1;
            // One LanguageTextInfo per configured language, in Id order, whatever columns the file
            // has. A configured culture with no matching column gets an empty text.
            foreach (var configItem in languageConfigItems)
            {
                var texItemConig = status.LanguageTextInfos.AddNew();
                if (cultureInfos.Any(t => t.LCID == configItem.Culture.LCID))
                {
                    // The position in cultureInfos also indexes the row's Languages, since both
                    // come from columns 3 onward in the same order.
                    var index = cultureInfos.IndexOf(configItem.Culture);
                    texItemConig.LanguageSN = configItem.Id;
                    texItemConig.LanguageText = simpleTextLibItem.Languages[index];
                }
                else
                {
                    texItemConig.LanguageSN = configItem.Id;
                    texItemConig.LanguageText = string.Empty;
                }
            }
            // StatusCount is set only on the item's last row. For an item with rows 0, 1, 2 it is
            // written once, as 3, when the row with status 2 is processed.
            if (isNextNewItem || currentIndex + 1 == rowCount)
            {
                textItemInfo.StatusCount = statusCount;
            }
            return statusCount;
        }

        /// <summary>
        /// Yields one row per status for each item, with one text per language column of the
        /// header.
        /// </summary>
        private IEnumerable<SimpleTextLibraryItem> GetSimpleTextLibFileBody(IList<TextItemInfo> textItemInfos, List<LanguageInfo> languageInfos)
        {
            SimpleTextLibraryItem simpleTextLibFile;
            using (var progessMonitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Exporting}"), false, false))
            {
                int i = 0;
                // One text per language column of the header, in the same order, picked by the
                // language SN.
                using (var progress = progessMonitor.CreateSubTask(1))
                {
                    foreach (var textItemInfo in textItemInfos)
                    {
                        simpleTextLibFile = new SimpleTextLibraryItem
                        {
                            Guid = textItemInfo.Id.ToString(),
                            Name = textItemInfo.Name,
                            Languages = new List<string>(),
                        };
                        // An item whose StatusCount is 0 yields no rows. Only the status 0 row
                        // carries Guid and Name; later rows have an empty Name.
                        for (int index = 0; index < textItemInfo.StatusCount; index++)
                        {
                            if (index == 0)
                            {
                                simpleTextLibFile.Status = index.ToString();
                                foreach (var languageInfo in languageInfos)
                                {
                                    // A language with no text in this status adds null.
                                    simpleTextLibFile.Languages.Add(textItemInfo.TextStatusInfos[index].LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.SN)?.LanguageText);
                                }
                                yield return simpleTextLibFile;
                            }
                            else
                            {
                                var extTextItem = new SimpleTextLibraryItem()
                                {
                                    Languages = new List<string>()
                                };
                                extTextItem.Name = string.Empty;
                                extTextItem.Status = index.ToString();
                                foreach (var languageInfo in languageInfos)
                                {
                                    extTextItem.Languages.Add(textItemInfo.TextStatusInfos[index].LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == languageInfo.SN)?.LanguageText);
                                }
                                yield return extTextItem;
                            }
                        }
                        // Progress advances once per item, not per yielded row.
                        i++;
                        progress.Progress = (double)i / textItemInfos.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the single header row: Guid, Name, Status, then one "SN-DisplayName-LCID" text
        /// per language, in the given order.
        /// </summary>
        private IEnumerable<SimpleTextLibraryItem> GetSimpleTextLibFileTitle(List<LanguageInfo> languageInfos)
        {
            // The header format is parsed back in ImportCore.
            var titles = languageInfos.Select(t => t.SN + "-" + t.CultureInfo.DisplayName + "-" + t.CultureInfo.LCID);
            SimpleTextLibraryItem simpleTextLibFile = new SimpleTextLibraryItem()
            {
                Guid = "Guid",
                Name = "Name",
                Status = "Status",
                Languages = new List<string>(),
            };
            foreach (var title in titles)
            {
                simpleTextLibFile.Languages.Add(title);
            }
            yield return simpleTextLibFile;
        }

        /// <summary>
        /// Returns the data rows and, through csvHeaders, the header fields. On an error it shows a
        /// message and returns the rows read up to that point.
        /// </summary>
        private List<SimpleTextLibraryItem> ReadCsvFileRows(string file, out List<string> csvHeaders)
        {
            var data = new List<SimpleTextLibraryItem>();
            csvHeaders = new List<string>();
            try
            {
                // The StreamReader still detects a byte order mark, so a UTF-8 file written by
                // Export with its BOM is read as UTF-8.
                var sw = new StreamReader(file, Encoding.Default);
                // The first record is taken as the header. A file holding only a header yields no
                // rows and leaves csvHeaders empty.
                var csv = new CsvHelper.CsvReader(sw); if (csv.Read()) csv.ReadHeader();
                while (csv.Read())
                {
                    // The header is copied again for every row; only the last copy matters.
                    var headerCount = csv.Context.HeaderRecord.Length;
                    csvHeaders = csv.Context.HeaderRecord.ToList();
                    var text = csv.GetRecord<SimpleTextLibraryItem>();
                    if (text == null) break;
                    text.Languages = new List<string>();
                    // Columns 3 up to the header length go into Languages, so each row gets
                    // exactly as many texts as there are language headers.
                    for (int i = 3; i < headerCount; i++)
                    {
                        text.Languages.Add(csv.GetField<string>(i));
                    }
                    data.Add(text);
                }
            }
            catch (System.IO.IOException)
            {
                MessageService.Show(StringParser.Parse("${res:TextLibrary_CSVFile_BeingProcessed}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            catch (System.Exception)
            {
                MessageService.Show(StringParser.Parse("${res:TextLib_TemplateError}"), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
            }
            return data;
        }

        /// <summary>
        /// Builds the report lines: the success and failure counts first, then the failure lines,
        /// then one line per existing name.
        /// </summary>
        private static IEnumerable<string> GetImportReportMessage(int count, IList<string> ignoreNames, IList<string> failedList)
        {
            var importResult = new List<string> { (StringParser.Parse("${res:ImportSuccessCount}").FormatWith(count) + StringParser.Parse("${res:ImportFailedCount}").FormatWith(failedList.Count)) };
            if (failedList.Count > 0)
            {
                // A heading line comes before the failures only when there are any.
                importResult.Add(StringParser.Parse("${res:ImportFailedInfo}"));
                importResult.AddRange(failedList);
            }
            foreach (var name in ignoreNames)
            {
                importResult.Add(StringParser.Parse("${res:TextItemExsist}").FormatWith(name));
            }
            if (ignoreNames.Any())
            {
                // The overwrite question is appended only when some names already exist.
                importResult.Add(StringParser.Parse("${res:ImportIsOverride}"));
            }
            return importResult;
        }
    }
}
