/*
 * Backs a WPF dialog that edits recipe data rows in a DataGrid bound to a DataTable. Column 0
 * holds a zero-based serial number, and column 1 holds an optional recipe name that is shown only
 * while IsSetRecipeName is true. Row commands add, delete, copy, move and duplicate rows, then
 * call UpdateData so column 0 again matches each row's position, and the DataSelection setter
 * recomputes the enabled buttons from the selected row's position. Cell edits and Excel imports
 * are checked against the limits of the FormulaDataInfo reached through the DataType map of column
 * names to model ids. OKCommand and every applied import delete the stored rows for FormulaId and
 * write each mapped cell back as an INSERT statement, and CreateView must run before any command
 * that touches _view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Locating;
using FenviDor.HMI.Controls;

using FenviDor.View;
using ICSharpCode.Core;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Microsoft.Win32;
using System.IO;
using FenviDor.Hmi.Components.Common;
using System.Text.RegularExpressions;
using HmiDataType = FenviDor.Hmi.DataType;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// A Caliburn screen whose life is one dialog: the constructor receives the table and the
    /// lookup data, CreateView builds and binds the grid, and OKCommand or CancelCommand closes it
    /// with TryClose(true) or TryClose(false).
    /// </summary>
    public class ReciptFunctionDataViewModel : ScreenBase<RecipeFunctionDataInfo>
    {
        /// <summary>
        /// The grid view created in CreateView. It is null until then, so the IsSetRecipeName
        /// setter skips all of its column work when the constructor calls it.
        /// </summary>
        ReciptFunctionDataInitView _view;
        List<RecipeDataModel> _recipeDataModels;
        /// <summary>
        /// Raises change notification on assignment. AddReciptData replaces it with a new empty
        /// list each time the data is saved.
        /// </summary>
        public List<RecipeDataModel> RecipeDataModels
        {
            get { return _recipeDataModels; }
            set
            {
                _recipeDataModels = value;
                this.NotifyOfPropertyChange("RecipeDataModels");
            }
        }

        /// <summary>
        /// The table edited in the grid. ImportExcel replaces it wholesale and then rebinds the
        /// grid itself.
        /// </summary>
        DataTable _dataTable;
        /// <summary>
        /// Maps a data column name to the model id string that finds the column's FormulaDataInfo
        /// and fills RecipeId in saved rows. Columns absent from it are neither checked on edit nor
        /// saved.
        /// </summary>
        Dictionary<string, string> _dataTypeProperty;

        /// <summary>
        /// Raises change notification, but CreateView and ImportExcel set the grid's ItemsSource
        /// directly to DefaultView, so replacing the table also needs a manual rebind.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return _dataTable;
            }
            set
            {
                _dataTable = value;
                this.NotifyOfPropertyChange("DataTable");
            }
        }

        /// <summary>
        /// Exposes the column-name to model-id map under the name DataType.
        /// </summary>
        public Dictionary<string, string> DataType
        {
            get
            {
                return _dataTypeProperty;
            }
            set
            {
                _dataTypeProperty = value;
                this.NotifyOfPropertyChange("DataType");
            }
        }

        /// <summary>
        /// Only stores its arguments. The IsSetRecipeName setter runs here while _view is still
        /// null, so no recipe names are generated and no column visibility changes until the view
        /// exists.
        /// </summary>
        public ReciptFunctionDataViewModel(DataTable dt, Dictionary<string, string> dataType, string formulaId, bool isSetRecipeName, FormulaDataInfoCollection formulas, int maxCount, Dictionary<string, Type> reciptType, List<RecipeDataItemModel> recipeDataItemModels)
        {
            this.DataTable = dt;
            DataType = dataType;
            FormulaId = formulaId;
            IsSetRecipeName = isSetRecipeName;
            FormulaDataInfos = formulas;
            MaxCount = maxCount;
            // OKEnabled starts true so that the first DataSelection change turns the row buttons
            // on.
            OKEnabled = true;
            this.NotifyOfPropertyChange(() => OKEnabled);
            // MessageVisibility holds the name of a Visibility value as text, here Collapsed, so
            // the validation message starts hidden.
            MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
            ReciptType = reciptType;
            RecipeDataItemModels = recipeDataItemModels;

        }
        /// <summary>
        /// 配方数据项模板
        /// </summary>
        public List<RecipeDataItemModel> RecipeDataItemModels { get; set; }
        /// <summary>
        /// 数据模板
        /// </summary>
        public FormulaDataInfoCollection FormulaDataInfos { get; set; }
        /// <summary>
        /// 数据类型列的数据与数据类型的对应关系
        /// </summary>
        public Dictionary<string, Type> ReciptType { get; set; }
        /// <summary>
        /// 最大数量
        /// </summary>
        public int MaxCount { get; set; }

        /// <summary>
        /// Backing field. OnViewLoaded and ImportExcel read it directly rather than through the
        /// property, so they never trigger the name filling below.
        /// </summary>
        bool isSetRecipeName;
        /// <summary>
        /// When switched on while the view exists, it shows grid column 1 and fills every empty
        /// name in table column 1. When switched off, it only hides the column and leaves the
        /// stored names in place.
        /// </summary>
        public bool IsSetRecipeName
        {
            get
            {
                return isSetRecipeName;
            }
            set
            {
                isSetRecipeName = value;
                this.NotifyOfPropertyChange(() => IsSetRecipeName);
                if (_view != null)
                {
                    if (isSetRecipeName == true)
                    {
                        _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Visible;
                        // nameTable is the name of table column 1, used to read and write each
                        // row's recipe name.
                        var nameTable = DataTable.Columns[1].ToString();
                        foreach (DataRow dr in DataTable.Rows)
                        {
                            // Empty names are filled one at a time, and the numbering below is
                            // computed again on every pass, so names written earlier in the loop
                            // count for later rows.
                            if (string.IsNullOrEmpty(dr[nameTable].ToString()))
                            {
                                var lastRow = DataTable.AsEnumerable().LastOrDefault();
                                // A row named exactly Recipe0 decides the scheme. Without one, the
                                // empty row becomes Recipe0. With one, it gets one more than the
                                // largest number found.
                                var lasttRow = DataTable.AsEnumerable().Where(x => x[1].ToString() == "Recipe0").LastOrDefault();
                                // Collects rows whose name contains "Recipe" and ends in digits.
                                // Only those whose text left after removing "Recipe" parses as an
                                // unsigned number count toward the numbering.
                                var rowStartWithRecipe = DataTable.AsEnumerable().Where(x => x[1].ToString().Contains("Recipe") && (new Regex(@"\d+$").Matches(x[1].ToString()).Count > 0)).ToList();
                                List<ulong> listNum = new List<ulong>();
                                ulong maxNumber = 0;
                                if (rowStartWithRecipe.Count > 0)
                                {
                                    foreach (DataRow row in rowStartWithRecipe)
                                    {
                                        //默认都是"Recipe+数字" 只需要获取数字最大值
                                        string name = row[1].ToString().Replace("Recipe", "");
                                        ulong number;
                                        // TryParse leaves out names such as RecipeA1, whose
                                        // remainder A1 is not a number. Every occurrence of Recipe
                                        // is removed, so Recipe05 counts as 5.
                                        if (UInt64.TryParse(name, out number))
                                        {
                                            listNum.Add(number);
                                        }
                                    }
                                    // DefaultIfEmpty yields 0 when no remainder parsed, so the
                                    // next name is then Recipe1.
                                    maxNumber = listNum.DefaultIfEmpty().Max();
                                }
                                var addId = lastRow[0].ToString();
                                if (lasttRow == null)
                                {
                                    dr[nameTable] = "Recipe0";
                                }
                                else
                                {
                                    // Example: with names Recipe0, Recipe3 and Mixer and two empty
                                    // rows, the first empty row gets Recipe4 and the second
                                    // Recipe5. In a table with no Recipe names at all, the first
                                    // empty row becomes Recipe0 and the next Recipe1.
                                    dr[nameTable] = "Recipe" + (maxNumber + 1).ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Names already in column 1 stay in the table while the column is hidden,
                        // and in this state DataTableToExcel leaves the column out of exports.
                        _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// The key of the recipe function whose stored rows AddReciptData deletes and inserts
        /// again; it is also written into each inserted row.
        /// </summary>
        string FormulaId { get; set; }


        DataRowView dataSelection;
        /// <summary>
        /// The row bound to the grid's current selection. Setting it recomputes the row buttons,
        /// but only while OKEnabled is true, so a failed cell check keeps them disabled.
        /// </summary>
        public DataRowView DataSelection
        {
            get { return dataSelection; }
            set
            {
                dataSelection = value;
                this.NotifyOfPropertyChange(() => DataSelection);
                // All buttons are enabled first and then turned off selectively from the selected
                // row's position. A null selection leaves all six flags true.
                if (OKEnabled)
                {
                    SetRecipeNameEnabled = true;
                    ButtonEnabled = true;
                    MoveDownEnabled = true;
                    MoveUpEnabled = true;
                    CopyNextLineEnabled = true;
                    IndexCopyEnabled = true;
                    if (DataSelection != null)
                    {
                        // Position in Rows. The commands assume it equals the row's position in
                        // the unsorted DefaultView.
                        int index = DataTable.Rows.IndexOf(DataSelection.Row);
                        // Example with 3 rows: index 0 disables Move Up, and index 2 disables Move
                        // Down and, further down, both copy-to-next buttons. Index 1 leaves
                        // everything enabled.
                        if (DataTable.Rows.Count > 1)
                        {
                            if (index == 0)
                            {
                                MoveUpEnabled = false;
                            }
                            else if (index + 1 == DataTable.Rows.Count)
                            {
                                MoveDownEnabled = false;
                            }
                        }
                        else
                        {
                            // A single row can be neither moved nor copied onto a following row.
                            MoveDownEnabled = false;
                            MoveUpEnabled = false;
                            CopyNextLineEnabled = false;
                            IndexCopyEnabled = false;
                        }
                        // The last row has no following row for CopyNextLineCommand or
                        // IndexCopyCommand to overwrite.
                        if (index + 1 == DataTable.Rows.Count)
                        {
                            CopyNextLineEnabled = false;
                            IndexCopyEnabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites column 0 of every row with its position, 0 to Count-1. Every command that
        /// inserts, removes or reorders rows calls it, so the serials stay contiguous and match
        /// positions, which AddCommand, CopyCommand and AddReciptData rely on.
        /// </summary>
        void UpdateData()
        {
            // Column 0 is made writable so the renumbering can assign it. This method does not set
            // it back to read-only.
            DataTable.Columns[0].ReadOnly = false;
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                DataTable.Rows[i][0] = i;
            }
        }

        /// <summary>
        /// 添加行
        /// </summary>
        public void AddCommand()
        {
            // Appends one row and selects it. The serial is the last row's serial plus one. The
            // name follows the same Recipe numbering as the IsSetRecipeName setter while names are
            // on, column 1 stays empty while they are off, and every other column gets its type's
            // DefaultValue. The catch at the end swallows any exception.
            try
            {
                var rowCount = DataTable.Rows.Count;
                //当DataTable.Rows.Count>0时，才能获取最后一行记录
                if (rowCount > 0)
                {
                    // The MaxCount limit is checked only in this branch, so a row is added to an
                    // empty table whatever MaxCount is. At the limit, a message is shown and
                    // nothing is added.
                    if (rowCount >= MaxCount)
                    {
                        string msg = string.Format(StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_added_at_most}"), MaxCount);
                        string Friendly_Tips = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_Friendly_Tips}");
                        MessageService.Show(msg, Friendly_Tips);
                        return;
                    }

                    // This needs a non-empty table, which this branch guarantees. Column 0 of the
                    // row it returns gives the new serial.
                    var lastRow = DataTable.AsEnumerable().LastOrDefault();
                    // Same naming rule as the IsSetRecipeName setter: Recipe0 when no row is named
                    // exactly Recipe0, otherwise Recipe followed by one more than the largest
                    // number found.
                    var lastRecipeRow = DataTable.AsEnumerable().Where(x => x[1].ToString() == "Recipe0").LastOrDefault();
                    var rowStartWithRecipe = DataTable.AsEnumerable().Where(x => x[1].ToString().Contains("Recipe") && (new Regex(@"\d+$").Matches(x[1].ToString()).Count > 0)).ToList();
                    List<ulong> listNum = new List<ulong>();
                    ulong maxNumber = 0;
                    if (rowStartWithRecipe.Count > 0)
                    {
                        foreach (DataRow row in rowStartWithRecipe)
                        {
                            //默认都是"Recipe+数字" 只需要获取数字最大值
                            string name = row[1].ToString().Replace("Recipe", "");
                            ulong number;
                            if (UInt64.TryParse(name, out number))
                            {
                                listNum.Add(number);
                            }
                        }
                        maxNumber = listNum.DefaultIfEmpty().Max();
                    }
                    var addId = lastRow[0].ToString();
                    DataRow dr = DataTable.NewRow();
                    for (int i = 0; i < DataTable.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            // Example: a last serial of 4 gives the new row 5. A serial that is
                            // not numeric makes Convert.ToInt32 throw, and the catch ends the
                            // command.
                            dr[i] = Convert.ToInt32(addId) + 1;
                            continue;
                        }
                        if (i == 1)
                        {
                            if (IsSetRecipeName == true)
                            {
                                if (lastRecipeRow == null)
                                {
                                    dr[i] = "Recipe0";
                                }
                                else
                                {
                                    dr[i] = "Recipe" + (maxNumber + 1).ToString();
                                }
                            }
                        }
                        else
                        {
                            // Applies to columns 2 and up. DefaultValue is an extension on the
                            // column's Type.
                            dr[i] = DataTable.Columns[i].DataType.DefaultValue();
                        }
                    }
                    DataTable.Rows.Add(dr);
                    // Keeps the serial column uneditable in the grid after the row is added.
                    _view.ReciptFunctionData.Columns[0].IsReadOnly = true;
                }
                else  //当DataTable.Rows.Count==0时
                {
                    // Empty table: the first row gets serial 0 and, while names are on, the name
                    // Recipe0.
                    DataRow dr = DataTable.NewRow();
                    for (int i = 0; i < DataTable.Columns.Count; i++)
                    {
                        if (i == 0)
                        {
                            dr[i] = 0; 
                            continue;
                        }
                        if (i == 1)
                        {
                            if (IsSetRecipeName == true)
                            {
                                dr[i] = "Recipe0";
                            }
                        }
                        else
                        {
                            dr[i] = DataTable.Columns[i].DataType.DefaultValue();
                        }
                    }
                    DataTable.Rows.Add(dr);
                    _view.ReciptFunctionData.Columns[0].IsReadOnly = true;
                }
                // The move buttons are enabled again, then turned off when the table holds a
                // single row.
                MoveUpEnabled = true;
                MoveDownEnabled = true;
                if (DataTable.Rows.Count == 1)
                {
                    MoveUpEnabled = false;
                    MoveDownEnabled = false;
                }
                // Selecting the last DefaultView row runs the DataSelection setter, which
                // recomputes every row button for the new row.
                DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                this.NotifyOfPropertyChange(() => MoveDownEnabled);
                this.NotifyOfPropertyChange(() => MoveUpEnabled);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Set while DeleteCommand removes a multi-selection, so SelChanged ignores the selection
        /// events that the removals raise and does not replace the list being iterated.
        /// </summary>
        public bool MoneDel { get; set; }
        /// <summary>
        /// 删除行
        /// </summary>
        public void DeleteCommand()
        {
            // 没有数据行时没有删除提示
            if (DataTable.Rows.Count > 0 && DataSelection != null)
            {
                // Needs a selected row in a non-empty table. After a Yes confirmation, it removes
                // either every row in AllDataSelection, which SelChanged must have set, or only
                // the DataSelection row. It then renumbers and selects the row now at the last
                // removed position, or the last row.
                if (AllDataSelection.Count > 0)
                {
                    if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"),
                        StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"),
                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
                    {
                        MoneDel = true;
                        int index = 0;
                        for (int i = 0; i < AllDataSelection.Count; i++)
                        {
                            // Each row's position is read just before its removal, so index ends
                            // as the position of the last selected row removed.
                            int del_index = DataTable.Rows.IndexOf(AllDataSelection[i].Row);
                            index = del_index;
                            DataTable.Rows.Remove(AllDataSelection[i].Row);
                            if (DataTable.Rows.Count > 0)
                            {
                                // Renumbering after each removal keeps the serials contiguous; it
                                // is skipped once the table is empty.
                                UpdateData();
                            }
                        }
                        MoneDel = false;
                        // Example: removing row 2 of 5 leaves 4 rows, so row 2, formerly row 3, is
                        // selected. Removing row 4 of 5 leaves 4 rows, and the new last row is
                        // selected.
                        if (index < Convert.ToInt32(DataTable.Rows.Count.ToString()))
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index]).FirstOrDefault();
                        }
                        else
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        }
                    }
                }
                else
                {
                    if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"),
                        StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"),
                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
                    {
                        // Single-row path: the same removal and reselection as above, using
                        // DataSelection instead of the multi-selection.
                        int index = DataTable.Rows.IndexOf(DataSelection.Row);
                        DataTable.Rows.Remove(DataSelection.Row);
                        if (DataTable.Rows.Count > 0)
                        {
                            UpdateData();
                        }
                        if (index < Convert.ToInt32(DataTable.Rows.Count.ToString()))
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index]).FirstOrDefault();
                        }
                        else
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        }
                    }
                }
            }
            // Once the table is empty the move buttons are turned off, because the selection
            // setter leaves them on when the selection is null.
            if (DataTable.Rows.Count == 0)
            {
                MoveUpEnabled = false;
                MoveDownEnabled = false;
            }
            this.NotifyOfPropertyChange(() => MoveDownEnabled);
            this.NotifyOfPropertyChange(() => MoveUpEnabled);
        }

        // Copy Row
        public void CopyCommand(object sender)
        {
            // Inserts a copy of the selected row directly below it unless the table already holds
            // MaxCount rows. The selection stays on the original row, and the button flags are not
            // recomputed.
            if (DataSelection != null)
            {
                if (DataTable.Rows.Count >= MaxCount)
                {
                    string msg = string.Format(StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_added_at_most}"), MaxCount);
                    string Friendly_Tips = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_Friendly_Tips}");
                    MessageService.Show(msg, Friendly_Tips);
                    return;
                }
                // Finds the selected row in the table. The result is null when that row is no
                // longer in it, and then only the renumbering runs.
                DataRow row = DataTable.AsEnumerable().Where(x => x == DataSelection.Row).FirstOrDefault();
                if (row != null)
                {
                    DataRow newDataRow = DataTable.NewRow();//创建新行
                    // ItemArray copies every value, serial and recipe name included, so a copy of
                    // Recipe3 is also named Recipe3.
                    newDataRow.ItemArray = row.ItemArray; //拷贝所有数据
                    // The serial doubles as the insert position. Copying the row with serial 2
                    // inserts at position 3 and shifts later rows down, and UpdateData then
                    // renumbers them 0 to Count-1. This works only while serials match positions.
                    newDataRow[0] = Convert.ToInt32(row[0].ToString()) + 1;
                    DataTable.Rows.InsertAt(newDataRow, Convert.ToInt32(newDataRow[0]));
                }
                UpdateData();
            }
        }

        bool _moveDownEnabled;
        /// <summary>
        /// Bound to Move Down. It is written by the DataSelection setter, by the commands, and by
        /// OKEnabled when that turns false.
        /// </summary>
        public bool MoveDownEnabled
        {
            get { return _moveDownEnabled; }
            set
            {
                _moveDownEnabled = value;
                this.NotifyOfPropertyChange(() => MoveDownEnabled);
            }
        }

        /// <summary>
        /// Set to true on selection, on view creation and after a successful edit; set to false
        /// when OKEnabled turns false.
        /// </summary>
        bool _buttonEnabled;
        public bool ButtonEnabled
        {
            get { return _buttonEnabled; }
            set
            {
                _buttonEnabled = value;
                this.NotifyOfPropertyChange(() => ButtonEnabled);
            }
        }

        /// <summary>
        /// Set and cleared at the same points as ButtonEnabled.
        /// </summary>
        bool _setRecipeNameEnabled;
        public bool SetRecipeNameEnabled
        {
            get { return _setRecipeNameEnabled; }
            set
            {
                _setRecipeNameEnabled = value;
                this.NotifyOfPropertyChange(() => SetRecipeNameEnabled);
            }
        }

        /// <summary>
        /// 表格内容向下移动
        /// </summary>
        /// <param name="sender"></param>
        public void MoveDownCommand(object sender)
        {
            // Swaps the selected row with the one below. It copies the selected row's values into
            // a new row, removes the original and inserts the copy one position lower, and the
            // selection follows the moved row.
            if (DataSelection != null)
            {
                var index = DataTable.Rows.IndexOf(DataSelection.Row);
                if (index >= 0)
                {
                    if (index + 1 < Convert.ToInt32(DataTable.Rows.Count.ToString()))
                    {
                        DataRow newrow = DataTable.NewRow();
                        newrow.ItemArray = DataTable.Rows[index].ItemArray;
                        DataTable.Rows.RemoveAt(index);
                        DataTable.Rows.InsertAt(newrow, index + 1);
                        // Example with rows A0, B1, C2 and A selected: the table becomes B1, A0,
                        // C2, A is selected at position 1, and UpdateData then renumbers to B0,
                        // A1, C2.
                        if ((index + 1 + 1) >= Convert.ToInt32(DataTable.Rows.Count.ToString()))
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        }
                        else
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index + 1]).FirstOrDefault();
                        }
                        // Moving onto the last position disables Move Down; after a move down,
                        // Move Up is always possible.
                        if (DataTable.Rows.IndexOf(DataSelection.Row) + 1 >= DataTable.Rows.Count)
                        {
                            MoveDownEnabled = false;
                        }
                        MoveUpEnabled = true;
                    }
                    else
                    {
                        // Already last: nothing moves.
                        MoveDownEnabled = false;
                    }
                }
                // Unlocks every column except the serial column, clearing locks left by a failed
                // check in ReciptFunctionData_CellEditEnding.
                for (int i = 1; i < _view.ReciptFunctionData.Columns.Count; i++)
                {
                    _view.ReciptFunctionData.Columns[i].IsReadOnly = false;
                }
                UpdateData();
            }
        }

        bool _moveUpEnabled;
        public bool MoveUpEnabled
        {
            get { return _moveUpEnabled; }
            set
            {
                _moveUpEnabled = value;
                this.NotifyOfPropertyChange(() => MoveUpEnabled);
            }
        }

        /// <summary>
        /// 表格内容上移
        /// </summary>
        /// <param name="sender"></param>
        public void MoveUpCommand(object sender)
        {
            // Mirror of MoveDownCommand: the selected row's values go into a new row inserted one
            // position higher, and the selection follows it.
            if (DataSelection != null)
            {
                var index = DataTable.Rows.IndexOf(DataSelection.Row);
                //在上半部分
                if (index > 0)
                {
                    //保证数据行数num总是在设定的两个范围[0,max-1]之内
                    if (index - 1 >= 0)
                    {
                        DataRow newrow = DataTable.NewRow();
                        //备份之后删除，再数组头部插入保存好的备份，就得到了上移之后的效果（数据转移实际上是数据行内容的下移，而数据窗口中的数据行序号只是编辑控件的变化，没有实际移动）
                        newrow.ItemArray = DataTable.Rows[index].ItemArray;
                        DataTable.Rows.RemoveAt(index);
                        DataTable.Rows.InsertAt(newrow, index - 1);//总是在num前面挤入
                        // Example with rows A0, B1, C2 and C selected: the table becomes A0, C2,
                        // B1, C is selected at position 1, and renumbering gives A0, C1, B2.
                        if ((index - 1 - 1) < 0)
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().FirstOrDefault();
                        }
                        else
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index - 1]).FirstOrDefault();
                        }
                        // After a move up, Move Down is always possible; landing on position 0
                        // disables Move Up.
                        MoveDownEnabled = true;
                        if (DataTable.Rows.IndexOf(DataSelection.Row) - 1 < 0)
                        {
                            MoveUpEnabled = false;
                        }
                    }
                    else
                    {
                        DataSelection = DataTable.DefaultView.Cast<DataRowView>().FirstOrDefault();
                    }
                }
                else
                {
                    // Already first: nothing moves.
                    MoveUpEnabled = false;
                }
                for (int i = 1; i < _view.ReciptFunctionData.Columns.Count; i++)
                {
                    _view.ReciptFunctionData.Columns[i].IsReadOnly = false;
                }
                UpdateData();
            }
        }

        /// <summary>
        /// Bound to the copy-to-next-row button. It is false for the last row and for single-row
        /// tables.
        /// </summary>
        bool _copyNextLineEnabled;
        public bool CopyNextLineEnabled
        {
            get { return _copyNextLineEnabled; }
            set
            {
                _copyNextLineEnabled = value;
                this.NotifyOfPropertyChange(() => CopyNextLineEnabled);
            }
        }

        /// <summary>
        /// 复制到下一行
        /// </summary>
        /// <param name="sender"></param>
        public void CopyNextLineCommand(object sender)
        {
            // Overwrites the row directly below the selection with a full copy of the selected
            // row, then selects that overwritten row. On the last row nothing happens.
            if (DataSelection != null)
            {
                var index = DataTable.Rows.IndexOf(DataSelection.Row);
                if (index >= 0)
                {
                    if (index + 1 < Convert.ToInt32(DataTable.Rows.Count.ToString()))
                    {
                        DataRow newrow = DataTable.NewRow();
                        newrow.ItemArray = DataTable.Rows[index].ItemArray;
                        // The next row is removed and the copy inserted in its place, so the row
                        // count does not change. The copy carries the source serial until
                        // UpdateData renumbers.
                        DataTable.Rows.RemoveAt(index + 1);
                        DataTable.Rows.InsertAt(newrow, index + 1);
                        if ((index + 1 + 1) >= Convert.ToInt32(DataTable.Rows.Count.ToString()))
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                        }
                        else
                        {
                            DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index + 1]).FirstOrDefault();
                        }
                        UpdateData();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same enabling rules as CopyNextLineEnabled.
        /// </summary>
        bool _indexCopyEnabled;
        public bool IndexCopyEnabled
        {
            get
            { return _indexCopyEnabled; }
            set
            {
                _indexCopyEnabled = value;
                this.NotifyOfPropertyChange(() => IndexCopyEnabled);
            }
        }

        /// <summary>
        /// False while a cell edit has failed its check. Turning it false also disables every row
        /// button, and while it is false the DataSelection setter leaves them disabled. Each new
        /// cell edit and the grid's mouse wheel handler set it back to true.
        /// </summary>
        bool _OKEnabled;
        public bool OKEnabled
        {
            get
            { return _OKEnabled; }
            set
            {
                _OKEnabled = value;
                this.NotifyOfPropertyChange(() => OKEnabled);
                if (_OKEnabled == false)
                {
                    MoveDownEnabled = false;
                    MoveUpEnabled = false;
                    CopyNextLineEnabled = false;
                    IndexCopyEnabled = false;
                    ButtonEnabled = false;
                    SetRecipeNameEnabled = false;
                }
            }
        }

        /// <summary>
        /// Text of the latest validation error, shown in the view.
        /// </summary>
        string _message;
        public string Message
        {
            get
            { return _message; }
            set
            {
                _message = value;
                this.NotifyOfPropertyChange(() => Message);
            }
        }

        /// <summary>
        /// A Visibility name as text, Visible or Collapsed, for the validation message.
        /// </summary>
        string _messageVisibility;
        public string MessageVisibility
        {
            get { return _messageVisibility; }
            set
            {
                _messageVisibility = value;
                this.NotifyOfPropertyChange(() => MessageVisibility);
            }
        }

        /// <summary>
        /// 后一行数据递增拷贝
        /// </summary>
        /// <param name="sender"></param>
        public void IndexCopyCommand(object sender)
        {
            // Like CopyNextLineCommand, but after copying it increments each value in the new row.
            // A trailing number gains 1, capped at the column's maximum for numeric types and cut
            // to StringLength for strings. The outer catch swallows any exception, leaving the
            // rows changed as far as the loop got.
            try
            {
                if (DataSelection != null)
                {
                    var index = DataTable.Rows.IndexOf(DataSelection.Row);
                    if (index >= 0)
                    {
                        if (index + 1 < Convert.ToInt32(DataTable.Rows.Count.ToString()))
                        {
                            DataRow newrow = DataTable.NewRow();
                            newrow.ItemArray = DataTable.Rows[index].ItemArray;
                            DataTable.Rows.RemoveAt(index + 1);
                            DataTable.Rows.InsertAt(newrow, index + 1);

                            // Column 0 is skipped here; UpdateData renumbers it afterwards.
                            DataRow copiedRow = DataTable.Rows[index + 1];
                            for (int col_index = 1; col_index < copiedRow.ItemArray.Length; col_index++)
                            {
                                var colName = DataTable.Columns[col_index].ToString();
                                // The column's model id selects its FormulaDataInfo. A column
                                // absent from DataType throws here, and the catch ends the
                                // command.
                                var modelId = DataType[colName];
                                IEnumerable<FormulaDataInfo> firstFormula = FormulaDataInfos.Where(x => x.Id.ToString() == modelId.ToString());
                                var datavalue = copiedRow.ItemArray[col_index].ToString();
                                // Matches a trailing integer or decimal, so Pump7 yields 7 and
                                // Speed 1.5 yields 1.5. Text such as 1.5 mm matches nothing and
                                // takes the branch below.
                                Regex rx = new Regex(@"\d+(\.\d+)?$");
                                MatchCollection cc = rx.Matches(datavalue);
                                if (cc.Count > 0)
                                {
                                    foreach (var item in cc)
                                    {
                                        var replacedValue = ((System.Text.RegularExpressions.Match)(item)).Groups[0].Value;
                                        // Position where the matched number starts, so only the
                                        // trailing part is replaced: Pump7 becomes Pump8.
                                        var lastIndex = datavalue.LastIndexOf(replacedValue.ToString());
                                        string newvalue;
                                        // Adding 1 as a decimal keeps the fraction and drops
                                        // leading zeros: 1.5 becomes 2.5, and A007 becomes A8.
                                        decimal replacedddvalue = Convert.ToDecimal(replacedValue) + Convert.ToDecimal("1");
                                        replacedValue = replacedddvalue.ToString();
                                        if (firstFormula.Any())
                                        {
                                            var dataType = firstFormula.FirstOrDefault().DataType;
                                            // Bool and String columns get no cap. For the others,
                                            // the cap is InputMaxValue when MaxLimit is a
                                            // Constant, and otherwise the largest value
                                            // DataTypeHelper derives from the integer and decimal
                                            // places.
                                            if (dataType != HmiDataType.Bool && dataType != HmiDataType.String)
                                            {
                                                if (firstFormula.FirstOrDefault().MaxLimit.VariableType == VariableType.Constant)
                                                {
                                                    // The comparison uses >=, so reaching the cap also
                                                    // writes the cap's own text. With InputMaxValue 10,
                                                    // a source of 9 or of 10 both give 10.
                                                    if (Convert.ToDecimal(replacedValue) >= Convert.ToDecimal(firstFormula.FirstOrDefault().InputMaxValue))
                                                    {
                                                        replacedValue = firstFormula.FirstOrDefault().InputMaxValue.ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    object min, max;
                                                    DataTypeHelper.GetMinMaxValue(out min, out max, firstFormula.FirstOrDefault().IntergerPlace, firstFormula.FirstOrDefault().DecimalPlace, firstFormula.FirstOrDefault().DataType);
                                                    max = DataTypeHelper.SetDecimalBit(max, firstFormula.FirstOrDefault().DecimalPlace, firstFormula.FirstOrDefault().DataType);
                                                    if (Convert.ToDecimal(replacedValue) >= Convert.ToDecimal(max))
                                                    {
                                                        replacedValue = max.ToString();
                                                    }
                                                }
                                            }
                                        }
                                        newvalue = datavalue.Substring(0, lastIndex) + replacedValue.ToString();
                                        // String columns are cut back to StringLength after the
                                        // increment. With StringLength 5, Item9 becomes Item10 and
                                        // is then cut to Item1.
                                        if (firstFormula.FirstOrDefault() != null && firstFormula.FirstOrDefault().DataType == HmiDataType.String)
                                        {
                                            if (newvalue.Length > firstFormula.FirstOrDefault().StringLength)
                                            {
                                                newvalue = newvalue.Substring(0, firstFormula.FirstOrDefault().StringLength);
                                            }
                                        }
                                        // The result is written as text, and the column's own type
                                        // converts it on assignment.
                                        DataTable.Rows[index + 1][col_index] = newvalue.ToString();
                                    }
                                }
                                else
                                {
                                    // With no trailing number, string columns get the digit 1
                                    // appended, so Mode becomes Mode1. Columns whose type is
                                    // outside the listed numeric ones are reset to their default.
                                    var type = DataTable.Columns[col_index].DataType;
                                    if (type == typeof(ushort) || type == typeof(UInt32) || type == typeof(int) || type == typeof(double) || type == typeof(UInt16) || type == typeof(UInt64) || type == typeof(long))
                                    {

                                        DataTable.Rows[index + 1][col_index] = Convert.ToInt32(datavalue).ToString() + int.Parse("1").ToString(); //比赋值行数据+1
                                    }
                                    else if (type == typeof(string))
                                    {
                                        DataTable.Rows[index + 1][col_index] = datavalue + "1".ToString(); //比赋值行数据+1
                                    }
                                    else
                                    {
                                        DataTable.Rows[index + 1][col_index] = DataTable.Columns[col_index].DataType.DefaultValue();
                                    }
                                }
                            }
                            // The selection moves to the new copy, one row below the source.
                            if ((index + 1 + 1) >= Convert.ToInt32(DataTable.Rows.Count.ToString()))
                            {
                                DataSelection = DataTable.DefaultView.Cast<DataRowView>().LastOrDefault();
                            }
                            else
                            {
                                DataSelection = DataTable.DefaultView.Cast<DataRowView>().Where(a => a.Row == DataTable.Rows[index + 1]).FirstOrDefault();
                            }
                            UpdateData();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves every row, then closes the dialog with a true result. CancelCommand closes with
        /// false and saves nothing itself.
        /// </summary>
        public void OKCommand()
        {
            AddReciptData();
            this.TryClose(true);
        }

        /// <summary>
        /// Replaces the stored data for FormulaId with the current table. It runs one delete, then
        /// builds an INSERT for each row and each column present in DataType. Example: 3 rows and 4
        /// mapped columns give 12 statements. With no rows, the delete still runs and nothing is
        /// inserted.
        /// </summary>
        private void AddReciptData()
        {
            RecipeFunctionDAL.DelRecipeDataById(FormulaId);
            // RecipeDataModels is reset here and is not filled by this method.
            RecipeDataModels = new List<RecipeDataModel>();
            //序号
            var number = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");
            // Statements are gathered first and passed on together only when there is at least
            // one.
            List<string> sql = new List<string>();
            foreach (DataRow item in DataTable.Rows)
            {
                foreach (DataColumn col in DataTable.Columns)
                {
                    if (DataType.ContainsKey(col.ColumnName))
                    {
                        // RecipeId comes from the RecipeDataItemModels entry with the column's
                        // name when one exists, and from DataType otherwise.
                        var formulaItem = RecipeDataItemModels.FirstOrDefault(x => x.Name == col.ColumnName);
                        var modelId = DataType[col.ColumnName];
                        if (formulaItem != null)
                        {
                            modelId = formulaItem.Id;
                        }
                        int w = 0;
                        // AdressNum is the row's serial, read through the localized serial-number
                        // column header. A value that is not an integer stores 0.
                        int.TryParse(item[number].ToString(), out w);
                        // Text values go through EscapeSqlText, which doubles single quotes; the
                        // serial is written as an int.
                        sql.Add("INSERT INTO RecipeDataInfo(RecipeId,Name,Value,AdressNum,FormulaId) VALUES " + String.Format("('{0}','{1}','{2}','{3}','{4}');", EscapeSqlText(modelId), EscapeSqlText(col.ColumnName), EscapeSqlText(item[col]), w, EscapeSqlText(FormulaId)));
                    }
                }
            }
            // The list goes to OperationRecordDAL.UpdateOperationRecordFullName only when it holds
            // statements, so an empty table ends with the delete alone.
            if (sql.Count > 0)
            {
                OperationRecordDAL.UpdateOperationRecordFullName(sql);
            }
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so it's becomes it''s.
        /// DBNull.Value is not null and gives an empty string through ToString.
        /// </summary>
        static string EscapeSqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Closes with a false result without saving. Rows already stored by an import stay stored.
        /// </summary>
        public void CancelCommand()
        {
            this.TryClose(false);
        }

        /// <summary>
        /// 导入配方
        /// </summary>
        public void ImportCommand()
        {
            // Imports rows from an .xls or .xlsx file in steps. The file must not be locked, its
            // columns must equal the table's in count and order, and every cell must pass checks
            // like those on a cell edit. The user then chooses to replace or append, and the total
            // must stay within MaxCount; only then does ImportExcel read the file again and apply
            // it. Cell errors are collected into one message, while layout problems and exceptions
            // show the column-name message and stop.
            try
            {
                // copyDataTable only describes the expected layout; its rows are never changed.
                // While names are off, the recipe-name column is dropped from it, matching what
                // DataTableToExcel writes in that state.
                DataTable copyDataTable = DataTable.Copy();
                for (int i = 0; i < copyDataTable.Columns.Count; i++)
                {
                    if (i == 1)
                    {
                        if (IsSetRecipeName == false)
                        {
                            string Recipe_Name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                            if (copyDataTable.Columns[i].ToString() == Recipe_Name)
                            {
                                copyDataTable.Columns.Remove(copyDataTable.Columns[i]);
                            }

                        }
                    }
                }
                // The filter offers both formats; the default extension is .xls.
                var fileDialog = FileDialogHelper.OpenFileDialog("*.xls", "excel files|*.xls;*.xlsx");

                //配方数据清空
                bool isClear = false;

                if (fileDialog.ShowDialog() == true)
                {
                    if (!String.IsNullOrEmpty(fileDialog.FileName))
                    {
                        try
                        {
                            // Opening with FileShare.None fails while another program holds the
                            // file open, and the catch then shows the file-in-use message and
                            // stops.
                            string path = fileDialog.FileName;
                            //文件流检测是否被打开
                            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
                            fs.Close();
                        }
                        catch
                        {
                            MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_Maximum_number_The_file_is_occupied_please_check}"));
                            return;
                        }
                        // Reads the first sheet through ExcelToTable. A null result, from an
                        // unreadable file or another extension, throws at the next line and
                        // reaches the outer catch.
                        DataTable excelDataTable = ExcelToDataTable(fileDialog.FileName);//导入excel获得DataTable
                        // The sheet must have exactly as many columns as the expected layout,
                        // counting only headers up to the first empty header cell.
                        if(copyDataTable.Columns.Count != excelDataTable.Columns.Count)
                        {
                            MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.The.column.name.is.incorrect.please.check.the.data}"));
                            return;
                        }
                        // Cell errors from all columns accumulate here, one line each, so the user
                        // sees every problem at once.
                        string errorTip = string.Empty;
                        for (int i = 0; i < copyDataTable.Columns.Count; i++)
                        {
                            try
                            {
                                // Recipe names are checked only while names are on. A blank name
                                // is reported for each row, and the first name longer than 39
                                // characters is reported and ends the name check.
                                if (IsSetRecipeName == true)
                                {
                                    string Recipe_Name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                                    if (i == 1 && copyDataTable.Columns[i].ColumnName == Recipe_Name)
                                    {
                                        var nameRows = excelDataTable.Rows;
                                        for (int j = 0; j < nameRows.Count; j++)
                                        {
                                            string data = nameRows[j][copyDataTable.Columns[i].ColumnName].ToString();
                                            //数据不为空
                                            if (String.IsNullOrEmpty(data))
                                            {
                                                // Errors cite column i+1 and sheet row j+2: columns
                                                // count from 1, and the first data row is sheet row
                                                // 2 because the header is row 1.
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.formula.group.name.in.column.and.row.cannot.be.empty.please.check.the.data}\n"), i + 1, j + 2);
                                            }
                                            else if (data.Length > 39)
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:Thedatain.the.column.and.row.can.support.200.characters.at.most.Please.checkthedata}\n"), i + 1, j + 2, 39);
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Header names must match in order, and the first mismatch stops
                                // the import.
                                if (copyDataTable.Columns[i].ColumnName != excelDataTable.Columns[i].ColumnName)
                                {
                                    MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.The.column.name.is.incorrect.please.check.the.data}"));
                                    return;
                                }
                                // The serial column is never checked, and the name column is
                                // skipped while names are on because it was checked above.
                                if (i < 1) { continue; }
                                if (IsSetRecipeName && i == 1)
                                {
                                    continue;
                                }
                                // The limits come either from the group member, copied onto a
                                // fresh FormulaDataInfo, or from the top-level FormulaDataInfo
                                // with the column's model id.
                                FormulaDataInfo formulaDataModel = FormulaDataInfo.CreateAsChild();
                                var colName = copyDataTable.Columns[i].ColumnName;
                                var modelId = DataType[colName];
                                var formulaItem = RecipeDataItemModels.FirstOrDefault(x => x.Id == modelId);
                                // A model id with no RecipeDataItemModels entry leaves formulaItem
                                // null, which throws here and reaches the per-column catch.
                                if (formulaItem.IsDataGroup)
                                {
                                    var groupForm = FormulaDataInfos.FirstOrDefault(x => x.Id.ToString() == formulaItem.FID);
                                    ReciptGroupDataInfo formulaGroupModel = groupForm.GroupFormulaData.FirstOrDefault(y => y.Id.ToString() == formulaItem.Id);
                                    // If the group has no member with the item's Id, the fresh
                                    // FormulaDataInfo keeps the defaults it got from
                                    // CreateAsChild.
                                    if (formulaGroupModel != null)
                                    {
                                        formulaDataModel.DataType = formulaGroupModel.DataType;
                                        formulaDataModel.IntergerPlace = formulaGroupModel.IntergerPlace;
                                        formulaDataModel.DecimalPlace = formulaGroupModel.DecimalPlace;
                                        formulaDataModel.MaxLimit = formulaGroupModel.MaxLimit;
                                        formulaDataModel.MinLimit = formulaGroupModel.MinLimit;
                                        formulaDataModel.InputMaxValue = formulaGroupModel.InputMaxValue;
                                        formulaDataModel.InputMinValue = formulaGroupModel.InputMinValue;
                                        formulaDataModel.IsNumericalLimit = formulaGroupModel.IsNumericalLimit;
                                        formulaDataModel.MaxLimit.VariableType = formulaGroupModel.MaxLimit.VariableType;
                                        formulaDataModel.MinLimit.VariableType = formulaGroupModel.MinLimit.VariableType;
                                    }
                                }
                                else
                                {
                                    formulaDataModel = FormulaDataInfos.FirstOrDefault(x => x.Id.ToString() == modelId.ToString());
                                }
                                var rows = excelDataTable.Rows;
                                for (int j = 0; j < rows.Count; j++)
                                {
                                    string data = rows[j][copyDataTable.Columns[i].ColumnName].ToString();
                                    // Each cell is checked by the column's data type. Any failure
                                    // appends a line to errorTip and moves on to the next row.
                                    switch (formulaDataModel.DataType)
                                    {
                                        //导入数据范围
                                        case HmiDataType.Single:
                                        case HmiDataType.Double:
                                            object maxvalue = formulaDataModel.InputMaxValue;
                                            object minvalue = formulaDataModel.InputMinValue;
                                            // Without a numerical limit, the range is what the
                                            // integer and decimal places allow. With one,
                                            // InputMinValue and InputMaxValue apply, except that
                                            // each bound whose limit is not a Constant falls back
                                            // to the derived value.
                                            if (formulaDataModel.IsNumericalLimit == false)
                                            {
                                                DataTypeHelper.GetMinMaxValue(out minvalue, out maxvalue, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                maxvalue = DataTypeHelper.SetDecimalBit(maxvalue, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                minvalue = DataTypeHelper.SetDecimalBit(minvalue, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                            }
                                            else
                                            {
                                                object limitMin, limitMax;
                                                //数字规定最大值冲突，进行范围重置
                                                if (formulaDataModel.MaxLimit.VariableType != VariableType.Constant)
                                                {
                                                    DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                    maxvalue = DataTypeHelper.SetDecimalBit(limitMax, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                }
                                                //数字规定最大值冲突，进行范围重置
                                                if (formulaDataModel.MinLimit.VariableType != VariableType.Constant)
                                                {
                                                    DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                    minvalue = DataTypeHelper.SetDecimalBit(limitMin, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                }
                                            }
                                            decimal number;
                                            // Blank cells fail this parse and are reported as not
                                            // numeric.
                                            if (!Decimal.TryParse(data, out number))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The_row_data_can_only_be_numeric_values_please_check_the_data}\n"), i + 1, j + 2);
                                                continue;
                                            }
                                            // Only a point counts as the decimal separator.
                                            // Example: with DecimalPlace 1, 1.25 has 2 fraction
                                            // digits and is rejected; with DecimalPlace 0, even
                                            // 3.0 is rejected.
                                            if (data.Contains("."))
                                            {
                                                if (formulaDataModel.DecimalPlace <= 0)
                                                {
                                                    if (data.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                                    {
                                                        errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The_digit_length_of_the_column_and_row_is_please_check_the_data}\n"), i + 1, j + 2, formulaDataModel.DecimalPlace);
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    if (data.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                                    {
                                                        errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The_digit_length_of_the_column_and_row_is_please_check_the_data}\n"), i + 1, j + 2, formulaDataModel.DecimalPlace);
                                                        continue;
                                                    }
                                                }
                                            }
                                            // Both bounds are inclusive, so a value equal to the
                                            // maximum or the minimum passes.
                                            if (number > Convert.ToDecimal(maxvalue))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.data.in.column.and.row.is.greater.than.the.upperlimitPlease.check.the.data}\n"), i + 1, j + 2, maxvalue);
                                                continue;
                                            }
                                            if (number < Convert.ToDecimal(minvalue))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.data.in.column.and.row.is.greater.than.the.lowerslimitPlease.check.the.data}\n"), i + 1, j + 2, minvalue);
                                                continue;
                                            }
                                            break;

                                        // Integer-like types use the same range and fraction
                                        // checks as Single and Double, so a value such as 5.0 is
                                        // rejected whenever DecimalPlace is 0.
                                        case HmiDataType.Int16:
                                        case HmiDataType.UInt16:
                                        case HmiDataType.Int32:
                                        case HmiDataType.UInt32:
                                        case HmiDataType.Int64:
                                        case HmiDataType.UInt64:
                                        case HmiDataType.BCD16:
                                        case HmiDataType.BCD32:
                                        case HmiDataType.Binary16:
                                        case HmiDataType.Hex16:
                                        case HmiDataType.Hex32:
                                        case HmiDataType.Binary32:
                                            object maxvalueR = formulaDataModel.InputMaxValue;
                                            object minvalueR = formulaDataModel.InputMinValue;
                                            if (formulaDataModel.IsNumericalLimit == false)
                                            {
                                                DataTypeHelper.GetMinMaxValue(out minvalueR, out maxvalueR, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                maxvalueR = DataTypeHelper.SetDecimalBit(maxvalueR, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                minvalueR = DataTypeHelper.SetDecimalBit(minvalueR, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                            }
                                            else
                                            {
                                                object limitMin, limitMax;
                                                //数字规定最大值冲突，进行范围重置
                                                if (formulaDataModel.MaxLimit.VariableType != VariableType.Constant)
                                                {
                                                    DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                    maxvalueR = DataTypeHelper.SetDecimalBit(limitMax, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                }
                                                //数字规定最大值冲突，进行范围重置
                                                if (formulaDataModel.MinLimit.VariableType != VariableType.Constant)
                                                {
                                                    DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                    minvalueR = DataTypeHelper.SetDecimalBit(limitMin, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                                }
                                            }
                                            decimal realNumber;
                                            if (!Decimal.TryParse(data, out realNumber))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.data.of.the.column.and.the.row.can.only.be.numerical.Please.check.the.data}\n"), i + 1, j + 2);
                                                continue;
                                            }
                                            if (data.Contains("."))
                                            {
                                                if (formulaDataModel.DecimalPlace <= 0)
                                                {
                                                    if (data.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                                    {
                                                        errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The_digit_length_of_the_column_and_row_is_please_check_the_data}\n"), i + 1, j + 2, formulaDataModel.DecimalPlace);
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    if (data.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                                    {
                                                        errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The_digit_length_of_the_column_and_row_is_please_check_the_data}\n"), i + 1, j + 2, formulaDataModel.DecimalPlace);
                                                        continue;
                                                    }
                                                }
                                            }
                                            if (realNumber > Convert.ToDecimal(maxvalueR))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.data.in.column.and.row.is.greater.than.the.upperlimitPlease.check.the.data}\n"), i + 1, j + 2, maxvalueR);
                                                continue;
                                            }
                                            if (realNumber < Convert.ToDecimal(minvalueR))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:The.data.in.column.and.row.is.greater.than.the.lowerslimitPlease.check.the.data}\n"), i + 1, j + 2, minvalueR);
                                                continue;
                                            }
                                            break;

                                        // Boolean.TryParse accepts True or False in any letter
                                        // case, so 1, 0 and blank cells are reported.
                                        case HmiDataType.Bool:
                                            bool tof;
                                            if (!Boolean.TryParse(data, out tof))
                                            {
                                                errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:Thedataof.column.and.row.can.only.be.Booltype.please.check.the.data}\n"), i + 1, j + 2);
                                                continue;
                                            }
                                            break;

                                        case HmiDataType.String:
                                            string Recipe_Name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                                            // A String column carrying the recipe-name header is
                                            // limited to 39 characters. Any other String column is
                                            // limited to StringLength, and only when StringLength
                                            // is positive.
                                            if (IsSetRecipeName == true && Recipe_Name == copyDataTable.Columns[i].ColumnName)
                                            {
                                                if (data.Length > 39)
                                                {
                                                    errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:Thedatain.the.column.and.row.can.support.200.characters.at.most.Please.checkthedata}\n"), i + 1, j + 2, 39);
                                                }
                                            }
                                            else
                                            {
                                                if (formulaDataModel.StringLength > 0 && data.Length > formulaDataModel.StringLength)
                                                {
                                                    errorTip += String.Format(FenviDor.Services.Fs.StringParser.Parse("${res:Thedatain.the.column.and.row.can.support.200.characters.at.most.Please.checkthedata}\n"), i + 1, j + 2, formulaDataModel.StringLength);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                // Any exception while checking a column, such as a missing
                                // DataType key or formula definition, shows the column-name
                                // message and stops the import with nothing changed.
                                MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.The.column.name.is.incorrect.please.check.the.data}"));
                                return;
                            }
                        }
                        // Nothing is applied while any cell has failed.
                        if (!string.IsNullOrWhiteSpace(errorTip))
                        {
                            MessageService.Show(errorTip);
                            return;
                        }
                        if (copyDataTable.Rows.Count > 0)
                        {
                            // Asked only when the table already has rows: Yes replaces them, No
                            // appends to them, and Cancel or closing the box stops the import.
                            MessageBoxResult isClearRes = MessageService.Show(
                                                   FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Delete.existing.recipe.data}"),
                                                   FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Attention}"),
                                                   MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                            isClear = isClearRes == MessageBoxResult.Yes;
                            if (isClearRes == MessageBoxResult.Cancel || isClearRes == MessageBoxResult.None)
                            {
                                return;
                            }
                        }
                        //清空原有配方数据
                        if (isClear == true)
                        {
                            // When replacing, the file alone must fit within MaxCount. The table
                            // and the stored rows are cleared only after this check passes.
                            if (excelDataTable.Rows.Count > MaxCount)
                            {
                                string msg = string.Format(StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_added_at_most}"), MaxCount);
                                string Friendly_Tips = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_Friendly_Tips}");
                                MessageService.Show(msg, Friendly_Tips);
                                return;
                            }
                            // Both the table and the stored rows for FormulaId are cleared before
                            // ImportExcel runs, and ImportExcel saves the imported rows through
                            // AddReciptData.
                            DataTable.Rows.Clear();
                            RecipeFunctionDAL.DelRecipeDataById(FormulaId);
                        }
                        //最大限制
                        if (DataTable.Rows.Count + excelDataTable.Rows.Count > MaxCount)
                        {
                            string msg = string.Format(StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_added_at_most}"), MaxCount);
                            string Friendly_Tips = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_can_be_Friendly_Tips}");
                            MessageService.Show(msg, Friendly_Tips);
                            return;
                        }

                        // Reached only after the checks above. When replacing, the table is
                        // already empty, so the combined check reduces to the file's own count.
                        // Example: with MaxCount 10, appending 5 rows to 8 existing ones is
                        // refused before this line.
                        ImportExcel(fileDialog.FileName, isClear);

                    }
                }

            }
            catch (Exception exp)
            {
                // Outer catch: any other exception, such as a null table from ExcelToTable, shows
                // the column-name message.
                MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.The.column.name.is.incorrect.please.check.the.data}"));
            }


        }

        /// <summary>
        /// 导出配方
        /// </summary>
        public void ExportCommand()
        {
            // Writes the whole table to an .xls file chosen in a save dialog, asks before
            // replacing an existing file, then reports the number of exported rows.
            var dialogservice = Caliburn.Micro.IoC.Get<IWindowManager>();
            string exportPath = string.Empty;
            string exportFail = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.OperationRecord.Log.Export.Failed}"); //导出失败
            string doing = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.OperationRecord.Log.Exporting.Please.Wait}"); //正在导出，请稍候

            // Export always uses .xls, so GetWorkbook creates an HSSF workbook.
            string ext = "xls";
            exportPath = ReciptFunctionFileExcel.GetDefaultExportPath("_ReciptFunction_", "." + ext);

            var saveDialog = ReciptFunctionFileExcel.SaveFileDialog(exportPath, "*." + ext, ext + " files|*." + ext, false);
            saveDialog.InitialDirectory = ReciptFunctionFileExcel.GetProjectDirectory();
            if (saveDialog.ShowDialog() == true)
            {
                FileInfo file = new FileInfo(saveDialog.FileName);
                FileInfo[] packageFiles = file.Directory?.GetFiles("*." + ext, SearchOption.TopDirectoryOnly);
                exportPath = saveDialog.FileName;
                // The chosen file is looked for in its own folder by full name, ignoring case.
                if (packageFiles != null && packageFiles.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    // Declining the overwrite shows the export-failed message and writes nothing.
                    if (!FenviDor.Services.Fs.MessageService.AskQuestion(FenviDor.Services.Fs.StringParser.Parse("${res:FileFolder_FileExsit}"), FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    { FenviDor.Services.Fs.MessageService.ShowMessage(exportFail); return; }
                    // Deleting the old file makes GetWorkbook start from an empty workbook, so it
                    // does not load the old one, where a sheet with the same name would already
                    // exist.
                    if (File.Exists(exportPath)) { File.Delete(exportPath); }
                }

                // Exports every table row; while names are off, the name column is left out.
                DataTableToExcel(DataTable, exportPath);

                // The result dialog reports every row as exported and 0 as failed.
                ImportExportMessageBoxViewModel messageModel = new ImportExportMessageBoxViewModel(
                    new List<string>
                        {
                            string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), DataTable.Rows.Count, 0) //导出{0}条数据,失败{1}条
                        }
                    , exportPath, false);

                dialogservice.ShowDialog(messageModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            }
        }

        /// <summary>
        /// Applies a file that has passed its checks. It reads the file again, aligns it with the
        /// table's layout, replaces or appends rows, renumbers and saves at once through
        /// AddReciptData. It then rebinds the grid to a copy of the table whose column types come
        /// from ReciptType.
        /// </summary>
        void ImportExcel(string filePath, bool isClear)
        {
            DataTable redtable = ExcelToDataTable(filePath);//导入excel获得DataTable
            var recipe_name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
            // A file exported while names were off has no name column. An empty string column is
            // inserted at position 1 so the values line up by position with the table.
            if (!redtable.Columns.Contains(recipe_name))
            {
                redtable.Columns.Add(recipe_name, System.Type.GetType("System.String")).SetOrdinal(1);
            }
            // Appending copies each Excel row into the current table by position, so the file's
            // columns must follow the table's order, and the current table stays the working one.
            if (isClear == false)
            {
                foreach (DataRow rowItem in redtable.Rows)
                {
                    DataRow rowTable = DataTable.NewRow();
                    rowTable.ItemArray = rowItem.ItemArray;
                    DataTable.Rows.Add(rowTable);
                }
                redtable = DataTable;
            }
            // When replacing, the Excel table, whose columns all hold text, becomes the working
            // table.
            DataTable = redtable;
            // UpdateData then writes serials 0 to Count-1 over whatever the file held in column 0,
            // and makes column 0 writable again.
            DataTable.Columns[0].ReadOnly = true;
            UpdateData();
            // The import is saved to the database here, before the user presses OK.
            AddReciptData();
            DataTable reciptTable = new DataTable();
            // Clone copies only the schema, so the column types can still change before any rows
            // are added.
            reciptTable = DataTable.Clone();
            foreach (DataColumn columnItem in reciptTable.Columns)
            {
                if (ReciptType.ContainsKey(columnItem.ColumnName))
                {
                    // ReciptType maps a column name to its CLR type, so the grid gets typed
                    // columns again after a text-only import.
                    reciptTable.Columns[columnItem.ColumnName].DataType = ReciptType[columnItem.ColumnName];
                }
            }
            foreach (DataRow rowItem in DataTable.Rows)
            {
                DataRow rowTable = reciptTable.NewRow();
                // Assigning ItemArray converts each text value to the column's type. A value that
                // does not convert throws, and ImportCommand's outer catch handles it.
                rowTable.ItemArray = rowItem.ItemArray;
                reciptTable.Rows.Add(rowTable);
            }
            DataTable = reciptTable;
            // Clearing ItemsSource first forces the grid to regenerate its columns for the new
            // table, which is why the name column's visibility is set again next.
            _view.ReciptFunctionData.ItemsSource = null;
            _view.ReciptFunctionData.ItemsSource = DataTable.DefaultView;
            // isSetRecipeName is read through its field, so no names are generated here.
            if (isSetRecipeName == true)
            {
                _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The one-argument form, which the import uses; it delegates to ExcelToTable.
        /// </summary>
        DataTable ExcelToDataTable(string filePath)
        {
            return ExcelToTable(filePath);
        }
        /// <summary>
        /// Reads a sheet into a DataTable with NPOI. It uses the named sheet, or the first sheet
        /// when sheetName is null or not found. The first row supplies headers when
        /// isFirstRowColumn is true; otherwise columns are named by their index.
        /// </summary>
        DataTable ExcelToDataTable(string fileName, bool isFirstRowColumn = true, string sheetName = null)
        {
            DataTable data = new DataTable();
            IWorkbook workbook = GetWorkbook(fileName);
            ISheet sheet;
            if (sheetName != null)
            {
                sheet = workbook.GetSheet(sheetName);
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(0);
                }
            }
            else
            {
                sheet = workbook.GetSheetAt(0);
            }
            if (sheet != null)
            {
                IRow firstRow = sheet.GetRow(0);
                if (firstRow != null)
                {
                    int cellCount = firstRow.LastCellNum;//一行最后一个cell的编号 即总的列数
                    int startRow;
                    if (isFirstRowColumn)
                    {
                        for (int i = firstRow.FirstCellNum; i < cellCount; ++i)
                        {
                            ICell cell = firstRow.GetCell(i);
                            if (cell != null)
                            {
                                // Header cells are read as text through StringCellValue.
                                string cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    DataColumn column = new DataColumn(cellValue);
                                    data.Columns.Add(column);
                                }
                            }
                        }
                        // Data starts one row after the header; without a header row it starts at
                        // the first row.
                        startRow = sheet.FirstRowNum + 1;
                    }
                    else
                    {
                        for (int i = firstRow.FirstCellNum; i < cellCount; ++i)
                        {
                            DataColumn column = new DataColumn(Convert.ToString(i));
                            data.Columns.Add(column);
                        }
                        startRow = sheet.FirstRowNum;
                    }
                    int rowCount = sheet.LastRowNum;
                    for (int i = startRow; i <= rowCount; ++i)
                    {
                        IRow row = sheet.GetRow(i);
                        if (row != null)
                        {
                            var dataRow = data.NewRow();
                            // Cells are stored by their position j, each as the cell's ToString
                            // text. A missing cell leaves its column empty.
                            for (int j = row.FirstCellNum; j < cellCount; ++j)
                            {
                                if (row.GetCell(j) != null)
                                    dataRow[j] = row.GetCell(j).ToString();
                            }
                            data.Rows.Add(dataRow);
                        }
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Writes dt to path as one sheet: row 0 holds the column names, followed by one row per
        /// table row, with every cell as text. While names are off the name column is left out, and
        /// ImportExcel inserts it again on re-import.
        /// </summary>
        void DataTableToExcel(DataTable dt, string path)
        {
            DataTable copyDataTable = dt.Copy();
            for (int i = 0; i < copyDataTable.Columns.Count; i++)
            {
                if (i == 1)
                {
                    if (IsSetRecipeName == false)
                    {
                        string Recipe_Name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                        if (copyDataTable.Columns[i].ToString() == Recipe_Name)
                        {
                            copyDataTable.Columns.Remove(copyDataTable.Columns[i]);
                        }

                    }
                }
            }
            // GetWorkbook loads path when the file already exists, so the new sheet is added to
            // that workbook. ExportCommand deletes the file first.
            var workbook = GetWorkbook(path);
            //创建表格
            var sheetName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.RecipeFun.data}");
            var sheet = workbook.CreateSheet(sheetName);
            //首行
            var headerRow = sheet.CreateRow(0);
            for (var i = 0; i < copyDataTable.Columns.Count; i++)
            {
                headerRow.CreateCell(i).SetCellValue(copyDataTable.Columns[i].ColumnName);
            }
            //内容
            for (var i = 1; i <= copyDataTable.Rows.Count; i++)
            {
                // Sheet row i holds table row i-1 because row 0 is the header: 3 table rows fill
                // sheet rows 1 to 3.
                var dr = copyDataTable.Rows[i - 1];
                var dataRow = sheet.CreateRow(i);
                for (var j = 0; j < copyDataTable.Columns.Count; j++)
                {
                    // Values are written as strings, so ExcelToTable reads them back through
                    // StringCellValue with their text unchanged.
                    dataRow.CreateCell(j).SetCellValue(dr[j].ToString());
                }
            }
            //写入文件
            var memoryStream = new MemoryStream();
            // The workbook is written to memory first, then copied out with FileMode.Create, which
            // replaces any existing file content.
            workbook.Write(memoryStream);
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var bytes = memoryStream.ToArray();
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Flush();
            }
        }
        /// <summary>
        /// Returns the workbook stored at fileName when the file exists, otherwise a new empty one.
        /// The format follows the extension: XSSF for .xlsx and HSSF for anything else, with a
        /// case-sensitive comparison.
        /// </summary>
        IWorkbook GetWorkbook(string fileName)
        {
            IWorkbook workbook;
            if (File.Exists(fileName))
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    if ((Path.GetExtension(fileName)).Equals(".xlsx"))
                    {
                        workbook = new XSSFWorkbook(fileStream);
                    }
                    else
                    {
                        workbook = new HSSFWorkbook(fileStream);
                    }
                }
            }
            else
            {
                if ((Path.GetExtension(fileName)).Equals(".xlsx"))
                {
                    workbook = new XSSFWorkbook();
                }
                else
                {
                    workbook = new HSSFWorkbook();
                }
            }
            return workbook;
        }
        /// <summary>
        /// Reads the first sheet of an .xls or .xlsx file into a DataTable of text columns. Headers
        /// come from the first row up to the first empty header cell, and data rows are read until
        /// the first row whose read cells are all empty. Other extensions and any exception give
        /// null.
        /// </summary>
        public static DataTable ExcelToTable(string file)
        {
            try
            {
                DataTable dt = new DataTable();

                IWorkbook workbook;
                // The extension is lower-cased, so .XLSX is read as .xlsx here.
                string fileExt = Path.GetExtension(file).ToLower();
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    //XSSFWorkbook 适用XLSX格式，HSSFWorkbook 适用XLS格式
                    if (fileExt == ".xlsx")
                    {
                        workbook = new XSSFWorkbook(fs);
                    }
                    else if (fileExt == ".xls")
                    {
                        workbook = new HSSFWorkbook(fs);
                    }
                    else { workbook = null; }
                    if (workbook == null) { return null; }
                    ISheet sheet = workbook.GetSheetAt(0);

                    IRow headerRow = sheet.GetRow(sheet.FirstRowNum);

                    //验证excel文件中包含的列
                    List<int> columns = new List<int>();
                    // Headers are taken left to right and stop at the first missing or empty one:
                    // headers A, B, blank, D give two columns.
                    for (int i = 0; i < headerRow.LastCellNum; i++)
                    {
                        object obj = GetValueType(file, workbook, headerRow.GetCell(i));
                        if (obj == null || obj.ToString() == string.Empty)
                        {
                            break;
                        }

                        // Header values become column names, so a numeric header becomes its
                        // number's text.
                        dt.Columns.Add(new DataColumn(obj.ToString()));
                        //只获取满足验证的列
                        columns.Add(i);
                    }


                    // Data rows run from the row after the header to the last row.
                    for (int i = (sheet.FirstRowNum + 1); i <= sheet.LastRowNum; i++)
                    {
                        DataRow dataRow = dt.NewRow();
                        bool hasValue = false;
                        // columns holds 0 to k-1, because the header loop stops at the first gap,
                        // so j is also the DataTable column index.
                        foreach (int j in columns)
                        {
                            try
                            {
                                // A missing sheet row makes GetRow return null. The resulting
                                // exception is swallowed and the cell stays empty, so such a row
                                // counts as empty.
                                dataRow[j] = GetValueType(file, workbook, sheet.GetRow(i).GetCell(j));
                                if (dataRow[j] != null && dataRow[j].ToString() != string.Empty)
                                {
                                    hasValue = true;
                                }
                            }
                            catch (Exception exp)
                            {

                            }
                        }
                        // The first row with no values ends the read: filled rows 2 and 3, blank
                        // row 4 and filled row 5 give two data rows.
                        if (!hasValue)
                        {
                            break;
                        }
                        dt.Rows.Add(dataRow);
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                // Any exception gives null rather than a partial table.
                return null;
            }

        }
        /// <summary>
        /// Converts an NPOI cell to a .NET value. It gives null for a missing or blank cell; a
        /// bool, double, string or error code according to the cell type; and the evaluated result
        /// for a formula.
        /// </summary>
        static object GetValueType(string strFileName, IWorkbook workbook, ICell cell)
        {
            if (cell == null)
                return null;
            switch (cell.CellType)
            {
                case CellType.Blank: //BLANK:
                    return null;
                case CellType.Boolean: //BOOLEAN:
                    return cell.BooleanCellValue;
                case CellType.Numeric: //NUMERIC:
                    return cell.NumericCellValue;
                case CellType.String: //STRING:
                    return cell.StringCellValue;
                case CellType.Error: //ERROR:
                    return cell.ErrorCellValue;
                // Formulas are evaluated with the evaluator matching the file's extension. A
                // numeric result gives its number, and any other result gives its StringValue.
                case CellType.Formula: //FORMULA:

                    object obj = null;

                    if (Path.GetExtension(strFileName).ToLower().Trim() == ".xlsx")
                    {
                        XSSFFormulaEvaluator eva = new XSSFFormulaEvaluator(workbook);
                        if (eva.Evaluate(cell).CellType == CellType.Numeric)
                        {
                            obj = eva.Evaluate(cell).NumberValue;
                        }
                        else
                        {
                            obj = eva.Evaluate(cell).StringValue;
                        }

                    }
                    else
                    {
                        HSSFFormulaEvaluator eva = new HSSFFormulaEvaluator(workbook);
                        if (eva.Evaluate(cell).CellType == CellType.Numeric)
                        {
                            obj = eva.Evaluate(cell).NumberValue;
                        }
                        else
                        {
                            obj = eva.Evaluate(cell).StringValue;
                        }

                    }
                    return obj;
                // Any other cell type returns its formula text with a leading equals sign.
                default:
                    return "=" + cell.CellFormula;
            }
        }

        List<DataRowView> alldataSelection;

        /// <summary>
        /// Rows selected in the grid, set by SelChanged. DeleteCommand removes all of them when the
        /// list is not empty.
        /// </summary>
        public List<DataRowView> AllDataSelection
        {
            get { return alldataSelection; }
            set
            {
                alldataSelection = value;
                this.NotifyOfPropertyChange(() => AllDataSelection);
            }
        }
        /// <summary>
        /// Copies the grid's selected items into AllDataSelection. The update is skipped while
        /// MoneDel is set during a delete.
        /// </summary>
        public void SelChanged(object selItems)
        {
            try
            {
                if (!MoneDel)
                {
                    // The list is reset to empty first, so a null selection, or an exception while
                    // copying, leaves it empty rather than stale.
                    AllDataSelection = new List<DataRowView>();
                    if (selItems != null)
                    {
                        IList item = (IList)selItems;
                        List<DataRowView> allitem = new List<DataRowView>();
                        // Every item is cast to DataRowView. Any other item throws, and the catch
                        // swallows the exception.
                        foreach (DataRowView data in item)
                        {
                            allitem.Add(data);
                        }
                        AllDataSelection = allitem;
                    }
                }
            }
            catch (Exception exp)
            {
            }
        }

        /// <summary>
        /// 在视图加载后执行，设置视图原始转台的控件
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            // Applies the name column's visibility once the grid exists, because its columns are
            // generated from the table.
            if (isSetRecipeName == true)
            {
                _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _view.ReciptFunctionData.Columns[1].Visibility = System.Windows.Visibility.Collapsed;
            }
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Creates the view, binds the grid to DataTable.DefaultView with generated columns and
        /// attaches the grid handlers. It sets _view, which most commands and the IsSetRecipeName
        /// setter use.
        /// </summary>
        protected override object CreateView()
        {
            // The window title comes from a localized resource.
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Initialization}");
            _view = new ReciptFunctionDataInitView();
            // Clearing ItemsSource before assigning makes the grid rebuild its columns from the
            // current table.
            _view.ReciptFunctionData.ItemsSource = null;
            _view.ReciptFunctionData.ItemsSource = DataTable.DefaultView;
            _view.ReciptFunctionData.AutoGenerateColumns = true;
            // Keeps the serial column read-only in the table; UpdateData lifts this when it
            // renumbers.
            DataTable.Columns[0].ReadOnly = true;
            // Only a notification: the IsSetRecipeName setter does not run, so no names are
            // generated here.
            this.NotifyOfPropertyChange(() => IsSetRecipeName);
            // Each handler is removed before it is added, so it is attached only once even if
            // CreateView runs again.
            _view.ReciptFunctionData.CellEditEnding -= ReciptFunctionData_CellEditEnding;
            _view.ReciptFunctionData.CellEditEnding += ReciptFunctionData_CellEditEnding;
            _view.ReciptFunctionData.PreviewMouseWheel -= ReciptFunctionData_MouseWheel;
            _view.ReciptFunctionData.PreviewMouseWheel += ReciptFunctionData_MouseWheel;
            _view.ReciptFunctionData.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            _view.ReciptFunctionData.AutoGeneratingColumn -= ReciptFunctionData_AutoGeneratingColumn;
            _view.ReciptFunctionData.AutoGeneratingColumn += ReciptFunctionData_AutoGeneratingColumn;

            // Starts with these buttons enabled; the row-position buttons wait for the first
            // DataSelection change.
            ButtonEnabled = true;
            SetRecipeNameEnabled = true;
            return _view;
        }

        /// <summary>
        /// Column names containing . \ / [ ] ( ) have a meaning in a WPF binding path, so such
        /// columns are bound through the indexer instead. A column named Temp.1 is bound with the
        /// path [Temp.1].
        /// </summary>
        private void ReciptFunctionData_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            string columnName = e.PropertyName;
            if (e.Column is DataGridBoundColumn)
            {
                if (columnName.Contains(".") || columnName.Contains("\\") || columnName.Contains("/") || columnName.Contains("[") || columnName.Contains("]") || columnName.Contains("(") || columnName.Contains(")"))
                {
                    ((DataGridBoundColumn)e.Column).Binding = new Binding("[" + e.PropertyName + "]");
                }
            }
        }

        /// <summary>
        /// Any mouse wheel movement over the grid clears the validation state. The grid and every
        /// column except the serial column become editable, the buttons and OK are enabled again,
        /// and the message is hidden.
        /// </summary>
        private void ReciptFunctionData_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            _view.ReciptFunctionData.IsReadOnly = false;
            for (int i = 1; i < _view.ReciptFunctionData.Columns.Count; i++)
            {
                if (_view.ReciptFunctionData.Columns[i].IsReadOnly == true)
                {
                    _view.ReciptFunctionData.Columns[i].IsReadOnly = false;
                }
            }
            ButtonEnabled = true;
            // OKEnabled true leaves the row-position buttons as they were; the next selection
            // change recomputes them.
            OKEnabled = true;
            SetRecipeNameEnabled = true;
            MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
        }

        /// <summary>
        /// Checks the edited text before it is committed. On failure it shows a message, disables
        /// OK and the row buttons, cancels the edit, locks the grid and every column except the
        /// serial column and the edited one, and colors the editor red. On success it unlocks
        /// everything and enables the buttons again.
        /// </summary>
        private void ReciptFunctionData_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Each edit starts out valid; only the checks below can set OKEnabled false again.
            OKEnabled = true;
            MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
            // Only text columns are checked; other column kinds pass through untouched.
            DataGridTextColumn column = e.Column as DataGridTextColumn;
            if (column != null)
            {
                string columnName = (column.Header).ToString();
                var recipe_Name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
                // Columns absent from DataType skip the checks and take the success path below.
                if (DataType.ContainsKey(columnName))
                {
                    TextBox textBox = e.EditingElement as TextBox;

                    // The recipe-name column: a blank name is an error only while names are on,
                    // and a name longer than 39 characters is cut to its first 39 rather than
                    // rejected.
                    if (recipe_Name == columnName)
                    {

                        if (textBox.Text.Trim().Length == 0 && IsSetRecipeName == true)
                        {
                            Message = string.Format(StringParser.Parse("${res:The_digit_length_Recipe_group_name_cannot_be_empty}"), recipe_Name);
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                            OKEnabled = false;
                        }
                        else if (textBox.Text.Length > 39)
                        {
                            //文本长度限制
                            string text = textBox.Text.ToString();
                            textBox.Text = text.Substring(0, 39);
                        }
                    }
                    else
                    {
                        // The column's limits come from its group member or its top-level
                        // FormulaDataInfo, chosen the same way as in ImportCommand.
                        FormulaDataInfo formulaDataModel = FormulaDataInfo.CreateAsChild();
                        var modelId = DataType[columnName];
                        var colItem = RecipeDataItemModels.FirstOrDefault(x => x.Id == modelId);
                        // colItem is null when the model id has no RecipeDataItemModels entry, and
                        // this line then throws.
                        if (colItem.IsDataGroup)
                        {
                            var groupForm = FormulaDataInfos.FirstOrDefault(x => x.Id.ToString() == colItem.FID);
                            ReciptGroupDataInfo formulaGroupModel = groupForm.GroupFormulaData.FirstOrDefault(y => y.Id.ToString() == colItem.Id);
                            if (formulaGroupModel != null)
                            {
                                formulaDataModel.DataType = formulaGroupModel.DataType;
                                formulaDataModel.IntergerPlace = formulaGroupModel.IntergerPlace;
                                formulaDataModel.DecimalPlace = formulaGroupModel.DecimalPlace;
                                formulaDataModel.MaxLimit = formulaGroupModel.MaxLimit;
                                formulaDataModel.MinLimit = formulaGroupModel.MinLimit;
                                formulaDataModel.InputMaxValue = formulaGroupModel.InputMaxValue;
                                formulaDataModel.InputMinValue = formulaGroupModel.InputMinValue;
                                formulaDataModel.IsNumericalLimit = formulaGroupModel.IsNumericalLimit;
                                formulaDataModel.MaxLimit.VariableType = formulaGroupModel.MaxLimit.VariableType;
                                formulaDataModel.MinLimit.VariableType = formulaGroupModel.MinLimit.VariableType;
                            }
                        }
                        else
                        {
                            formulaDataModel = FormulaDataInfos.FirstOrDefault(x => x.Id.ToString() == modelId.ToString());
                        }
                        switch (formulaDataModel.DataType)
                        {
                            case HmiDataType.Int16:
                            case HmiDataType.UInt16:
                            case HmiDataType.Int32:
                            case HmiDataType.UInt32:
                            case HmiDataType.Int64:
                            case HmiDataType.UInt64:
                            case HmiDataType.Single:
                            case HmiDataType.Double:
                            case HmiDataType.BCD16:
                            case HmiDataType.BCD32:
                            case HmiDataType.Binary16:
                            case HmiDataType.Hex16:
                            case HmiDataType.Hex32:
                            case HmiDataType.Binary32:
                                // These try blocks only test whether each bound converts to
                                // decimal; a bound that does not convert is replaced by 0.
                                object maxvalue = formulaDataModel.InputMaxValue;
                                object minvalue = formulaDataModel.InputMinValue;
                                try
                                {
                                    Convert.ToDecimal(maxvalue).ToString();
                                }
                                catch (Exception exp)
                                {
                                    maxvalue = 0;
                                }
                                try
                                {
                                    Convert.ToDecimal(minvalue).ToString();
                                }
                                catch (Exception mexp)
                                {
                                    minvalue = 0;
                                }
                                // Same bound selection as in ImportCommand. The bounds are derived
                                // from the integer and decimal places when there is no numerical
                                // limit. Otherwise they are InputMinValue and InputMaxValue, each
                                // replaced by the derived bound when its limit is not a Constant.
                                if (!formulaDataModel.IsNumericalLimit)
                                {
                                    DataTypeHelper.GetMinMaxValue(out minvalue, out maxvalue, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                    maxvalue = DataTypeHelper.SetDecimalBit(maxvalue, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                    minvalue = DataTypeHelper.SetDecimalBit(minvalue, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                }
                                else
                                {
                                    object limitMin, limitMax;
                                    //数字规定最大值冲突，进行范围重置
                                    if (formulaDataModel.MaxLimit.VariableType != VariableType.Constant)
                                    {
                                        DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                        maxvalue = DataTypeHelper.SetDecimalBit(limitMax, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                    }
                                    //数字规定最大值冲突，进行范围重置
                                    if (formulaDataModel.MinLimit.VariableType != VariableType.Constant)
                                    {
                                        DataTypeHelper.GetMinMaxValue(out limitMin, out limitMax, formulaDataModel.IntergerPlace, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                        minvalue = DataTypeHelper.SetDecimalBit(limitMin, formulaDataModel.DecimalPlace, formulaDataModel.DataType);
                                    }
                                }

                                decimal number;
                                // Text that is not a number, blank text included, is rejected for
                                // every numeric type.
                                if (!Decimal.TryParse(textBox.Text, out number))
                                {
                                    Message = string.Format(StringParser.Parse("${res:The.data.entered.by.column.name.is.incorrect.Please.re.enter}"),
                                        columnName, textBox.Text);
                                    OKEnabled = false;
                                    MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                    break;
                                }
                                if (textBox.Text.Contains("."))
                                {
                                    // With DecimalPlace 0, Single and Double reject any digits after
                                    // the point. Integer types reject any value that contains a
                                    // point.
                                    if (formulaDataModel.DecimalPlace <= 0)
                                    {
                                        //小数设置为0时，只能输入整型，不能输入小数变量值
                                        if (formulaDataModel.DataType == HmiDataType.Single || formulaDataModel.DataType == HmiDataType.Double)
                                        {
                                            if (textBox.Text.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                            {
                                                //小数位数大于规定的限制， 异常
                                                Message = string.Format(StringParser.Parse("${res:Column.data.decimal.place.length.is.please.re-enter}"),
                                                    columnName, number, formulaDataModel.DecimalPlace);
                                                OKEnabled = false;
                                                MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                                break;
                                            }
                                        }
                                        else //整型： 不能输入小数变量值
                                        {
                                            Message = string.Format(StringParser.Parse("${res:Column_data.can.only.use.integers.please.re_enter}"),
                                                columnName, number);
                                            OKEnabled = false;
                                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                            break;
                                        }
                                    }
                                    else //小数设定不为0时
                                    {
                                        // With DecimalPlace set above 0, integer and floating
                                        // types alike accept up to that many fraction digits: with
                                        // 2, 1.25 passes and 1.255 is rejected.
                                        if (textBox.Text.Split('.')[1].Length > formulaDataModel.DecimalPlace)
                                        {
                                            Message = string.Format(StringParser.Parse("${res:Column.data.decimal.place.length.is.please.re-enter}"),
                                                columnName, number, formulaDataModel.DecimalPlace);
                                            OKEnabled = false;
                                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                            break;
                                        }
                                    }
                                }
                                // Both bounds are inclusive; the message reports the bound that
                                // was crossed.
                                if (number > Convert.ToDecimal(maxvalue))
                                {
                                    decimal maxvalueTip = Convert.ToDecimal(maxvalue);
                                    Message = string.Format(StringParser.Parse("${res:Column.data.is.greater.than.the.upper.limit.which.is.Please.re-enter}"),
                                        columnName, number, maxvalueTip);
                                    OKEnabled = false;
                                    MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                    break;
                                }
                                else if (number < Convert.ToDecimal(minvalue))
                                {
                                    Message = string.Format(StringParser.Parse("${res:Column.data.is.less.than.the.lower.limit.which.is.Please.re-enter}"),
                                        columnName, number, minvalue);
                                    MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                    OKEnabled = false;
                                    break;
                                }
                                break;

                            case HmiDataType.Bool:
                                bool tof;
                                // Boolean.TryParse accepts True and False in any letter case, so 1
                                // and 0 are rejected.
                                if (!Boolean.TryParse(textBox.Text, out tof))
                                {
                                    Message = string.Format(StringParser.Parse("${res:Column.data.can.only.be.Bool.type.please.re-enter}"),
                                        columnName, textBox.Text);
                                    MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                    OKEnabled = false;
                                    break;
                                }

                                break;

                            case HmiDataType.String:
                                // Any text longer than StringLength is rejected.
                                if (textBox.Text.Length > formulaDataModel.StringLength)
                                {
                                    Message = string.Format(StringParser.Parse("${res:Column.data.can.be.input.up.to.200.characters.please.re-enter}"),
                                        columnName, textBox.Text, formulaDataModel.StringLength);
                                    MessageVisibility = System.Windows.Visibility.Visible.ToString();
                                    OKEnabled = false;
                                }
                                break;
                        }
                    }
                }

                // On failure, e.Cancel keeps the cell in edit mode with the rejected text. The
                // locks below leave only that column open until the value is corrected or the
                // mouse wheel clears the state.
                if (OKEnabled == false)
                {
                    e.Cancel = true;
                    for (int i = 1; i < _view.ReciptFunctionData.Columns.Count; i++)
                    {
                        if (_view.ReciptFunctionData.Columns[i].Header.ToString() != columnName.ToString())
                        {
                            _view.ReciptFunctionData.Columns[i].IsReadOnly = true;
                        }
                    }
                    _view.ReciptFunctionData.IsReadOnly = true;
                    (e.EditingElement as TextBox).Background = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    // On success, every column except the serial column becomes editable again and
                    // the red background is removed.
                    _view.ReciptFunctionData.IsReadOnly = false;
                    for (int i = 1; i < _view.ReciptFunctionData.Columns.Count; i++)
                    {
                        _view.ReciptFunctionData.Columns[i].IsReadOnly = false;

                    }
                    (e.EditingElement as TextBox).Background = null;
                    ButtonEnabled = true;
                    SetRecipeNameEnabled = true;
                }
                this.NotifyOfPropertyChange(() => OKEnabled);
                this.NotifyOfPropertyChange(() => MessageVisibility);
                this.NotifyOfPropertyChange(() => SetRecipeNameEnabled);
            }

        }

        /// <summary>
        /// Passes the locating request straight to the ScreenBase implementation.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            return base.Locate(locatingContext, token, errorCallback);
        }
    }
}
