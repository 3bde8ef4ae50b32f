/*
 * Exports every table in RecipeDataSet as a packed archive at a path the user picks. Export makes
 * a fresh working folder under the project directory with one subfolder per table.
 * PrepareTableRows first renumbers each table's column 0, then every row becomes a binary .rcp
 * file named after that number, and any attached source file is copied in beside it. The folders
 * are then passed to the external program named by compressArguments, which writes the archive,
 * and the working folder is deleted afterwards. CreateSaveDialog builds the save dialog, and
 * AssignRowNumbers applies the same renumbering to RecipeDataTable.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Web;
using Microsoft.Win32;
using System.Diagnostics;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using FenviDor.Build.DataConverEdit;
using FenviDor.Project;
using Torvoto.Obdetor.Commons;
using Torvoto.Core.Extensions;

using Caliburn.Micro;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// Any exception thrown during the export, including a parse failure on a single cell, is
        /// caught by the outer handler. It is shown as the parsing-error message followed by the
        /// exception text.
        /// </summary>
        public void Export()
        {
            try
            {
                // With no tables at all, the user is told there is nothing to export and no dialog
                // is shown.
                if (RecipeDataSet.Tables.Count < 1)
                {
                    MessageBox("${res:Formula.Data.No.data.needs.to.be.exported}".LocalizeString());
                    return;
                }

                var path = String.Empty;
                var suffix = "rcpg";
                // An empty start path means no file name is suggested, and passing false turns off
                // the overwrite prompt, so picking an existing archive does not ask for
                // confirmation.
                var files = CreateSaveDialog(path, "*." + suffix, suffix + " files|*." + suffix, false);

                var result = files.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true goes ahead;
                // cancelling ends the method quietly.
                if (result == true)
                {
                    var archiveZipName = files.FileName;
                    SerialNumber = "";
                    GroupName = "";
                    // The working folder is deleted and recreated because the archive later takes
                    // every subdirectory of it, so leftovers from an earlier export would
                    // otherwise be packed too.
                    var toDir = Path.Combine((AppContextService.Current.CurrentProject.ProjectInformation as FsProject).HmiConfigInfo.ProjectDirectory, "ExportzipedFolder");
                    if (Directory.Exists(toDir))
                    {
                        Directory.Delete(toDir, true);
                    }
                    if (!Directory.Exists(toDir))
                    {
                        Directory.CreateDirectory(toDir);
                    }
                    foreach (DataTable item in RecipeDataSet.Tables)
                    {
                        // IsDisplayGroup on the matching entry tells whether column 1 of this
                        // table holds a group name rather than data.
                        var dataConverFormulaInfo = RecipeDrop.FirstOrDefault(a => a.Name == item.TableName);
                        bool isDisplayGroup = dataConverFormulaInfo.IsDisplayGroup;
                        string tableName = Path.Combine(toDir, item.TableName);
                        // The order of this list fixes both which column each field is read from
                        // and the order of fields in the binary file.
                        List<RecipeDataTypeInfo> listRecipeDataType = RecipeDataType.Where(a => a.FormulaName == item.TableName).ToList();
                        if (Directory.Exists(tableName))
                        {
                            Directory.Delete(tableName, true);
                        }
                        if (!Directory.Exists(tableName))
                        {
                            Directory.CreateDirectory(tableName);
                        }
                        // This renumbers column 0 of the live table to 0, 1, 2, and so on, so the
                        // files become 0.rcp, 1.rcp and so on, and the DataSet keeps the new
                        // numbers.
                        PrepareTableRows(item);
                        for (int tcount = 0; tcount < item.Rows.Count; tcount++)
                        {
                            var recipeId = Convert.ToInt32(item.Rows[tcount][0]);
                            string rcpfileName = String.Format("{0}.rcp", recipeId);
                            // FileMode.Create replaces a file of the same name.
                            using (FileStream fs = new FileStream(Path.Combine(tableName, rcpfileName), FileMode.Create))
                            {
                                // Numbers go out in fixed-size little-endian form, and strings are
                                // written as raw byte arrays rather than through the
                                // length-prefixed string overload.
                                using (BinaryWriter wr = new BinaryWriter(fs, Encoding.Unicode))
                                {
                                    for (int i = 0; i < listRecipeDataType.Count(); i++)
                                    {
                                        // Column 0 is the id, so field i is read from column i+1,
                                        // or from column i+2 when column 1 holds the group. For
                                        // example, the first field comes from column 1, or from
                                        // column 2 with a group.
                                        int indx = i + 1;
                                        if (isDisplayGroup)
                                        {
                                            indx++;
                                        }

                                        // An empty cell skips the point handling below and reaches
                                        // Parse as an empty string, which throws and ends the
                                        // export through the outer handler.
                                        object strdata = item.Rows[tcount][indx].ToString();
                                        var dataType = listRecipeDataType[i].DataType;
                                        // Integer-type columns store decimals as scaled integers.
                                        // The digits after the point are stripped of trailing
                                        // zeros, padded to DecimalPlace, and joined to the integer
                                        // part. For example, "12.50" with DecimalPlace 2 becomes
                                        // "1250", and "3.1" with DecimalPlace 3 becomes "3100". A
                                        // value with no point is scaled too, so "12" with
                                        // DecimalPlace 2 becomes "1200".
                                        if (dataType != DataType.STRING && dataType != DataType.DOUBLE && dataType != DataType.FLOAT && dataType != DataType.FLAG16BIT)
                                        {
                                            int decimalPlace = listRecipeDataType[i].DecimalPlace;
                                            if (strdata.ToString().Length > 0 && !strdata.ToString().Contains("."))
                                            {
                                                strdata = strdata + ".";
                                            }
                                            if (strdata.ToString().Contains("."))
                                            {
                                                string[] str = strdata.ToString().Split('.');
                                                string str1 = str[1];
                                                while (str1.EndsWith("0"))
                                                {
                                                    str1 = str1.Substring(0, str1.Length - 1);
                                                }
                                                if (str1.Length < decimalPlace)
                                                {
                                                    str1 = str1.PadRight(decimalPlace, '0');
                                                }
                                                else if (str1.Length > decimalPlace)
                                                {
                                                    // Extra digits are cut off, not rounded: "1.239"
                                                    // with DecimalPlace 2 becomes "123". A sign stays on
                                                    // the integer part, so "-1.5" with DecimalPlace 1
                                                    // becomes "-15".
                                                    str1 = str1.Substring(0, decimalPlace);
                                                }
                                                strdata = str[0] + str1;
                                                strdata = strdata.ToString().Replace(".", "");
                                            }
                                        }

                                        // Each case writes a fixed width: 2 bytes for 16-bit
                                        // types, 4 for 32-bit types and FLOAT, and 8 for 64-bit
                                        // types and DOUBLE. A type with no case here writes
                                        // nothing for that field.
                                        switch (dataType)
                                        {
                                            case DataType.UINT16:
                                                wr.Write(UInt16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.INT16:
                                                wr.Write(Int16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.UINT32:
                                                wr.Write(UInt32.Parse(strdata.ToString()));
                                                break;
                                            case DataType.INT32:
                                                wr.Write(Int32.Parse(strdata.ToString()));
                                                break;
                                            case DataType.BCD16:
                                                // The decimal digit string is read as hexadecimal,
                                                // so each digit becomes one nibble. For example,
                                                // "1234" becomes 0x1234, which is 4660 and is
                                                // written as 2 bytes.
                                                UInt16 data1 = Convert.ToUInt16(strdata.ToString(), 16);
                                                wr.Write(data1);
                                                break;
                                            case DataType.BCD32:
                                                UInt32 data2 = Convert.ToUInt32(strdata.ToString(), 16);
                                                wr.Write(data2);
                                                break;
                                            case DataType.FLOAT:
                                                wr.Write(Single.Parse(strdata.ToString()));
                                                break;
                                            case DataType.DOUBLE:
                                                wr.Write(double.Parse(strdata.ToString()));
                                                break;
                                            case DataType.STRING:
                                                // The bytes are UTF-16 little-endian, two per
                                                // character, and are padded with zero bytes up to
                                                // StringLength*2. For example, "AB" with
                                                // StringLength 4 gives 4 data bytes and 4 zeros. A
                                                // longer value is written in full.
                                                var data = Encoding.Unicode.GetBytes(strdata.ToString());
                                                wr.Write(data);

                                                int validLength = data.Length;
                                                int bufferLength = listRecipeDataType[i].StringLength * 2;
                                                if (validLength < bufferLength)
                                                {
                                                    for (int j = 0; j < bufferLength - validLength; j++)
                                                    {
                                                        wr.Write((byte)0);
                                                    }
                                                }
                                                break;
                                            // BIT, DATE, TIME and WORD go through the decimal
                                            // scaling above and are then written as unsigned
                                            // 16-bit values. For example, "5" with DecimalPlace 0
                                            // becomes "5." and then "5".
                                            case DataType.BIT:
                                                wr.Write(UInt16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.DATE:
                                                wr.Write(UInt16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.TIME:
                                                wr.Write(UInt16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.WORD:
                                                wr.Write(UInt16.Parse(strdata.ToString()));
                                                break;
                                            case DataType.UINT64:
                                                wr.Write(UInt64.Parse(strdata.ToString()));
                                                break;
                                            case DataType.INT64:
                                                wr.Write(Int64.Parse(strdata.ToString()));
                                                break;
                                            // FLAG16BIT skips the scaling and is written as a
                                            // signed 16-bit value.
                                            case DataType.FLAG16BIT:
                                                wr.Write(Int16.Parse(strdata.ToString()));
                                                break;
                                        }
                                    }

                                    // The group name comes after all fields as UTF-16 bytes with
                                    // no padding or length, so it runs to the end of the file.
                                    if (isDisplayGroup)
                                    {
                                        var groupData = Encoding.Unicode.GetBytes(item.Rows[tcount][1].ToString());
                                        wr.Write(groupData);
                                    }
                                }
                            }
                        }

                        // dataTableFileNames maps a table name to a source file path. Its file is
                        // copied into the table's folder under a URL-encoded name, so it is packed
                        // along with the .rcp files.
                        if (dataTableFileNames.ContainsKey(item.TableName))
                        {
                            var filePathSource = dataTableFileNames[item.TableName];
                            var fileName = filePathSource.GetFileName();
                            var filePath = Path.Combine(tableName, HttpUtility.UrlEncode(fileName));
                            filePathSource.File2File(filePath, true);
                        }
                    }

                    // The argument string is "a -ttar", then the quoted archive path, then each
                    // table folder quoted in turn.
                    StringBuilder dictionaryname = new StringBuilder(String.Format("a -ttar \"{0}\"", archiveZipName));
                    foreach (DirectoryInfo dir in new DirectoryInfo(toDir).GetDirectories())
                    {
                        dictionaryname.Append(" \"").Append(dir.FullName).Append("\"");
                    }
                    // The external program runs from the application's base directory with no
                    // window. WaitForExit blocks until it finishes, so the archive is complete
                    // before the working folder is deleted.
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = compressArguments;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        p.StartInfo.Arguments = dictionaryname.ToString();
                        p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.CreateNoWindow = true;
                        p.Start();
                        p.WaitForExit();
                    }

                    if (Directory.Exists(toDir))
                    {
                        Directory.Delete(toDir, true);
                    }
                    // The ?? "" keeps a null localization result from reaching MessageBox.
                    MessageBox("${res:TextLibrary_Export_Successful}".LocalizeString() ?? "");
                }
            }
            catch (Exception ex)
            {
                MessageBox("${res:Formula.Data.parsing.error}".LocalizeString() + ex.Message);
            }
        }

        /// <summary>
        /// The parameters are object typed and converted with as, so any argument that is not a
        /// string leaves that dialog property null. CheckPathExists makes the dialog reject a
        /// folder that does not exist.
        /// </summary>
        private static SaveFileDialog CreateSaveDialog(object fileName, object defaultExt, object filter, bool overwritePrompt = true)
        {
            var dialog = new SaveFileDialog();
            dialog.FileName = fileName as string;
            dialog.DefaultExt = defaultExt as string;
            dialog.AddExtension = true;
            dialog.Filter = filter as string;
            dialog.OverwritePrompt = overwritePrompt;
            dialog.CheckPathExists = true;
            return dialog;
        }

        /// <summary>
        /// This renumbers RecipeDataTable's column 0 as 0..n-1, the same way PrepareTableRows does.
        /// ReadOnly is cleared first because writing to a read-only column throws.
        /// </summary>
        private void AssignRowNumbers()
        {
            if (RecipeDataTable.Rows.Count > 0)
            {
                RecipeDataTable.Columns[0].ReadOnly = false;
                for (int i = 0; i < RecipeDataTable.Rows.Count; i++)
                {
                    RecipeDataTable.Rows[i][0] = i;
                }
            }
        }

        private void PrepareTableRows(DataTable dataTable)
        {
            // An empty table is left as it is, including the ReadOnly flag on column 0.
            if (dataTable.Rows.Count > 0)
            {
                dataTable.Columns[0].ReadOnly = false;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    dataTable.Rows[i][0] = i;
                }
            }
        }
    }
}
