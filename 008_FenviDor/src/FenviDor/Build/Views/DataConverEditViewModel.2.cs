/*
 * Builds the recipe data conversion edit screen, hooks the grid events when the view is created,
 * and fills three text properties that describe the column under the current cell. GetView creates
 * a new view on each call and keeps it in editView, which the handlers use to reach the grid. When
 * the current cell moves, the column header and the table name select an entry in RecipeDataType.
 * That entry's type, digit counts and limits, with localized labels, become DataTypeCountent,
 * IntergerDecimalCountent and MaxMinValueCountent. How the mouse wheel acts depends on OKEnabled.
 */
using Caliburn.Micro;
using FenviDor.Build.DataConverEdit;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.HMI.Formula;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        public DataConverEditViewModel()
        {
            RecipeDataSet = new DataSet();
            RecipeDataTable = new DataTable();
            RecipeDrop = new List<DataConverFormulaInfo>();
            DataConverFormulaInfo = new DataConverFormulaInfo();
            Message = "";
            OKEnabled = true;
            #region 条件显示
            MessageVisibility = Visibility.Collapsed.ToString();//默认不显示   
            #endregion
            // The window title comes from a resource key, so it follows the current language.
            DisplayName = (string)ParseResourceString("${res:Formula.Please.data.conversion}");
            RecipeNameVisibile = Visibility.Collapsed.ToString(); 

        }
        public override object GetView(object context = null)
        {
            editView = new DataConverEditView();
            // Each handler is removed before it is added, so a grid holds at most one subscription
            // to each handler.
            editView.RecipeDataDataGrid.CurrentCellChanged -= new EventHandler<EventArgs>(OnCurrentCellChanged);
            editView.RecipeDataDataGrid.CurrentCellChanged += new EventHandler<EventArgs>(OnCurrentCellChanged);
            editView.RecipeDataDataGrid.CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(ValidateCellEdit);
            editView.RecipeDataDataGrid.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(ValidateCellEdit);
            editView.RecipeDataDataGrid.PreviewMouseWheel -= new MouseWheelEventHandler(OnGridMouseWheel);
            editView.RecipeDataDataGrid.PreviewMouseWheel += new MouseWheelEventHandler(OnGridMouseWheel);
            
            return editView;
        }

        private void OnGridMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The grid itself becomes editable on every wheel event, whatever OKEnabled is.
            editView.RecipeDataDataGrid.IsReadOnly = false;
            if (OKEnabled)
            {
                // The loop starts at 1, so the first column keeps its read-only setting.
                for (int i = 1; i < editView.RecipeDataDataGrid.Columns.Count; i++)
                {
                    if (editView.RecipeDataDataGrid.Columns[i].IsReadOnly)
                    {
                        editView.RecipeDataDataGrid.Columns[i].IsReadOnly = false;
                    }
                }
            }
            else
            {
                // Marking the preview event handled stops the wheel from scrolling the grid while
                // OK is disabled.
                e.Handled = true;
            }
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            DataGridColumn dataGridColumn = null;
            DataGrid thisdataGrid = sender as DataGrid;
            if (sender is DataGrid)
            {
                //获取点击的CellInfo对象
                DataGridCellInfo currentInfo = thisdataGrid.CurrentCell;
                //获取用户选定的单元格
                dataGridColumn = currentInfo.Column;//对应的列

            }
            // The column stays null when the sender is not a DataGrid or no cell is current, and
            // then the texts are left unchanged.
            if (dataGridColumn == null)
            {
                return;
            }
            //声明一个绑定类
            ColumnDataMatcher bindComData = new ColumnDataMatcher();
            bindComData.Header = dataGridColumn.Header.ToString();//给绑定类字段Header赋值
            bindComData.index = RecipeDataTable.TableName;
            //查找类型等于查找的类型的首位元素
            RecipeDataTypeInfo item = RecipeDataType.FirstOrDefault(new Func<RecipeDataTypeInfo, bool>(bindComData.MatchesIndexAndHeader));
            if (item == null)
            {
                return;
            }
            // String and Bit have no numeric range, so they get their own text and return before
            // the min/max calculation.
            if (GetDataType(item) == DataType.String || GetDataType(item) == DataType.Bit)
            {
                string dataTypeText = (string)ParseResourceString("${res:FenviDor.HMIControls.AddressLabel.DataType}");
                DataTypeCountent = string.Concat(dataTypeText, "='", GetDataType(item).ToString(), "'");
                IntergerDecimalCountent = "";
                MaxMinValueCountent = "";
                if (GetDataType(item) == DataType.Bit)
                {
                    string integerText = (string)ParseResourceString("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Integer}");
                    string decimalText = (string)ParseResourceString("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Decimal}");
                    // A bit is shown as one integer digit with no decimals and a range of 0 to 1.
                    IntergerDecimalCountent = string.Concat(integerText, "='1',", decimalText, " = '0' ");
                    string bigData = (string)ParseResourceString("${res:Maximumupper.limit.of.formula.function}");
                    string smallData = (string)ParseResourceString("${res:Minimum.lower.limit.of.formula.function}");
                    MaxMinValueCountent = string.Concat(bigData, "='1',", smallData, "='0'");
                }
                else
                {
                    // The stated length is twice the stored string length, so a length of 5 is
                    // shown as 10 in the resource template. The range text stays empty for
                    // strings.
                    string numMaxlimit = string.Format((string)ParseResourceString("${res:Formula.Character.Length}"), GetStringLength(item) * 2);
                    IntergerDecimalCountent = numMaxlimit ?? "";
                }
                return;
            }

            object minValue;
            object maxValue;
            // The numeric range comes from the integer places, decimal places and type, and is
            // then formatted to the decimal places.
            DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, GetIntegerPlace(item), GetDecimalPlace(item), GetDataType(item));
            string minText = (string)SetDecimalBit(minValue, GetDecimalPlace(item), GetDataType(item));
            string maxText = (string)SetDecimalBit(maxValue, GetDecimalPlace(item), GetDataType(item));
            maxText = maxText.ToString();
            minText = minText.ToString();
            // Each constant limit replaces its computed bound on its own. If only the maximum is
            // constant, the minimum keeps the computed value.
            if (GetIsNumericalLimit(item))
            {
                if (GetMaxIsConstant(item))
                {
                    maxText = (string)GetMaxLimit(item);
                }
                if (GetMinIsConstant(item))
                {
                    minText = (string)GetMinLimit(item);
                }
            }
            string typeText = (string)ParseResourceString("${res:FenviDor.HMIControls.AddressLabel.DataType}");
            DataTypeCountent = string.Concat(typeText, "='", GetDataType(item).ToString(), "'");
            string integerName = (string)ParseResourceString("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Integer}");
            string decimalName = (string)ParseResourceString("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Decimal}");
            // With 3 integer places and 2 decimal places this gives Integer='3',Decimal = '2'
            // followed by a space, using the localized names.
            IntergerDecimalCountent = string.Format("{0}='{1}',{2} = '{3}' ", new object[] { integerName, GetIntegerPlace(item), decimalName, GetDecimalPlace(item) });
            string maxName = (string)ParseResourceString("${res:Maximumupper.limit.of.formula.function}");
            string minName = (string)ParseResourceString("${res:Minimum.lower.limit.of.formula.function}");
            // The maximum is listed before the minimum, each quoted, for example
            // Max='999.99',Min='-999.99' with localized labels.
            MaxMinValueCountent = string.Concat(new string[] { maxName, "='", maxText, "',", minName, "='", minText, "'" });
        }
    }
}
