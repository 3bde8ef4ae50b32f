/*
 * Exports every table in RecipeDataSet into a single archive file chosen by the user. Each table
 * first becomes its own folder under a scratch folder, ExportzipedFolder, in the project
 * directory. In that folder, each row becomes one binary .rcp file named after its renumbered row
 * index. The table's mapped source file from RecipeFileMap is copied in beside those files. An
 * external program at ArchiverPath then packs all the table folders into the chosen path, and the
 * scratch folder is deleted. Any exception is caught and shown as a parsing-error message.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using FenviDor.Build.DataConverEdit;
using FenviDor.Hmi;
using FenviDor.HMI.Formula;
using FenviDor.Project;
using Microsoft.Win32;
using Caliburn.Micro;

namespace FenviDor.Build.Views;

public partial class DataConverEditViewModel : Screen
{
    /// <summary>
    /// Builds the archive in three stages: table folders, then the archiver run, then cleanup.
    /// Nothing is written until the save dialog is confirmed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Export()
    {
        try
        {
            // With no tables there is nothing to write, so no dialog is shown.
            if (RecipeDataSet.Tables.Count < 1)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:Formula.Data.No.data.needs.to.be.exported}"), null);
                return;
            }

            var defaultFileName = string.Empty;
            const string ext = "rcpg";

            // Passing false turns off the overwrite prompt, so choosing an existing file replaces
            // it without asking.
            var saveFileDialog = CreateSaveFileDialog(defaultFileName, "*." + ext, $"{ext} files|*.{ext}", false);
            var savefileDialog = saveFileDialog.ShowDialog();
            if (savefileDialog == true) // 新建文件
            {
                string filepath = saveFileDialog.FileName;
                SerialNumber = "";
                GroupName = "";
                string directory = Path.Combine(
                    FsProjectService.CurrentProject.HMIConfigInfo.ProjectDirectory,
                    "ExportzipedFolder");
                // The scratch folder is emptied on every export because each of its subfolders is
                // later handed to the archiver. A leftover folder from an earlier run would
                // otherwise end up in the new archive.
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                foreach (DataTable table in RecipeDataSet.Tables)
                {
                    // The helper holds the current table and supplies the predicates that select
                    // this table's RecipeDrop entry and RecipeDataType entries.
                    var helpers = new DataConverterHelpers();
                    helpers.item = table;
                    bool isDisplayGroup = IsDisplayGroup(RecipeDrop.FirstOrDefault(helpers.MatchesFormulaInfo));
                    string tableDirectory = Path.Combine(directory, helpers.item.TableName);
                    // The order of this list sets the field order inside every .rcp file written
                    // for the table.
                    List<RecipeDataTypeInfo> dataTypes = RecipeDataType.Where(helpers.MatchesRecipeIndex).ToList();
                    if (Directory.Exists(tableDirectory))
                    {
                        Directory.Delete(tableDirectory, true);
                    }

                    if (!Directory.Exists(tableDirectory))
                    {
                        Directory.CreateDirectory(tableDirectory);
                    }

                    // Rewrites column 0 as 0, 1, 2, ... on the table itself. The file names then
                    // follow row order and cannot collide.
                    RenumberRows(helpers.item);
                    for (var rowIndex = 0; rowIndex < helpers.item.Rows.Count; rowIndex++)
                    {
                        DataRow row = helpers.item.Rows[rowIndex];
                        int recipeIndex = Convert.ToInt32(row[0]);
                        string fileName = string.Format("{0}.rcp", recipeIndex);
                        // FileMode.Create truncates any existing file of the same name.
                        using (var stream = new FileStream(Path.Combine(tableDirectory, fileName), FileMode.Create))
                        using (var writer = new BinaryWriter(stream, Encoding.Default))
                        {
                            for (var typeIndex = 0; typeIndex < dataTypes.Count; typeIndex++)
                            {
                                RecipeDataTypeInfo dataType = dataTypes[typeIndex];
                                // Column 0 holds the row index. With a display group, column 1
                                // holds the group text and the values shift right by one. So
                                // typeIndex 0 reads column 1, or column 2 with a group.
                                int columnIndex = typeIndex + 1;
                                if (isDisplayGroup)
                                {
                                    columnIndex++;
                                }

                                string value = row[columnIndex].ToString();
                                DataType type = GetDataType(dataType);
                                // Integer-based types store the number scaled by their decimal
                                // places as plain digits. String, Double, Float and Char skip this
                                // and keep their text as is.
                                if (type != DataType.String && type != DataType.Double && type != DataType.Float && type != DataType.Char)
                                {
                                    int decimalPlace = GetDecimalPlace(dataType);
                                    // A value without a "." is treated as having an empty
                                    // fraction, so "12" with 2 decimal places is written as 1200.
                                    if (value.Length > 0 && !value.Contains("."))
                                    {
                                        value += ".";
                                    }

                                    // An empty value gets no "." added and reaches the Convert
                                    // calls below as "". Those calls throw, and the export stops
                                    // in the catch block.
                                    if (value.Contains("."))
                                    {
                                        string[] parts = value.Split('.');
                                        string fraction = parts[1];
                                        // Trailing zeros are stripped before padding. So "1.50"
                                        // with 1 decimal place gives fraction "5" and value "15".
                                        while (fraction.EndsWith("0"))
                                        {
                                            fraction = fraction.Substring(0, fraction.Length - 1);
                                        }

                                        // A fraction longer than the decimal places is cut to
                                        // them, so "1.234" with 2 places becomes 123.
                                        if (fraction.Length < decimalPlace)
                                        {
                                            fraction = fraction.PadRight(decimalPlace, '0');
                                        }
                                        else if (fraction.Length > decimalPlace)
                                        {
                                            fraction = fraction.Substring(0, decimalPlace);
                                        }

                                        value = parts[0] + fraction;
                                        value = value.Replace(".", "");
                                    }
                                }

                                // A data type with no case here writes no bytes, so the next field
                                // starts where this one would have.
                                switch (GetDataType(dataType))
                                {
                                    case DataType.UInt16:
                                    case DataType.Bit:
                                    case DataType.Hex16:
                                    case DataType.Binary16:
                                    case DataType.Octal16:
                                        // BinaryWriter writes numbers little-endian, at their
                                        // fixed widths: 2, 4 or 8 bytes.
                                        writer.Write(Convert.ToUInt16(value));
                                        break;
                                    case DataType.Int16:
                                    // Char is excluded from scaling, so its text must already
                                    // parse as a whole Int16.
                                    case DataType.Char:
                                        writer.Write(Convert.ToInt16(value));
                                        break;
                                    case DataType.UInt32:
                                        writer.Write(Convert.ToUInt32(value));
                                        break;
                                    case DataType.Int32:
                                        writer.Write(Convert.ToInt32(value));
                                        break;
                                    case DataType.BCD16:
                                        // BCD text is parsed as hexadecimal so each decimal digit
                                        // lands in its own nibble. For example, "12" with 0
                                        // decimal places becomes "12" after the scaling step and
                                        // is written as 0x12.
                                        writer.Write(Convert.ToUInt16(value, 16));
                                        break;
                                    case DataType.BCD32:
                                        writer.Write(Convert.ToUInt32(value, 16));
                                        break;
                                    case DataType.Float:
                                        writer.Write(Convert.ToSingle(value));
                                        break;
                                    case DataType.Double:
                                        writer.Write(Convert.ToDouble(value));
                                        break;
                                    case DataType.Int64:
                                        writer.Write(Convert.ToInt64(value));
                                        break;
                                    case DataType.UInt64:
                                        writer.Write(Convert.ToUInt64(value));
                                        break;
                                    case DataType.String:
                                        // The UTF-16 bytes are written raw, with no length prefix.
                                        // The padding below marks where the field ends.
                                        byte[] bytes = Encoding.Unicode.GetBytes(value);
                                        writer.Write(bytes);
                                        // The padded field is twice the configured string length
                                        // in bytes: the text in UTF-16, as the import reads it, so
                                        // a string whose bytes already fill or pass that size gets
                                        // no padding, and longer text is written in full.
                                        int byteLength = GetStringLength(dataType) * 2;
                                        for (var padding = 0; padding < byteLength - bytes.Length; padding++)
                                        {
                                            // The char goes through the writer's Encoding.Default,
                                            // where NUL takes one byte, so each pass adds one byte
                                            // of padding.
                                            writer.Write('\0');
                                        }

                                        break;
                                }
                            }

                            // The group text goes after all typed fields, in UTF-16, with no
                            // prefix or padding. It therefore runs to the end of the file.
                            if (isDisplayGroup)
                            {
                                writer.Write(Encoding.Unicode.GetBytes(row[1].ToString()));
                            }
                        }
                    }

                    // The source file keeps its own name inside the table folder, and the copy
                    // overwrites any file already there.
                    if (RecipeFileMap.ContainsKey(helpers.item.TableName))
                    {
                        string sourcePath = RecipeFileMap[helpers.item.TableName];
                        string sourceFileName = Path.GetFileName(sourcePath);
                        File.Copy(sourcePath, Path.Combine(tableDirectory, sourceFileName), true);
                    }
                }

                // Arguments are the literal "a -ttar", then the quoted target path, then each
                // quoted table folder. The target and every folder are quoted so that paths with
                // spaces survive.
                var foo = new StringBuilder("a -ttar \"" + filepath + "\"");

                foreach (var bar in new DirectoryInfo(directory).GetDirectories())
                {
                    // Add all directories
                    foo.Append(" \"" + bar.FullName + "\"");
                }

                // The process runs without a shell or window, with the application base folder as
                // its working directory.
                using (var proc = new System.Diagnostics.Process())
                {
                    proc.StartInfo.FileName = ArchiverPath;
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                    proc.StartInfo.Arguments = foo.ToString();
                    proc.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    // Waiting here keeps the scratch folder in place until the archiver has
                    // finished reading it.
                    proc.WaitForExit();
                }

                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }

                // The ?? guard keeps a null resource lookup from reaching the message box.
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:TextLibrary_Export_Successful}") ?? "", null);
            }
        }
        catch (Exception ex)
        {
            // The exception text is appended after the localized message, so the user sees the
            // underlying failure.
            Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:Formula.Data.parsing.error}") + ex, null);
        }
    }

    /// <summary>
    /// The arguments are cast with "as", so any non-string argument leaves that dialog property
    /// null. The dialog adds the default extension when the user omits it, and it rejects folders
    /// that do not exist.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static SaveFileDialog CreateSaveFileDialog(
       object fileName,
       object defaultExt,
         object filter,
         bool overwritePrompt = true)
    {
        var saveFileDialog = new SaveFileDialog();
        saveFileDialog.FileName = fileName as string;
        saveFileDialog.DefaultExt = defaultExt as string;
        saveFileDialog.AddExtension = true;
        saveFileDialog.Filter = filter as string;
        saveFileDialog.OverwritePrompt = overwritePrompt;
        saveFileDialog.CheckPathExists = true;
        return saveFileDialog;
    }

    /// <summary>
    /// Same renumbering as the overload below, applied to RecipeDataTable. An empty table is left
    /// untouched.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RenumberRows()
    {
        if (RecipeDataTable.Rows.Count <= 0)
        {
            return;
        }

        // Column 0 may be read-only, and the assignment below would throw on it. The column is
        // left writable afterwards.
        RecipeDataTable.Columns[0].ReadOnly = false;
        for (var index = 0; index < RecipeDataTable.Rows.Count; index++)
        {
            RecipeDataTable.Rows[index][0] = index;
        }
    }

    /// <summary>
    /// Sets column 0 of each row to its position. For example, rows holding 5, 9 and 2 become 0, 1
    /// and 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RenumberRows(DataTable item)
    {
        if (item.Rows.Count <= 0)
        {
            return;
        }

        item.Columns[0].ReadOnly = false;
        for (var index = 0; index < item.Rows.Count; index++)
        {
            item.Rows[index][0] = index;
        }
    }
}
