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
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Export()
    {
        try
        {
            // An empty data set produces no file and no dialog.
            if (RecipeDataSet.Tables.Count < 1)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:Formula.Data.No.data.needs.to.be.exported}"), null);
                return;
            }

            var defaultFileName = string.Empty;
            const string ext = "rcpg";

            // The overwrite prompt is turned off, so choosing an existing package replaces it
            // without asking.
            var saveFileDialog = CreateSaveFileDialog(defaultFileName, "*." + ext, $"{ext} files|*.{ext}", false);
            var savefileDialog = saveFileDialog.ShowDialog();
            if (savefileDialog == true) // 新建文件
            {
                string filepath = saveFileDialog.FileName;
                SerialNumber = "";
                GroupName = "";
                string directory = Path.Combine(
                    (string)FsProjectService.CurrentProject.HMIConfigInfo.ProjectDirectory,
                    "ExportzipedFolder");
                // The staging folder is cleared first so folders left over from an earlier export
                // do not end up in the new archive.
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
                    var helpers = new DataConverterHelpers();
                    helpers.item = table;
                    bool isDisplayGroup = IsDisplayGroup(RecipeDrop.FirstOrDefault(helpers.MatchesFormulaInfo));
                    string tableDirectory = Path.Combine(directory, helpers.item.TableName);
                    List<RecipeDataTypeInfo> dataTypes = RecipeDataType.Where(helpers.MatchesRecipeIndex).ToList();
                    if (Directory.Exists(tableDirectory))
                    {
                        Directory.Delete(tableDirectory, true);
                    }

                    if (!Directory.Exists(tableDirectory))
                    {
                        Directory.CreateDirectory(tableDirectory);
                    }

                    // Row numbers are rewritten as 0, 1, 2 and so on before writing, so file names
                    // follow the current row order with no gaps or duplicates.
                    RenumberRows(helpers.item);
                    for (var rowIndex = 0; rowIndex < helpers.item.Rows.Count; rowIndex++)
                    {
                        DataRow row = helpers.item.Rows[rowIndex];
                        // Each row becomes "<row number>.rcp" in the folder named after its table.
                        int recipeIndex = Convert.ToInt32(row[0]);
                        string fileName = string.Format("{0}.rcp", recipeIndex);
                        DataConverRecipeFile.WriteRecipeFile(Path.Combine(tableDirectory, fileName), row, dataTypes, isDisplayGroup);
                    }

                    // The table's source file is copied only when the map has an entry for that
                    // table name, and an existing copy is overwritten.
                    if (RecipeFileMap.ContainsKey(helpers.item.TableName))
                    {
                        string sourcePath = RecipeFileMap[helpers.item.TableName];
                        string sourceFileName = Path.GetFileName(sourcePath);
                        File.Copy(sourcePath, Path.Combine(tableDirectory, sourceFileName), true);
                    }
                }

                // Only subfolders of the staging folder are passed to the archiver, one per table,
                // each path quoted so it can contain spaces.
                var foo = new StringBuilder("a -ttar \"" + filepath + "\"");

                foreach (var bar in new DirectoryInfo(directory).GetDirectories())
                {
                    // Add all directories
                    foo.Append(" \"" + bar.FullName + "\"");
                }

                using (var proc = new System.Diagnostics.Process())
                {
                    proc.StartInfo.FileName = ArchiverPath;
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                    proc.StartInfo.Arguments = foo.ToString();
                    proc.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    // The staging folder is deleted only after the archiver has exited, because it
                    // reads those files. The exit code is not checked, so a failed archive still
                    // shows the success message.
                    proc.WaitForExit();
                }

                // This cleanup is skipped when an exception is thrown, so the staging folder can
                // stay on disk until the next export clears it.
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }

                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:TextLibrary_Export_Successful}") ?? "", null);
            }
        }
        catch (Exception ex)
        {
            // Any failure along the way, including a value that cannot be converted, ends the
            // whole export and shows the parsing error followed by the exception text.
            Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:Formula.Data.parsing.error}") + ex, null);
        }
    }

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

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RenumberRows()
    {
        if (RecipeDataTable.Rows.Count <= 0)
        {
            return;
        }

        // Column 0 may be read-only, and assigning to it would throw, so that flag is cleared
        // before renumbering. It stays writable afterwards.
        RecipeDataTable.Columns[0].ReadOnly = false;
        for (var index = 0; index < RecipeDataTable.Rows.Count; index++)
        {
            RecipeDataTable.Rows[index][0] = index;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RenumberRows(DataTable item)
    {
        // An empty table is left unchanged.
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
