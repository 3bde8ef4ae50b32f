/*
 * Imports a recipe archive into the editor: it extracts the chosen file with an external archiver
 * into a scratch folder under the project directory, then rebuilds the recipe DataSet, the type
 * list, the converter drop-down list and the grid from the extracted folders. Each subfolder holds
 * a UTF-16 JSON config that defines the table columns and one binary data file per row, decoded
 * field by field in config order. Table order, drop-down order and the first table shown all
 * follow the natural sort of the folder names. Any exception along the way is caught at the end
 * and shown in a message box.
 */
using Caliburn.Micro;
using FenviDor.Build.DataConverEdit;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using FenviDor.Project;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// 导入
        /// </summary>
        public void Import()
        {
            // One catch covers the whole import, including a failed extraction, a bad config file
            // name, bad JSON and short data files.
            try
            {
                // The current project is saved before any editor state is cleared.
                FsProjectService.SaveCurrentProject();
                // The filter accepts both .rcpg and .zip files, but .rcpg is the default
                // extension.
                OpenFileDialog dlg = new OpenFileDialog { DefaultExt = "*.rcpg", Filter = "Binary files (*.rcpg)|*.rcpg;*.zip" };
                // Only a confirmed dialog with an existing file starts the import. A cancelled
                // dialog still reaches the status reset after this block.
                if (dlg.ShowDialog() == true &&
                    File.Exists(dlg.FileName) &&
                    !string.IsNullOrEmpty(dlg.FileName))
                {
                    // All import state is replaced here rather than merged, so a second import
                    // never mixes with the first. The grid is detached first so it does not show
                    // stale rows while the sources change.
                    RecipeFileMap = new Dictionary<string, string>();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    // The scratch folder is deleted and recreated, so folders left by an earlier
                    // import are never read again as recipe tables.
                    var DirectoryPath = Path.Combine(FsProjectService.CurrentProject.HMIConfigInfo.ProjectDirectory, "ImportzipedFolder");
                    if (Directory.Exists(DirectoryPath))
                    {
                        // 清空文件夹
                        Directory.Delete(DirectoryPath, true);
                    }
                    if (!Directory.Exists(DirectoryPath))
                    {
                        // 创建文件夹
                        Directory.CreateDirectory(DirectoryPath);
                    }

                    // The drop-down list is emptied and the change is announced before the loop
                    // adds one entry per folder.
                    RecipeDrop = new List<DataConverFormulaInfo>();
                    NotifyOfPropertyChange(() => RecipeDrop);
                    editView.ConverterCombo.Items.Refresh();

                    // RecipeDataType collects the config entries of every folder. The row reader
                    // later filters it by folder name.
                    RecipeDataSet = new DataSet();
                    RecipeDataType = new List<RecipeDataTypeInfo>();
                    // Both paths are quoted so spaces in them survive. 'x' extracts the archive,
                    // -o (with no space before the path) sets the output folder, and -y answers
                    // yes to prompts.
                    string commandLine = string.Format(@"x ""{0}"" -o""{1}"" -y", dlg.FileName, DirectoryPath);

                    Process process = new Process();
                    try
                    {
                        // The archiver runs with the application's base directory as its working
                        // directory.
                        process.StartInfo.FileName = ArchiverPath;
                        process.StartInfo.Arguments = commandLine;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        process.Start();
                        // WaitForExit blocks until extraction ends, because the folder scan below
                        // needs the extracted files to exist.
                        process.WaitForExit();
                    }
                    finally
                    {
                        if (process != null)
                            process.Dispose();
                    }

                    // The natural string comparer sorts folder "2" before folder "10". This order
                    // decides the order of tables, drop-down entries and which table the grid
                    // shows first.
                    foreach (var item in Directory.GetDirectories(DirectoryPath).OrderBy(A => A, new NaturalStringComparer()).ToList())
                    {
                        // 文件夹名
                        string tabNames = Path.GetFileName(item);
                        var AllFileInfos = Directory.GetFiles(item);
                        // Any file whose path contains "RcpcConfig" counts as a config file. Only
                        // the first such file is read, and all others in the folder are treated as
                        // row data.
                        var rcpcConfigFileInfos = AllFileInfos.Where(A => A.Contains("RcpcConfig"));
                        if (rcpcConfigFileInfos == null)
                        {
                            MessageBox.Show("未发现配置文件，请更新版本");
                            return;
                        }

                        // formula config配置信息
                        string formulaContent = string.Empty;
                        // If the folder has no config file, FirstOrDefault yields null and the
                        // FileStream constructor throws, so the outer catch reports it.
                        using (FileStream fs = new FileStream(rcpcConfigFileInfos.FirstOrDefault(), FileMode.Open, FileAccess.Read))
                        {
                            // The config is read as UTF-16 little-endian text before JSON
                            // deserialization.
                            using (StreamReader sr = new StreamReader(fs, Encoding.Unicode))
                            {
                                formulaContent = sr.ReadToEnd().ToString();
                            }
                        }

                        // 配方名称顺序：配方序号_(0一般 1报表)_配方名称_是否配方号配方(一级配方_0)
                        List<RecipeDataTypeInfo> recipeDataTypes = JsonConvert.DeserializeObject<List<RecipeDataTypeInfo>>(formulaContent);

                        // The entries are kept in the shared list so that the row reader below can
                        // find them by their Index.
                        RecipeDataType.AddRange(recipeDataTypes);
                        // Each folder gets its own table, named after the folder. Column 0 is
                        // always the serial number.
                        RecipeDataTable = new DataTable();
                        // 配方文件夹名称
                        var paths = Path.GetFileName(item);
                        RecipeDataTable.TableName = paths;

                        // Column headers come from localized resources, so the header text depends
                        // on the UI language.
                        var serialNO = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
                        RecipeDataTable.Columns.Add(serialNO, Type.GetType("System.String"));
                        // The recipe-name column starts hidden. It becomes visible only when the
                        // config file name marks the folder as named. Because this property is
                        // reset for every folder, the last folder decides its final value.
                        RecipeNameVisibile = System.Windows.Visibility.Collapsed.ToString();
                        var recipeName = System.IO.Path.GetFileNameWithoutExtension(rcpcConfigFileInfos.FirstOrDefault());
                        // The fourth underscore-separated part of the config file name is the
                        // flag. For example, "3_0_Mix_1" gives "1", so a recipe-name column is
                        // added. A name with fewer than four parts throws
                        // IndexOutOfRangeException, which the outer catch reports.
                        var rcpcIsolate = recipeName.Split('_')[3];
                        int spliteIndex = Convert.ToInt32(rcpcIsolate);
                        if (spliteIndex != 0)
                        {
                            RecipeNameVisibile = System.Windows.Visibility.Visible.ToString();
                            var recipeSerialName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                            RecipeDataTable.Columns.Add(recipeSerialName, Type.GetType("System.String"));
                        }

                        // One string column is added per config entry, in config order. This is
                        // the same order in which fields are read from the data files.
                        for (int i = 0; i < recipeDataTypes.Count; i++)
                        {
                            RecipeDataTable.Columns.Add(recipeDataTypes[i].Name, Type.GetType("System.String"));
                        }
                        // Every cell is a string column, so numeric values are stored as their
                        // formatted text.
                        RecipeDataSet.Tables.Add(RecipeDataTable);

                        DataConverFormulaInfo dataConverFormulaInfo = new DataConverFormulaInfo();
                        var FormulaNames = recipeName.Split('_');
                        // The Id is zero-based: "3_0_Mix_1" gives Id 2 and Name "Mix". This
                        // matches the row filter, which compares Index minus one with the folder
                        // name.
                        dataConverFormulaInfo.Id = Convert.ToInt32(FormulaNames[0].ToString()) - 1;
                        dataConverFormulaInfo.Name = Path.GetFileNameWithoutExtension(FormulaNames[2].ToString());
                        // IsDisplayGroup follows the same flag that added the recipe-name column.
                        dataConverFormulaInfo.IsDisplayGroup = spliteIndex == 0 ? false : true;
                        RecipeDrop.Add(dataConverFormulaInfo);
                        NotifyOfPropertyChange(() => RecipeDrop);
                        editView.ConverterCombo.Items.Refresh();
                        if (RecipeDataSet.Tables.Cast<DataTable>().Where(t => t.TableName == tabNames).Any())
                        {
                            // RecipeFileMap maps the folder name to its config file path. Add
                            // throws on a duplicate key, but folder names within one directory are
                            // unique.
                            RecipeFileMap.Add(tabNames, rcpcConfigFileInfos.FirstOrDefault());

                            // Each remaining file becomes one row. Files are read in natural name
                            // order, so "2.dat" comes before "10.dat".
                            foreach (var childItem in AllFileInfos.Except(rcpcConfigFileInfos).OrderBy(A => A, new NaturalStringComparer()))
                            {
                                using (FileStream fs = new FileStream(childItem, FileMode.Open, FileAccess.Read))
                                {
                                    // The reader's Unicode encoding matters for PeekChar, which
                                    // decodes a character at the current position to detect the
                                    // end of the stream without moving it.
                                    using (BinaryReader reader = new BinaryReader(fs, Encoding.Unicode))
                                    {
                                        // 是否含配方名称列（0：否）
                                        int notTableCell = 0;
                                        // 配方文件夹
                                        DataRow dataRow = RecipeDataSet.Tables[tabNames].NewRow();
                                        // Only config entries whose recipe index, less one, equals
                                        // this folder name are used. If none match, the folder's
                                        // data files add no rows.
                                        var formulaTypes = RecipeDataType.Where(A => (Convert.ToInt32(A.Index) - 1).ToString() == tabNames).ToList();
                                        // A folder whose entries do not match its name adds no row
                                        // for any of its files.
                                        if (formulaTypes.Count > 0)
                                        {
                                            // Fields are packed back to back in the file in config
                                            // order. Each read advances the stream by that field's
                                            // width.
                                            for (int rowIndex = 0; rowIndex < formulaTypes.Count; rowIndex++)
                                            {
                                                // notTableCell is overwritten for every entry, so
                                                // the last entry's IsSetRecipeName decides whether
                                                // the trailing recipe name is read after the loop.
                                                notTableCell = formulaTypes[rowIndex].IsSetRecipeName ? 1 : 0;
                                                int decimalLength = formulaTypes[rowIndex].DecimalPlace;
                                                object readValue = new object();
                                                DataType readType = formulaTypes[rowIndex].DataType;

                                                // 读配方值
                                                switch (readType)
                                                {
                                                    // All 16-bit unsigned types are read the same way.
                                                    // Hex, binary and octal differ only in display, so
                                                    // here they are stored as the plain number.
                                                    case DataType.UInt16:
                                                    case DataType.Hex16:
                                                    case DataType.Binary16:
                                                    case DataType.Octal16:
                                                    case DataType.Word:
                                                        // At end of stream a missing field becomes 0 instead
                                                        // of throwing, so a short file still produces a row
                                                        // with zeros.
                                                        readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt16();
                                                        break;
                                                    case DataType.Int16:
                                                    case DataType.Bit:
                                                        readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadInt16();
                                                        break;
                                                    case DataType.UInt32:
                                                        readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt32();
                                                        break;
                                                    case DataType.Int32:
                                                        readValue = reader.PeekChar() == -1 ? 0 : reader.ReadInt32();
                                                        break;
                                                    case DataType.Int64:
                                                        readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadInt64();
                                                        break;
                                                    case DataType.UInt64:
                                                        readValue = reader.PeekChar() == -1 ? (object)0 : reader.ReadUInt64();
                                                        break;
                                                    // BCD转换
                                                    case DataType.BCD16:
                                                        // Packed BCD, little-endian: each nibble is one
                                                        // decimal digit.
                                                        if (reader.PeekChar() == -1)
                                                        {
                                                            readValue = 0;
                                                        }
                                                        else
                                                        {
                                                            // Bytes [0x34, 0x12] give 1*1000 + 2*100 + 3*10 + 4
                                                            // = 1234.
                                                            byte[] packByteFor16 = reader.ReadBytes(2);
                                                            readValue = (packByteFor16[1] >> 4) * 1000 + (packByteFor16[1] & 15) * 100 +
                                                                        (packByteFor16[0] >> 4) * 10 + (packByteFor16[0] & 15);
                                                        }
                                                        break;
                                                    case DataType.BCD32:
                                                        if (reader.PeekChar() == -1)
                                                        {
                                                            readValue = 0;
                                                        }
                                                        else
                                                        {
                                                            // Bytes [0x78, 0x56, 0x34, 0x12] give 12345678.
                                                            byte[] packByteFor32 = reader.ReadBytes(4);
                                                            int longValue = (packByteFor32[3] >> 4) * 10000000 + (packByteFor32[3] & 15) * 1000000 +
                                                                            (packByteFor32[2] >> 4) * 100000 + (packByteFor32[2] & 15) * 10000 +
                                                                            (packByteFor32[1] >> 4) * 1000 + (packByteFor32[1] & 15) * 100 +
                                                                            (packByteFor32[0] >> 4) * 10 + (packByteFor32[0] & 15);
                                                            // The BCD32 result is stored as a string, while
                                                            // BCD16 stays an int. Both are turned into text
                                                            // before being stored in the cell.
                                                            readValue = longValue.ToString();
                                                        }
                                                        break;
                                                    // 小数转换
                                                    case DataType.Float:
                                                        // The single is converted through its text form, so
                                                        // a stored 0.1f becomes 0.1 rather than the widened
                                                        // binary value. Formatting and parsing both use the
                                                        // current culture.
                                                        readValue = reader.PeekChar() == -1
                                                            ? (object)0
                                                            : double.Parse(reader.ReadSingle().ToString(), NumberStyles.Float);
                                                        break;
                                                    case DataType.Double:
                                                        readValue = reader.PeekChar() == -1
                                                            ? (object)0
                                                            : double.Parse(reader.ReadDouble().ToString(), NumberStyles.Float);
                                                        break;
                                                    // 字符串读取
                                                    case DataType.String:
                                                        // A missing string field becomes an empty string
                                                        // rather than 0.
                                                        if (reader.PeekChar() == -1)
                                                        {
                                                            readValue = "";
                                                        }
                                                        else
                                                        {
                                                            // StringLength counts UTF-16 characters, so the
                                                            // reader takes two bytes per character. Trailing NUL
                                                            // padding is then removed.
                                                            byte[] packByte = reader.ReadBytes(formulaTypes[rowIndex].StringLength * 2);
                                                            readValue = Encoding.Unicode.GetString(packByte).TrimEnd('\0');
                                                        }
                                                        break;
                                                }

                                                // 小数还原
                                                bool isNumber = readType <= DataType.BCD32 ||
                                                                (readType >= DataType.Hex16 && readType <= DataType.UInt64);
                                                // For numeric types with DecimalPlace set, the raw
                                                // integer is turned back into a decimal by inserting
                                                // the point into its text. Which types count as
                                                // numeric depends on the DataType enum order used
                                                // just above.
                                                if (isNumber && decimalLength != 0)
                                                {
                                                    string stringValue = readValue.ToString();
                                                    bool isNegative = stringValue.Contains("-");
                                                    // indexValue is the number of integer digits, with
                                                    // the minus sign excluded. For example, 12345 with 2
                                                    // decimals gives 3, and -12345 gives 6 - 1 - 2 = 3.
                                                    int indexValue = isNegative
                                                        ? stringValue.Length - 1 - decimalLength
                                                        : stringValue.Length - decimalLength;
                                                    // Values that already contain a point, such as those
                                                    // from Float and Double, are kept as read.
                                                    if (!stringValue.Contains("."))
                                                    {
                                                        // 12345 with 2 decimals becomes "123.45". For -12345
                                                        // the insert position moves one place for the sign,
                                                        // giving "-123.45".
                                                        if (indexValue > 0)
                                                        {
                                                            readValue = stringValue.Insert(isNegative ? indexValue + 1 : indexValue, ".");
                                                        }
                                                        else if (indexValue == 0)
                                                        {
                                                            // When every digit is a decimal digit, 45 with 2
                                                            // decimals becomes "0.45" and -45 becomes "-0.45".
                                                            readValue = isNegative
                                                                ? "-0." + stringValue.Split('-')[1]
                                                                : "0." + stringValue;
                                                        }
                                                        else
                                                        {
                                                            // With fewer digits than decimals, the value is
                                                            // divided instead. For example, 5 with 3 decimals
                                                            // gives 5 / 1000, formatted as "0.005".
                                                            decimal padDecimal = decimal.Parse(stringValue) / (decimal)Math.Pow(10d, decimalLength);
                                                            readValue = padDecimal.ToString("0." + new string('0', Math.Max(0, decimalLength)));
                                                        }
                                                    }
                                                }

                                                // 赋值
                                                if (notTableCell == 0)
                                                {
                                                    // Column 0 is the serial number, so field n goes to
                                                    // column n + 1. When the table has a recipe-name
                                                    // column at index 1, fields move one column further.
                                                    // This relies on the config file name flag and
                                                    // IsSetRecipeName agreeing.
                                                    dataRow[rowIndex + 1] = readValue.ToString();
                                                }
                                                else
                                                {
                                                    dataRow[rowIndex + 2] = readValue.ToString();
                                                }
                                            }

                                            // 配方名称
                                            if (notTableCell != 0)
                                            {
                                                // Whatever follows the last field, up to the end of
                                                // the file, is taken as the recipe name.
                                                long currentPosition = reader.BaseStream.Position;
                                                long jumpValue = reader.BaseStream.Length - currentPosition;
                                                // The remaining length is cast to int, so the whole
                                                // tail is read in one call.
                                                byte[] readByte = reader.ReadBytes((int)jumpValue);
                                                string stringForValue = Encoding.Unicode.GetString(readByte).TrimEnd('\0');
                                                dataRow[1] = stringForValue;
                                            }
                                            // The row is added only after all its fields are
                                            // filled. Its serial column is left unset here.
                                            RecipeDataSet.Tables[tabNames].Rows.Add(dataRow);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 读取配方数据集合
                    RecipeDataTable = RecipeDataSet.Tables[0];
                    // The first table, which belongs to the first folder in natural order, becomes
                    // current. If the archive held no folders, Tables[0] has already thrown and
                    // the catch reports it.
                    this.RenumberRows();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    // ItemsSource is cleared and then set again, so the grid rebinds to the new
                    // table's columns.
                    editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                    // The serial-number column cannot be edited by the user.
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    // The last row is selected, or null if the first table has no rows.
                    DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    NotifyOfPropertyChange(() => DataSelection);
                    SerialNumber = "";
                    GroupName = "";
                }

                // The message and OK state are reset whether or not a file was imported.
                Message = "";
                OKEnabled = true;
                MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
                // If the drop-down list has entries, the selection is cleared to null and then set
                // to the first entry. The change is announced afterward, even when nothing is
                // selected.
                if (RecipeDrop.FirstOrDefault() != null)
                {
                    DataConverFormulaInfo = null;
                    DataConverFormulaInfo = RecipeDrop.FirstOrDefault();
                }
                NotifyOfPropertyChange(() => DataConverFormulaInfo);
            }
            catch (Exception ex)
            {
                // The localized error text is followed by the full exception text, including its
                // stack trace.
                MessageBox.Show(StringParser.Parse("${res:Formula.Data.parsing.error.please.run.all.compilations}") + ex.ToString());
            }
        }
    }
}
