/*
 * Adds, deletes and clears rows of RecipeDataTable, then rebinds editView.RecipeDataDataGrid,
 * keeps its column 0 read-only and sets DataSelection. Adding and deletion under a filter other
 * than "1=1" call RenumberRows, while deletion under "1=1" goes through RebuildSelection, which
 * shows a filtered copy in the grid. Column 0 is the value that deletion and reselection match
 * rows by. When RecipeNameVisibile equals the text of Visibility.Visible, column 1 holds a recipe
 * name and the data-type columns move one place to the right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Caliburn.Micro;
using System.Windows;

using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using ICSharpCode.Core;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        //添加一行
        public void AddRowLine()
        {
            // Nothing is added when RecipeDataType is null or when none of its entries pass
            // IsLastRecipeColumn.
            if (RecipeDataType != null)
            {
                DataRow newRow = RecipeDataTable.NewRow();
                //添加数据的值个要素
                var datatype = RecipeDataType.Where(IsLastRecipeColumn).ToList();
                if (datatype.Count > 0)
                {
                    for (int i = 0; i < RecipeDataTable.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            // Column 0 starts at 0 and gets its real value from RenumberRows after
                            // the row is added.
                            newRow[i] = 0;
                        }
                        else if (RecipeNameVisibile == Visibility.Visible.ToString() && i == 1)
                        {
                            // 配方名称
                            DataRow dr = RecipeDataTable.AsEnumerable().Where(r => r[i].ToString() == "Recipe0").LastOrDefault();
                            // A name starting with "Recipe" counts toward numbering only when its
                            // suffix parses as UInt64; other suffixes are skipped.
                            List<DataRow> recipes = RecipeDataTable.AsEnumerable().Where(r => r[i].ToString().StartsWith("Recipe")).ToList();
                            List<ulong> idnum = new List<ulong>();
                            ulong idnumber = 0;
                            // Worked example: the names Recipe0, Recipe3 and RecipeA give the
                            // parsed suffixes 0 and 3, so idnumber is 3 and the new name is
                            // Recipe4. If no suffix parses, DefaultIfEmpty makes the maximum 0.
                            if (recipes.Count > 0)
                            {
                                foreach (DataRow item in recipes)
                                {
                                    // Replace removes every occurrence of "Recipe" in the name,
                                    // not only the prefix.
                                    string name = item[1].ToString().Replace("Recipe", "");
                                    ulong num;
                                    if (UInt64.TryParse(name, out num))
                                    {
                                        idnum.Add(num);
                                    }
                                }
                                idnumber = idnum.DefaultIfEmpty().Max();
                            }
                            // Numbering continues only if some row is named exactly Recipe0.
                            // Otherwise the new row gets Recipe0, even if a name such as Recipe5
                            // already exists.
                            if (dr != null)
                            {
                                newRow[i] = "Recipe" + (idnumber + 1).ToString();
                            }
                            else
                            {
                                newRow[i] = "Recipe0";
                            }
                        }
                        else
                        {
                            //数据类型序列;
                            int index = i - 1;
                            // datatype[index] is read as the type of column i, so its order must
                            // match the value columns. Example: with the name column shown, column
                            // 3 maps to datatype[1]; without it, column 3 maps to datatype[2].
                            if (RecipeNameVisibile == Visibility.Visible.ToString())
                            {
                                index--;
                            }
                            switch (datatype[index].DataType)
                            {
                                // Strings start empty; every listed numeric-like type, Bool
                                // included, starts at 0.
                                case DataType.String:
                                    newRow[i] = string.Empty;
                                    break;
                                case DataType.Bool:
                                case DataType.Double32:
                                case DataType.Double:
                                case DataType.Float:
                                case DataType.Float64:
                                case DataType.Int16:
                                case DataType.Int32:
                                case DataType.Int64:
                                case DataType.SByte:
                                case DataType.UInt16:
                                case DataType.UInt32:
                                case DataType.UInt64:
                                case DataType.Byte:
                                case DataType.Code:
                                case DataType.Bitmap:
                                    newRow[i] = 0;
                                    break;
                                // Any other type leaves the cell as NewRow initialised it.
                                default:
                                    break;
                            }
                        }
                    }

                    RecipeDataTable.Rows.Add(newRow);//add dataRow
                    // Column 0 is set read-only again after each rebinding.
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                    // Renumbering runs before the last row view is chosen as the selection.
                    RenumberRows();
                    // The new row is the last item of DefaultView; the property change is raised
                    // explicitly.
                    DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    NotifyOfPropertyChange(() => DataSelection);
                    SerialNumber = string.Empty;
                    GroupName = string.Empty;
                }
            }
        }
        //删除选中的行
        public void DelteRowLine()
        {
            // Any exception during deletion is swallowed, and the operation ends with no message.
            try
            {
                if (RecipeDataTable.Rows.Count > 0)
                {
                    //判断是否选中要删除的单行
                    if (DataSelection != null && AllDataSelection.Count > 0)
                    {
                        //执行删除
                        if (MessageBox.Show(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"), StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"), MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            // MoneDel is true only while the selected rows are removed and the
                            // grid is rebound.
                            MoneDel = true;
                            int ind = 0;
                            // The filter expression is read before any row is removed.
                            string filter = BuildFilterExpression();
                            //删除选中行的值
                            for (int c = 0; c < AllDataSelection.Count; c++)
                            {
                                // Rows are matched by the text of column 0. For each selected
                                // item, only the first row with that text is removed.
                                string id = AllDataSelection[c][0].ToString();
                                for (int g = 0; g < RecipeDataTable.Rows.Count; g++)
                                {
                                    if (id == RecipeDataTable.Rows[g][0].ToString())
                                    {
                                        RecipeDataTable.Rows.Remove(RecipeDataTable.Rows[g]);
                                        break;
                                    }
                                }
                            }
                            if (RecipeDataTable.Rows.Count > 0)
                            {
                                editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                                editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                            }
                            MoneDel = false;
                            // ind stays 0, so the selection moves to the view of the row now at
                            // index 0 of Rows, or to null once the table is empty.
                            if (ind >= RecipeDataTable.Rows.Count)
                            {
                                DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                            }
                            else
                            {
                                DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().FirstOrDefault(s => RecipeDataTable.Rows.IndexOf(s.Row) == ind);
                            }
                            // "1=1" is compared as the expression meaning no condition. Any other
                            // expression goes through RenumberRows, and that exact text goes
                            // through RebuildSelection.
                            if (filter != "1=1")
                            {
                                RenumberRows();
                            }
                            else
                            {
                                RebuildSelection();
                            }
                            // The three detail texts are cleared so they no longer describe a
                            // removed row.
                            DataTypeCountent = string.Empty;
                            IntergerDecimalCountent = string.Empty;
                            MaxMinValueCountent = string.Empty;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        //清空所有的行列
        public void DelteClearAll()
        {
            // The method needs at least one row and a current selection, and the dialog defaults
            // to No.
            if (RecipeDataTable.Rows.Count > 0 && DataSelection != null)
            {
                // The ?? "" keeps the message and caption non-null if parsing returns null.
                if (MessageBox.Show(StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.DelAll}") ?? "", StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.SureDelAll}") ?? "", MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    //删除所有
                    RecipeDataTable.Rows.Clear();
                    if (RecipeDataTable.Rows.Count > 0)
                    {
                        RenumberRows();
                    }
                    // SerialNumber and GroupName are reset, the same as after adding a row.
                    SerialNumber = string.Empty;
                    GroupName = string.Empty;
                    editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    // With the table empty, LastOrDefault yields null, so the selection is cleared
                    // and the change is raised.
                    DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    NotifyOfPropertyChange(() => DataSelection);
                    DataTypeCountent = string.Empty;
                    IntergerDecimalCountent = string.Empty;
                    MaxMinValueCountent = string.Empty;
                }
            }
        }
        //按条件筛选并定位选中行
        private void RebuildSelection()
        {
            try
            {
                if (RecipeDataTable.Rows.Count > 0)
                {
                    // An empty filter expression shows every row; otherwise only the rows that
                    // match it.
                    string strSearch = string.Empty;
                    strSearch = BuildFilterExpression();
                    // AsDataView gives a separate view, so the row filter leaves
                    // RecipeDataTable.DefaultView unchanged.
                    DataView dataView = RecipeDataTable.AsDataView();
                    if (!String.IsNullOrEmpty(strSearch))
                    {
                        dataView.RowFilter = strSearch;
                    }
                    // ToTable copies the matching rows into a new table, and the grid then shows
                    // that copy instead of RecipeDataTable itself.
                    DataTable tableoftemp = dataView.ToTable();
                    editView.RecipeDataDataGrid.ItemsSource = tableoftemp.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                    if (tableoftemp.Rows.Count > 0)
                    {
                        // The column 0 value of the last filtered row picks which row of the full
                        // table's DefaultView to select. Equals compares the boxed values. If no
                        // row matches the filter, DataSelection keeps its previous value.
                        object dataRow = tableoftemp.Rows[tableoftemp.Rows.Count - 1][0];
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().FirstOrDefault(s => Equals(s[0], dataRow));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including an invalid filter expression, are logged by their message
                // only.
                LoggingService.Error(ex.Message);
            }
        }
    }
}
