/*
 * Adds, deletes and clears rows of the recipe data table that backs the edit view's grid, and
 * rebuilds the grid from a filtered copy of that table. After each change the grid is bound to the
 * table again, its first column is set read-only and DataSelection is moved to a surviving or new
 * row. Deleting asks BuildFilterExpression for the current filter and uses it to choose between a
 * full filtered refresh and only renumbering the rows. Deleting and clearing also empty the
 * data-type, integer/decimal and min/max text fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using ICSharpCode.Core;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// 添加行数
        /// </summary>
        public void AddRowLine()
        {
            // Without RecipeDataType no column types can be looked up, so no row is added.
            if (RecipeDataType == null)
            {
                return;
            }

            var dataRow = RecipeDataTable.NewRow();
            // Only types accepted by IsLastRecipeType supply defaults, and they are matched to
            // data columns by position. If none qualify the new row is dropped, because NewRow
            // does not add it to the table.
            var dataTypeInfo = RecipeDataType.Where(IsLastRecipeType).ToList();
            if (dataTypeInfo.Count <= 0)
            {
                return;
            }

            var filter = new RecipeRowFilter();
            // The loop index is kept on the filter object so that its row predicates can see which
            // column is being filled.
            for (filter.ColumnIndex = 0; filter.ColumnIndex < RecipeDataTable.Columns.Count; filter.ColumnIndex++)
            {
                var x = filter.ColumnIndex;
                if (x == 0)
                {
                    // Column 0 starts at 0 and AssignRowNumbers runs after the row is added.
                    dataRow[x] = 0;
                }
                else if (RecipeNameVisibile == Visibility.Visible.ToString() && x == 1)
                {
                    // The new name is built from the highest number found after "Recipe" in
                    // existing names. For example, Recipe0, Recipe3 and RecipeX yield the numbers
                    // 0 and 3, so the new row is Recipe4. If no Recipe0 row is found, the name is
                    // Recipe0.
                    var lastData = RecipeDataTable.AsEnumerable().Where(filter.IsRecipe0Row).LastOrDefault();
                    var recipeRows = RecipeDataTable.AsEnumerable().Where(filter.IsNumberedRecipeRow).ToList();
                    var listTwoString = new List<ulong>();
                    ulong maxNumber = 0;

                    if (recipeRows.Count > 0)
                    {
                        foreach (var dr in recipeRows)
                        {
                            // The name is stripped of "Recipe" and parsed as an unsigned number; a
                            // name that is not numeric is skipped.
                            var SubFormulaNameTwo = dr[1].ToString().Replace("Recipe", "");
                            ulong number;
                            if (UInt64.TryParse(SubFormulaNameTwo, out number))
                            {
                                listTwoString.Add(number);
                            }
                        }
                        // DefaultIfEmpty makes the maximum 0 when no name parsed as a number.
                        maxNumber = listTwoString.DefaultIfEmpty().Max();
                    }

                    if (lastData != null)
                    {
                        dataRow[x] = "Recipe" + (maxNumber + 1);
                    }
                    else
                    {
                        dataRow[x] = "Recipe0";
                    }
                }
                else
                {
                    // Data columns follow the ID column and, when it is shown, the name column.
                    // With the name visible, column 3 reads dataTypeInfo[1]. The list must
                    // therefore have an entry for each data column.
                    var typeIndex = x - 1;
                    if (RecipeNameVisibile == Visibility.Visible.ToString())
                    {
                        typeIndex--;
                    }

                    var dataType = dataTypeInfo[typeIndex].DataType;
                    switch (dataType)
                    {
                        case DataType.Bool:
                        case DataType.DInt:
                        case DataType.Float:
                        case DataType.Enum:
                        case DataType.IP:
                        case DataType.Int:
                        case DataType.Short:
                        case DataType.Timer:
                        case DataType.Counter:
                        case DataType.Char:
                        case DataType.String27:
                        case DataType.ASCII:
                        case DataType.Other:
                        case DataType.UInt:
                        case DataType.UShort:
                            dataRow[x] = 0;
                            break;
                        // DateTime cells start empty and the other listed types start at 0. Any
                        // type not listed keeps the new row's default value.
                        case DataType.DateTime:
                            dataRow[x] = "";
                            break;
                    }
                }
            }

            RecipeDataTable.Rows.Add(dataRow);
            editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
            editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
            AssignRowNumbers();
            // The added row becomes the selection, and SerialNumber and GroupName are cleared.
            DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
            NotifyOfPropertyChange(() => DataSelection);
            SerialNumber = "";
            GroupName = "";
        }

        /// <summary>
        /// 删除行
        /// </summary>
        public void DelteRowLine()
        {
            // RowIndex is set to 0 below, so after deletion the selection goes to the row
            // MatchesRowAtIndex accepts for index 0.
            var matcher = new RecipeRowMatcher();
            matcher.Owner = this;
            try
            {
                if (RecipeDataTable.Rows.Count > 0)
                {
                    if (DataSelection == null)
                    {
                        return;
                    }
                    if (AllDataSelection.Count <= 0)
                    {
                        return;
                    }
                    // Nothing is removed unless the user answers Yes. The default button is No.
                    if (ShowMessage(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"),
                            StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"),
                            MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    // MoneDel stays true for the whole removal and is reset before the selection
                    // changes.
                    MoneDel = true;
                    matcher.RowIndex = 0;
                    // The filter is read before any row is removed and later decides how the grid
                    // is refreshed.
                    var groupWhere = BuildFilterExpression();

                    for (var countOne = 0; countOne < AllDataSelection.Count; countOne++)
                    {
                        // Selected items are matched to table rows by the string form of column 0.
                        // Only the first matching row is removed for each selected item.
                        var dataOne = AllDataSelection[countOne][0].ToString();

                        for (var j = 0; j < RecipeDataTable.Rows.Count; j++)
                        {
                            var id = RecipeDataTable.Rows[j][0].ToString();

                            if (dataOne == id)
                            {
                                RecipeDataTable.Rows.Remove(RecipeDataTable.Rows[j]);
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

                    // With RowIndex 0 this branch runs only when every row was deleted.
                    // LastOrDefault then gives null, which clears the selection.
                    if (matcher.RowIndex >= Convert.ToInt32(RecipeDataTable.Rows.Count.ToString()))
                    {
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                    }
                    else
                    {
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().Where(matcher.MatchesRowAtIndex).FirstOrDefault();
                    }

                    // For the "1=1" expression the grid is rebuilt through RefreshRecipeGrid. For
                    // any other filter only the row numbers are reassigned.
                    if (groupWhere == "1=1")
                    {
                        RefreshRecipeGrid();
                    }
                    else
                    {
                        AssignRowNumbers();
                    }

                    DataTypeCountent = "";
                    IntergerDecimalCountent = "";
                    MaxMinValueCountent = "";
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 清除所有的数据
        /// </summary>
        public void DelteClearAll()
        {
            // Clearing needs at least one row and a current selection before it asks the user.
            if (RecipeDataTable.Rows.Count <= 0)
            {
                return;
            }
            if (DataSelection == null)
            {
                return;
            }

            var sureDelAll = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.DelAll}");
            var str = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.SureDelAll}");
            // Resource text that comes back null is replaced with an empty string before it
            // reaches ShowMessage.
            if (sureDelAll == null)
            {
                sureDelAll = "";
            }

            if (ShowMessage(sureDelAll, str ?? "", MessageBoxButton.YesNo,
                    MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                // Once the table is emptied its default view has no rows, so DataSelection below
                // becomes null.
                RecipeDataTable.Rows.Clear();
                if (RecipeDataTable.Rows.Count > 0)
                {
                    AssignRowNumbers();
                }

                SerialNumber = "";
                GroupName = "";
                editView.RecipeDataDataGrid.ItemsSource = RecipeDataTable.DefaultView;
                editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;
                DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                NotifyOfPropertyChange(() => DataSelection);
                DataTypeCountent = "";
                IntergerDecimalCountent = "";
                MaxMinValueCountent = "";
            }
        }

        /// <summary>
        /// 检索
        /// </summary>
        private void RefreshRecipeGrid()
        {
            try
            {
                if (RecipeDataTable.Rows.Count > 0)
                {
                    // An empty expression applies no filter, so every row is copied.
                    var strWhere = BuildFilterExpression();

                    // The filter is set on a separate view, which leaves
                    // RecipeDataTable.DefaultView unfiltered.
                    var dataView = RecipeDataTable.AsDataView();
                    if (!string.IsNullOrEmpty(strWhere))
                    {
                        dataView.RowFilter = strWhere;
                    }
                    // ToTable copies the matching rows into a new table, so the grid shows that
                    // copy and not RecipeDataTable itself.
                    var filteredTable = dataView.ToTable();
                    editView.RecipeDataDataGrid.ItemsSource = filteredTable.DefaultView;
                    editView.RecipeDataDataGrid.Columns[0].IsReadOnly = true;

                    if (filteredTable.Rows.Count > 0)
                    {
                        var matcher = new FirstColumnMatcher();
                        // The last filtered row's first-column value is passed to the matcher. The
                        // selection is then taken from the full table's view, so it refers to rows
                        // of RecipeDataTable.
                        matcher.dataRow = filteredTable.Rows[filteredTable.Rows.Count - 1][0];
                        DataSelection = RecipeDataTable.DefaultView.Cast<DataRowView>().Where(matcher.MatchesDataRow).FirstOrDefault();
                    }
                }
            }
            catch (Exception ee)
            {
                // Errors are shown to the user instead of being passed on to the caller.
                MessageBox.Show(ee.Message);
            }
        }
    }
}
