/*
 * Supports CSV import and export by building file dialogs limited to .csv files, reading CSV rows
 * into objects of a given type, and building the localized message lines shown to the user about
 * an import. The save dialog is shown at once and replaces the built-in overwrite prompt with its
 * own yes/no question, so a null result means the user backed out. Both row readers use CsvHelper,
 * take the first record as the header and lower-case header names for matching. One reader also
 * checks the column count and a per-row Version field, while the other copies fields into
 * properties by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CsvHelper;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.ImportExport;
using FenviDor.Services.Fs;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using SearchOption = System.IO.SearchOption;

namespace FenviDor.Hmi.ImportExport
{
    /// <summary>
    /// Holds no state, and every member shown is static, so the helpers can be called in any order.
    /// </summary>
    public sealed class ImportExportHelper
    {
        /// <summary>
        /// Only configures the dialog. The caller shows it and reads FileName, and CheckPathExists
        /// makes the dialog reject a folder that does not exist.
        /// </summary>
        public static OpenFileDialog OpenFileDialog()
        {
            var dialog = new OpenFileDialog()
            {
                DefaultExt = "*.csv",
                AddExtension = true,
                Filter = "csv files|*.csv",
                CheckPathExists = true
            };
            return dialog;
        }

        /// <summary>
        /// Shows the dialog itself and opens it in the project directory. It returns the dialog
        /// only when a name was picked and, if that file already exists, the AskQuestion prompt was
        /// answered yes. Otherwise it returns null. OverwritePrompt is off because that prompt
        /// takes its place.
        /// </summary>
        public static SaveFileDialog SaveFileDialog(string fileName)
        {
            var saveDialog = new SaveFileDialog()
            {
                FileName = fileName,
                DefaultExt = "*.csv",
                AddExtension = true,
                Filter = "csv files|*.csv",
                OverwritePrompt = false,
                CheckPathExists = true,
                InitialDirectory = FenviDor.Hmi.Common.FilePathHelper.GetProjectDirectory()
            };

            var result = saveDialog.ShowDialog();
            if (result != true || string.IsNullOrEmpty(saveDialog.FileName))
                return null;

            var diret = new FileInfo(saveDialog.FileName).Directory;
            // Only files lying directly in the chosen folder are compared with the chosen name.
            var csvFiles = diret?.GetFiles("*.csv", System.IO.SearchOption.TopDirectoryOnly);
            // Names are compared ignoring letter case, so a file that differs only in letter case
            // also triggers the question.
            if (csvFiles != null &&
                csvFiles.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase))
                )
            {
                // A no answer cancels the whole save, just as if the dialog had been dismissed.
                if (FenviDor.Services.Fs.MessageService.AskQuestion(
                    FenviDor.Services.Fs.StringParser.Parse("${res:FileFolder_FileExsit}"),
                    FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")) ==
                    false)
                {
                    return null;
                }
            }
            return saveDialog;
        }

        /// <summary>
        /// 获取导出CSV头部名称
        /// </summary>
        public static T GetCsvHeadName<T>()
            where T : class, new()
        {
            // Builds an instance whose string properties hold their own names, which can serve as
            // the header row of an export. A property that cannot take a string, such as an int
            // Count or a property without a setter, makes SetValue throw. The empty catch skips
            // it, so it keeps its default, here 0.
            var t = new T();
            var props = t.GetType().GetProperties();
            foreach (var prop in props)
            {
                // Errors are swallowed per property, so one unsuitable property does not stop the
                // others from being filled.
                try
                {
                    prop.SetValue(t, prop.Name, null);
                }
                catch (Exception)
                {
                }
            }
            return t;
        }

        /// <summary>
        /// Reads rows into T with CsvHelper's record mapping and rejects files of another format
        /// version. It throws VersionNotFoundException when the header has no Version column or any
        /// row's Version differs from version. It throws FileFormatException when the header does
        /// not have exactly column fields, and FormatException from Int32.Parse when a Version
        /// field is not an integer. A file holding only a header returns an empty list without
        /// these checks, because they run on the first data row.
        /// </summary>
        public static IList<T> ReadCsvFileRows<T>(string file, int column, int version)
            where T : class
        {
            // Stays false until the first record has been checked, so the header checks run only
            // once.
            bool isFirstRow = false;
            const string key = "Version";
            int versionIndex = 0;
            var items = new List<T>();
            using (StreamReader csvStreamReader = new StreamReader(file, System.Text.Encoding.Default))
            {
                CsvHelper.CsvReader csvReader = new CsvHelper.CsvReader(csvStreamReader);
                // Header names are lower-cased for matching, so headers are matched to T's members
                // regardless of letter case. The first record is consumed as the header, and an
                // empty file leaves the loop below with nothing to read.
                csvReader.Configuration.PrepareHeaderForMatch = h => h.ToLowerInvariant(); if (csvReader.Read()) csvReader.ReadHeader();
                while (csvReader.Read())
                {
                    if (!isFirstRow)
                    {
                        // Version is found by name, ignoring case, so it may sit in any column.
                        // versionIndex is then reused for every later row.
                        versionIndex = Array.FindIndex(csvReader.Context.HeaderRecord, (p) =>
                        {
                            return string.Equals(p, key, StringComparison.OrdinalIgnoreCase);
                        });

                        if (versionIndex == -1)
                        {
                            throw new System.Data.VersionNotFoundException();
                        }
                        if (csvReader.Context.HeaderRecord.Length != column)
                        {
                            throw new FileFormatException();
                        }
                    }
                    // Every row carries its own version, and a single mismatching row aborts the
                    // whole read with no partial list returned.
                    if (Int32.Parse(csvReader.GetField(versionIndex)) != version)
                    {
                        throw new System.Data.VersionNotFoundException();
                    }
                    // A null record ends reading early, and the rows already added are returned.
                    var item = csvReader.GetRecord<T>();
                    if (item == null)
                        break;
                    items.Add(item);

                    isFirstRow = true;
                }

                return items;
            }
        }


        /// <summary>
        /// Fills T by hand instead of using record mapping. For each row a new T gets the field
        /// text of every property whose name matches a header, and properties with no matching
        /// column keep their defaults. The text is passed to SetValue as a string, so a matching
        /// property of another type makes SetValue throw. No column or version checks are made.
        /// </summary>
        public static IList<T> ReadCsvFileRows<T>(string file)
            where T : class, new()
        {
            var items = new List<T>();
            using (StreamReader csvStreamReader = new StreamReader(file, System.Text.Encoding.Default))
            {
                CsvHelper.CsvReader csvReader = new CsvHelper.CsvReader(csvStreamReader);
                csvReader.Configuration.PrepareHeaderForMatch = h => h.ToLowerInvariant(); if (csvReader.Read()) csvReader.ReadHeader();
                while (csvReader.Read())
                {
                    var properties = typeof(T).GetProperties();
                    var item = new T();
                    foreach (var property in properties)
                    {
                        if (csvReader.TryGetField(property.Name, out string val))
                        {
                            property.SetValue(item, val, null);
                        }
                    }

                    items.Add(item);
                }
                return items;
            }

        }

        /// <summary>
        /// 重名导入提示信息，问是否覆盖
        /// </summary>
        /// <param name="nameList"></param>
        /// <returns></returns>
        public static List<string> GetImportReportMessage(IEnumerable<string> nameList)
        {
            // Produces one line per name, trimmed and placed into the ImportTagName text, followed
            // by the ImportIsOverride question. For example, names " A " and "B" give three lines,
            // the last being the question.
            var result = new List<string>();
            foreach (var name in nameList)
            {
                result.Add(FenviDor.StringFormatExtensions.FormatWith(FenviDor.Services.Fs.StringParser.Parse("${res:ImportTagName}"), name.Trim()));
            }
            result.Add(FenviDor.Services.Fs.StringParser.Parse("${res:ImportIsOverride}"));
            return result;
        }

        /// <summary>
        /// 导入成功报告
        /// </summary>
        /// <param name="importCount"></param>
        /// <param name="ignoreCount"></param>
        /// <param name="failedList"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetImportReportMessage(int importCount, int ignoreCount,
            ICollection<string> failedList)
        {
            // The first line joins the three formatted counts. Only when failures exist are the
            // ImportFailedInfo heading and then each failed entry added, each on its own line.
            // With 5 imported, 1 ignored and failures "x" and "y", the result has four lines.
            List<string> result;
            List<string> stringList = new List<string>();
            stringList.Add(FenviDor.StringFormatExtensions.FormatWith(FenviDor.Services.Fs.StringParser.Parse("${res:ImportSuccessCount}"), importCount)
                               + FenviDor.StringFormatExtensions.FormatWith(FenviDor.Services.Fs.StringParser.Parse("${res:ImportIgnoreCount}"), ignoreCount)
                               + FenviDor.StringFormatExtensions.FormatWith(FenviDor.Services.Fs.StringParser.Parse("${res:ImportFailedCount}"), failedList.Count));
            result = stringList;
            if (failedList.Count > 0)
            {
                result.Add(FenviDor.Services.Fs.StringParser.Parse("${res:ImportFailedInfo}"));
                result.AddRange(failedList);
            }
            return result;
        }

    }
}
