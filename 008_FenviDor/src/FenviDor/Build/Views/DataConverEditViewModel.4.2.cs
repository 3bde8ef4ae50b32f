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
            try
            {
                // The startup project is saved first so that its directory, used for extraction,
                // is up to date.
                FsProjectService.SaveCurrentProject();
                OpenFileDialog dlg = new OpenFileDialog { DefaultExt = "*.rcpg", Filter = "Binary files (*.rcpg)|*.rcpg;*.zip" };
                if (dlg.ShowDialog() == true &&
                    File.Exists(dlg.FileName) &&
                    !string.IsNullOrEmpty(dlg.FileName))
                {
                    // All earlier import state is cleared before the new archive is read.
                    RecipeFileMap = new Dictionary<string, string>();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    // The extraction folder is emptied and then created again, so folders from an
                    // earlier import cannot be read as recipes.
                    var DirectoryPath = Path.Combine((string)FsProjectService.CurrentProject.HMIConfigInfo.ProjectDirectory, "ImportzipedFolder");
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

                    // The selector is emptied straight away so that it never lists recipes from
                    // the previous archive.
                    RecipeDrop = new List<DataConverFormulaInfo>();
                    NotifyOfPropertyChange(() => RecipeDrop);
                    editView.ConverterCombo.Items.Refresh();

                    RecipeDataSet = new DataSet();
                    RecipeDataType = new List<RecipeDataTypeInfo>();
                    // These are archiver arguments: x extracts with paths, -o sets the output
                    // folder, and -y answers yes to every prompt.
                    string commandLine = string.Format(@"x ""{0}"" -o""{1}"" -y", dlg.FileName, DirectoryPath);

                    Process process = new Process();
                    try
                    {
                        process.StartInfo.FileName = ArchiverPath;
                        process.StartInfo.Arguments = commandLine;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        process.Start();
                        // The folders are listed right after this, so extraction must finish
                        // first.
                        process.WaitForExit();
                    }
                    finally
                    {
                        if (process != null)
                            process.Dispose();
                    }

                    // Folders are taken in natural order so that "10" comes after "2". Tables[0],
                    // which is shown at the end, is therefore the first recipe folder.
                    foreach (var item in Directory.GetDirectories(DirectoryPath).OrderBy(A => A, new NaturalStringComparer()).ToList())
                    {
                        // 文件夹名
                        string tabNames = Path.GetFileName(item);
                        var AllFileInfos = Directory.GetFiles(item);
                        var rcpcConfigFileInfos = AllFileInfos.Where(A => A.Contains("RcpcConfig"));
                        if (rcpcConfigFileInfos == null)
                        {
                            MessageBox.Show("未发现配置文件，请更新版本");
                            return;
                        }

                        // formula config配置信息
                        string formulaContent = string.Empty;
                        using (FileStream fs = new FileStream(rcpcConfigFileInfos.FirstOrDefault(), FileMode.Open, FileAccess.Read))
                        {
                            // The config file is read as UTF-16 JSON.
                            using (StreamReader sr = new StreamReader(fs, Encoding.Unicode))
                            {
                                formulaContent = sr.ReadToEnd().ToString();
                            }
                        }

                        // 配方名称顺序：配方序号_(0一般 1报表)_配方名称_是否配方号配方(一级配方_0)
                        List<RecipeDataTypeInfo> recipeDataTypes = JsonConvert.DeserializeObject<List<RecipeDataTypeInfo>>(formulaContent);

                        // Entries from every folder are collected into one list. The rows are
                        // later matched back to their folder by TableName.
                        RecipeDataType.AddRange(recipeDataTypes);
                        RecipeDataTable = new DataTable();
                        // 配方文件夹名称
                        var paths = Path.GetFileName(item);
                        RecipeDataTable.TableName = paths;

                        var serialNO = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
                        // Every column is a string, because all decoded values are stored as text.
                        RecipeDataTable.Columns.Add(serialNO, Type.GetType("System.String"));
                        RecipeNameVisibile = System.Windows.Visibility.Collapsed.ToString();
                        var recipeName = System.IO.Path.GetFileNameWithoutExtension(rcpcConfigFileInfos.FirstOrDefault());
                        // Config file names are parts separated by '_'. Part 3 is the flag that
                        // adds the recipe-name column when it is non-zero.
                        var rcpcIsolate = recipeName.Split('_')[3];
                        int spliteIndex = Convert.ToInt32(rcpcIsolate);
                        if (spliteIndex != 0)
                        {
                            RecipeNameVisibile = System.Windows.Visibility.Visible.ToString();
                            var recipeSerialName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                            RecipeDataTable.Columns.Add(recipeSerialName, Type.GetType("System.String"));
                        }

                        for (int i = 0; i < recipeDataTypes.Count; i++)
                        {
                            RecipeDataTable.Columns.Add(recipeDataTypes[i].Name, Type.GetType("System.String"));
                        }
                        RecipeDataSet.Tables.Add(RecipeDataTable);

                        DataConverFormulaInfo dataConverFormulaInfo = new DataConverFormulaInfo();
                        var FormulaNames = recipeName.Split('_');
                        // Part 0 is the recipe sequence number, starting at 1, and is stored
                        // starting at 0.
                        dataConverFormulaInfo.Id = Convert.ToInt32(FormulaNames[0].ToString()) - 1;
                        // Part 2 is the recipe name shown in the selector.
                        dataConverFormulaInfo.Name = Path.GetFileNameWithoutExtension(FormulaNames[2].ToString());
                        dataConverFormulaInfo.IsDisplayGroup = spliteIndex == 0 ? false : true;
                        RecipeDrop.Add(dataConverFormulaInfo);
                        NotifyOfPropertyChange(() => RecipeDrop);
                        editView.ConverterCombo.Items.Refresh();
                        if (RecipeDataSet.Tables.Cast<DataTable>().Where(t => t.TableName == tabNames).Any())
                        {
                            RecipeFileMap.Add(tabNames, rcpcConfigFileInfos.FirstOrDefault());

                            // Every file except the config is one recipe row. Natural ordering
                            // keeps the rows in file number order, so for example file 2 comes
                            // before file 10.
                            foreach (var childItem in AllFileInfos.Except(rcpcConfigFileInfos).OrderBy(A => A, new NaturalStringComparer()))
                            {
                                DataConverRecipeFile.ReadRecipeFile(childItem, RecipeDataSet.Tables[tabNames], RecipeDataType);
                            }
                        }
                    }
                    // 读取配方数据集合
                    RecipeDataTable = (DataTable)RecipeDataSet.Tables[0];
                    this.RenumberRows();
                    editView.RecipeDataDataGrid.ItemsSource = null;
                    editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                    // The serial-number column is for display only.
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    // The last row starts out selected.
                    DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    NotifyOfPropertyChange(() => DataSelection);
                    SerialNumber = "";
                    GroupName = "";
                }

                Message = "";
                OKEnabled = true;
                MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
                // Setting the property to null before assigning the first recipe means the setter
                // always sees a change, even when the same instance is assigned again.
                if (RecipeDrop.FirstOrDefault() != null)
                {
                    DataConverFormulaInfo = null;
                    DataConverFormulaInfo = RecipeDrop.FirstOrDefault();
                }
                NotifyOfPropertyChange(() => DataConverFormulaInfo);
            }
            catch (Exception ex)
            {
                // Any failure during extraction, parsing or decoding ends up here, and the full
                // exception text is shown to the user.
                MessageBox.Show(StringParser.Parse("${res:Formula.Data.parsing.error.please.run.all.compilations}") + ex.ToString());
            }
        }
    }
}
