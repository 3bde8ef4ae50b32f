/*
 * Imports a recipe package into the data conversion editor. An external tool unpacks the chosen
 * archive into a fresh folder under the project directory. Each subfolder then becomes one
 * DataTable in RecipeDataSet and one DataConverFormulaInfo entry in RecipeDrop. Inside a folder,
 * the file whose path contains "-1" is a JSON list of RecipeDataTypeInfo describing the columns,
 * and every other file is one binary record decoded field by field into a row. Decoded integers
 * get a decimal point inserted according to each field's decimalLen. Afterwards the first table is
 * bound to the grid, its last row is selected and the first dropdown entry becomes current;
 * exceptions are reported as a localized parsing error.
 */
using Caliburn.Micro;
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
using FenviDor.Build.DataConverEdit;
using FenviDor.HMI.Formula;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {

        /// <summary>
        /// Rebuilds all recipe state from a user-chosen package. The old state is discarded only
        /// after a file has been picked, so cancelling the dialog leaves the current tables in
        /// place, though the status fields at the end are still reset.
        /// </summary>
        public void Import()
        {
            try
            {
                GetFormulaService(GetProjectServices(GetCurrentProject(GetProjectService())));
                // The filter lists both .rcpg and .zip files under one entry.
                OpenFileDialog myOpenFileDialog = (OpenFileDialog)ShowOpenFileDialog("*.rcpg", "Binary files (*.rcpg)|*.rcpg;*.zip");
                // Continues only when the dialog is confirmed and the path names an existing file;
                // otherwise execution skips to the status reset below.
                if (myOpenFileDialog.ShowDialog() == true && !string.IsNullOrEmpty(myOpenFileDialog.FileName) && System.IO.File.Exists(myOpenFileDialog.FileName))
                {
                    // Maps each imported tab name to the path of its configuration file; it is
                    // filled below only for tabs whose table MatchesTableName finds.
                    dataTableFileNames = new Dictionary<string, string>();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    // The extraction target sits under the project directory and is deleted
                    // recursively, then recreated, so files left from an earlier import are not
                    // mixed into this one.
                    string rcpoPath = Path.Combine((string)GetProjectDirectory(GetHmiConfigInfo(GetProjectInformation(GetCurrentProject(GetProjectService())) as FenviDor.Project.FsProject)), "ImportzipedFolder");
                    if (System.IO.Directory.Exists(rcpoPath))
                    {
                        System.IO.Directory.Delete(rcpoPath, true);
                    }
                    if (!System.IO.Directory.Exists(rcpoPath))
                    {
                        System.IO.Directory.CreateDirectory(rcpoPath);
                    }
                    // The dropdown list, data set and type list are replaced before extraction, so
                    // the previous package is not shown while the new one is parsed.
                    RecipeDrop = new List<DataConverFormulaInfo>();
                    base.NotifyOfPropertyChange(() => this.RecipeDrop);
                    editView.com.Items.Refresh();
                    RecipeDataSet = new DataSet();
                    RecipeDataType = new List<RecipeDataTypeInfo>();
                    // Arguments take the x, -o and -y form: extract the chosen file into rcpoPath
                    // and answer yes to prompts. The output path follows -o with no space, and
                    // both paths are quoted so they may contain spaces.
                    string args2 = string.Format("x \"{0}\" -o\"{1}\" -y", myOpenFileDialog.FileName, rcpoPath);
                    using (Process proc = new Process())
                    {
                        // compressArguments is run as the executable, with the application base
                        // directory as working directory. WaitForExit blocks until extraction
                        // ends, so the folders read next are complete.
                        proc.StartInfo.FileName = compressArguments;
                        proc.StartInfo.Arguments = args2;
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        proc.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        proc.Start();
                        proc.WaitForExit();
                    }//压缩包解压完成

                    // Each subfolder of the extracted package is one recipe tab, visited in
                    // NaturalStringComparer order, which fixes the order of tables in
                    // RecipeDataSet and of entries in RecipeDrop.
                    List<string> AllFile = System.IO.Directory.GetDirectories(rcpoPath).OrderBy(c => c, new NaturalStringComparer()).ToList(); //依次取文件夹下的配方文件
                    foreach (var item in AllFile)
                    {
                        FormulaTab info = new FormulaTab();
                        info.tabNames = Path.GetFileNameWithoutExtension(item);
                        string[] files = System.IO.Directory.GetFiles(item);
                        // The first file whose full path contains "-1" is taken as the column
                        // definition; all other files in the folder are read as records.
                        IEnumerable<string> fileName = files.Where(c => c.Contains("-1"));  //只取第一个文件
                        if (fileName == null || !fileName.Any())
                        {
                            // A folder without such a file ends the whole import here. Tables
                            // built for earlier folders stay in RecipeDataSet but are not bound to
                            // the grid, and the status reset at the end is skipped.
                            ShowMessage("未发现配置文件，请更新版本");
                            return;
                        }
                        string info_jsonInfo = string.Empty;
                        using (FileStream fs = new FileStream(fileName.FirstOrDefault(), FileMode.Open, FileAccess.Read))
                        {
                            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                            {
                                info_jsonInfo = sr.ReadToEnd();
                            }
                        }
                        // The JSON array holds one RecipeDataTypeInfo per field. Entries from all
                        // folders accumulate in RecipeDataType, and MatchesIndex later picks out
                        // the share for each tab.
                        List<RecipeDataTypeInfo> item_jsonInfo = JsonConvert.DeserializeObject<List<RecipeDataTypeInfo>>(info_jsonInfo);
                        RecipeDataType.AddRange(item_jsonInfo); //文件里面配方信息
                        RecipeDataTable = new DataTable();
                        string tabname = Path.GetFileNameWithoutExtension(item);
                        RecipeDataTable.TableName = tabname;


                        // Column 0 is always the serial number column, headed by a localized
                        // string; AssignRowNumbers fills it after all rows are loaded.
                        string SerialNo = (string)ParseResourceString("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
                        RecipeDataTable.Columns.Add(SerialNo, typeof(string));
                        RecipeNameVisibile = System.Windows.Visibility.Collapsed.ToString();
                        // The configuration file name is URL-decoded and split on underscores:
                        // part 0 is a one-based id, part 2 the tab name, part 3 the group count.
                        // For example "3_a_Pressure_2" gives Id 2, TabName "Pressure" and group
                        // count 2. Fewer than four parts, or a non-numeric part, throws and ends
                        // in the catch.
                        string RecipeNameAndGroup = System.Web.HttpUtility.UrlDecode(Path.GetFileNameWithoutExtension(fileName.FirstOrDefault()));
                        int groupCount = int.Parse(RecipeNameAndGroup.Split('_')[3]);
                        // A nonzero group count makes column 1 the recipe name column, shifting
                        // field columns right by one; RecipeNameVisibile records whether that
                        // column exists.
                        if (groupCount != 0)
                        {
                            RecipeNameVisibile = System.Windows.Visibility.Visible.ToString();
                            string Recipename = (string)ParseResourceString("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                            RecipeDataTable.Columns.Add(Recipename, typeof(string));
                        }
                        // One string column per field, named after its Name. DataTable rejects
                        // duplicate column names, so two fields with the same name in one tab end
                        // the import through the catch.
                        for (int j = 0; j < item_jsonInfo.Count; j++)
                        {
                            RecipeDataTable.Columns.Add(item_jsonInfo[j].Name, typeof(string));
                        }
                        RecipeDataSet.Tables.Add(RecipeDataTable);

                        DataConverFormulaInfo formulaInfo = new DataConverFormulaInfo();
                        string[] arry = Path.GetFileName(RecipeNameAndGroup).Split('_');
                        // Id is zero-based here, one less than the number in the file name.
                        formulaInfo.Id = int.Parse(arry[0].ToString()) - 1;
                        formulaInfo.TabName = System.Web.HttpUtility.UrlDecode(arry[2].ToString());
                        // IsShow tells whether the tab has a recipe name column.
                        formulaInfo.IsShow = (groupCount == 0 ? false : true);

                        RecipeDrop.Add(formulaInfo);
                        base.NotifyOfPropertyChange(() => this.RecipeDrop);
                        editView.com.Items.Refresh();
                        // Records are loaded only when MatchesTableName finds a table for this
                        // tab. The table name and tabNames both come from the folder name, and the
                        // table is looked up by tabNames below.
                        if (RecipeDataSet.Tables.Cast<DataTable>().Where(info.MatchesTableName).Any())
                        {
                            dataTableFileNames.Add(info.tabNames, fileName.FirstOrDefault());
                            // Each remaining file is one record. NaturalStringComparer order sets
                            // the row order before serial numbers are assigned.
                            foreach (var item1 in files.Except(fileName).OrderBy(c => c, new NaturalStringComparer()))
                            {
                                using (FileStream fsParameterTemp = new FileStream(item1, FileMode.Open, FileAccess.Read))
                                {
                                    // Fields are read one after another with no offsets, so the
                                    // order of entries in tabDataType must match the byte layout
                                    // of the record. BinaryReader reads multi-byte integers
                                    // little-endian.
                                    using (BinaryReader reader = new BinaryReader(fsParameterTemp, Encoding.Default))
                                    {
                                        // ledgend is 1 when the recipe name occupies column 1, and
                                        // each field then goes to column j + 1 + ledgend. It is
                                        // recomputed for every field, and the value left after the
                                        // last field decides whether the name is read.
                                        int ledgend = 0;
                                        DataRow nRow = RecipeDataSet.Tables[info.tabNames].NewRow();
                                        List<RecipeDataTypeInfo> tabDataType = RecipeDataType.Where(info.MatchesIndex).ToList();
                                        // When no field belongs to this tab, the record is skipped
                                        // and no row is added.
                                        if (tabDataType.Count <= 0)
                                        {
                                            continue;
                                        }
                                        for (int j = 0; j < tabDataType.Count; j++)
                                        {
                                            ledgend = IsRecipeNameSet(tabDataType[j]) ? 1 : 0;
                                            int decLen = tabDataType[j].decimalLen;
                                            object value = new object();
                                            switch (tabDataType[j].DataType)
                                            {
                                                case Hmi.DataType.Word:
                                                case Hmi.DataType.Binary:
                                                case Hmi.DataType.Octal:
                                                case Hmi.DataType.Hex:
                                                case Hmi.DataType.WordDescription:
                                                    // Each case checks PeekChar first. At end of stream
                                                    // the field becomes zero, or an empty string for
                                                    // String, so a record shorter than its definition
                                                    // still fills a whole row.
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadUInt16();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.Short:
                                                case Hmi.DataType.ShortDescription:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadInt16();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.DWord:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadUInt32();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.Long:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.BCD16:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        // Packed BCD, low byte first, one decimal digit per
                                                        // nibble, with the high nibble of byte 1 as
                                                        // thousands. Bytes 0x34, 0x12 give 1*1000 + 2*100 +
                                                        // 3*10 + 4 = 1234.
                                                        byte[] HexDWord = reader.ReadBytes(2);
                                                        value = (HexDWord[1] >> 4) * 1000 + (HexDWord[1] & 0x0F) * 100 + (HexDWord[0] >> 4) * 10 + (HexDWord[0] & 0x0F);
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.BCD32:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        // Same packing over four bytes, with byte 3 holding
                                                        // the two most significant digits. Bytes 0x78, 0x56,
                                                        // 0x34, 0x12 give 12345678, stored as a string.
                                                        byte[] Hex = reader.ReadBytes(4);
                                                        int bcdValue = (Hex[3] >> 4) * 10000000 + (Hex[3] & 0x0F) * 1000000 + (Hex[2] >> 4) * 100000 + (Hex[2] & 0x0F) * 10000 + (Hex[1] >> 4) * 1000 + (Hex[1] & 0x0F) * 100 + (Hex[0] >> 4) * 10 + (Hex[0] & 0x0F);
                                                        value = bcdValue.ToString();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.IEEEFloat:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        // The float passes through its default string text
                                                        // into a decimal. NumberStyles.Float also accepts
                                                        // exponent text such as 1E-05.
                                                        value = decimal.Parse(reader.ReadSingle().ToString(), NumberStyles.Float);
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.IEEEDouble:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = decimal.Parse(reader.ReadDouble().ToString(), NumberStyles.Float);
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.String:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        // A string field takes GetStringLength(field) * 2
                                                        // bytes, decoded with Encoding.Default and stripped
                                                        // of trailing NUL padding.
                                                        byte[] stringBytes = reader.ReadBytes(GetStringLength(tabDataType[j]) * 2);
                                                        value = Encoding.Default.GetString(stringBytes).TrimEnd('\0');
                                                    }
                                                    else
                                                    {
                                                        value = "";
                                                    }

                                                    break;
                                                case Hmi.DataType.QWord:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadUInt64();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                                case Hmi.DataType.LongLong:
                                                    if (reader.PeekChar() != -1)
                                                    {
                                                        value = reader.ReadInt64();
                                                    }
                                                    else
                                                    {
                                                        value = 0;
                                                    }
                                                    break;
                                            }
                                            Hmi.DataType dataType = tabDataType[j].DataType;
                                            // isScaled covers two ranges of the DataType
                                            // enumeration. For these types a nonzero decimalLen
                                            // turns integer text into fixed-point text; text that
                                            // already contains a point is kept as it is.
                                            bool isScaled = (dataType >= Hmi.DataType.Word && dataType <= Hmi.DataType.BCD32) || (dataType >= Hmi.DataType.Binary && dataType <= Hmi.DataType.LongLong);
                                            if (isScaled && decLen != 0)
                                            {
                                                // pointIndexOf is the number of digits left of the
                                                // point to insert, not counting a leading minus
                                                // sign.
                                                int pointIndexOf;
                                                if (value.ToString().Contains("-"))
                                                {
                                                    pointIndexOf = value.ToString().Length - 1 - decLen;
                                                }
                                                else
                                                {
                                                    pointIndexOf = value.ToString().Length - decLen;
                                                }
                                                if (!value.ToString().Contains("."))
                                                {
                                                    // Example: 12345 with decLen 2 gives pointIndexOf 3
                                                    // and "123.45". For -12345 it is 6 - 1 - 2 = 3, and
                                                    // the point goes in at index 4, after the sign,
                                                    // giving "-123.45".
                                                    if (pointIndexOf > 0)
                                                    {
                                                        if (value.ToString().Contains("-"))
                                                        {
                                                            value = value.ToString().Insert(pointIndexOf + 1, ".");
                                                        }
                                                        else
                                                        {
                                                            value = value.ToString().Insert(pointIndexOf, ".");
                                                        }
                                                    }
                                                    else if (pointIndexOf == 0)
                                                    {
                                                        // The digits exactly fill the fractional part: 345
                                                        // with decLen 3 becomes "0.345", and -345 becomes
                                                        // "-0.345".
                                                        if (value.ToString().Contains("-"))
                                                        {
                                                            string[] valueTemp = value.ToString().Split('-');
                                                            value = "-0." + valueTemp[1];
                                                        }
                                                        else
                                                        {
                                                            value = "0." + value;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Fewer digits than decLen: the value is divided by
                                                        // 10^decLen and formatted with decLen decimals. So 5
                                                        // with decLen 3 gives "0.005", and a zero from a
                                                        // short record with decLen 2 gives "0.00".
                                                        decimal scaled = decimal.Parse(value.ToString()) / (decimal)Math.Pow(10d, decLen);
                                                        value = scaled.ToString("0." + new string('0', Math.Max(0, decLen)));
                                                    }
                                                }
                                            }

                                            // Every column was created as string, so cells hold
                                            // the text form.
                                            nRow[j + 1 + ledgend] = value.ToString();
                                        }
                                        // The recipe name is whatever bytes remain after the last
                                        // field, decoded with Encoding.Default, stripped of NUL
                                        // padding and written to column 1.
                                        if (ledgend != 0)
                                        {
                                            long position = reader.BaseStream.Position;
                                            long remaining = reader.BaseStream.Length - position;
                                            byte[] nameBytes = reader.ReadBytes((int)remaining);
                                            nRow[1] = Encoding.Default.GetString(nameBytes).TrimEnd('\0');
                                        }
                                        RecipeDataSet.Tables[info.tabNames].Rows.Add(nRow);
                                    }
                                }
                            }
                        }
                    }

                    // The table of the first folder in natural order is shown. With no folders,
                    // Tables[0] throws and the catch reports it.
                    RecipeDataTable = (RecipeDataSet.Tables[0] as DataTable);
                    // Serial numbers are filled before binding, and column 0 is made read-only so
                    // they cannot be edited in the grid.
                    AssignRowNumbers();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    // Selects the last row, or null when the table has no rows.
                    DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    base.NotifyOfPropertyChange(() => this.DataSelection);
                    SerialNumber = "";
                    GroupName = "";

                }
                // These status resets run whether or not a file was imported.
                Message = "";
                OKEnabled = true;
                MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
                if (RecipeDrop.FirstOrDefault() != null)
                {
                    // Assigning null first means the property passes through a different value
                    // even when the first entry is already selected; the change is then announced
                    // explicitly.
                    DataConverFormulaInfo = null;
                    DataConverFormulaInfo = RecipeDrop.FirstOrDefault();
                }
                base.NotifyOfPropertyChange(() => this.DataConverFormulaInfo);

            }
            catch (Exception ex)
            {
                // Exceptions from extraction, JSON parsing, name parsing or record reading end
                // here. They are shown as a localized parse error followed by the exception
                // message, and state built up to that point is left as it is.
                ShowMessage((string)ParseResourceString("${res:Formula.Data.parsing.error.please.run.all.compilations}") + ex.Message);
            }
        }
    }
}
