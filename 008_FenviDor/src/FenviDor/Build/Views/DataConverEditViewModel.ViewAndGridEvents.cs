/*
 * Builds the recipe data edit view, hooks its data grid events, and fills three display strings
 * describing whichever grid column the user is on. When the current cell changes, the column
 * header and the table name select a recipe data type entry, whose type, size and limits become
 * the type, integer/decimal or length, and max/min texts. The mouse wheel handler lifts read-only
 * settings only while OKEnabled is true and otherwise swallows the wheel.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.Hmi;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Common;
using System.Xml.Serialization;
using ICSharpCode.Core;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// A new view is built on every call; removing each handler before adding it keeps exactly
        /// one subscription per event on the grid.
        /// </summary>
        public override object GetView(object context = null)
        {
            editView = new DataConverEditView();

            editView.RecipeDataDataGrid.CurrentCellChanged -= OnCurrentCellChanged;
            editView.RecipeDataDataGrid.CurrentCellChanged += OnCurrentCellChanged;

            editView.RecipeDataDataGrid.CellEditEnding -= OnCellEditEnding;
            editView.RecipeDataDataGrid.CellEditEnding += OnCellEditEnding;

            editView.RecipeDataDataGrid.PreviewMouseWheel -= OnDataGridMouseWheel;
            editView.RecipeDataDataGrid.PreviewMouseWheel += OnDataGridMouseWheel;

            return editView;
        }

        void OnDataGridMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The grid is made editable before the OKEnabled check, so it stays editable even when
            // the wheel event is then swallowed.
            editView.RecipeDataDataGrid.IsReadOnly = false;

            if (OKEnabled == false)
            {
                // Marking the event handled stops the grid from scrolling while OK is disabled.
                e.Handled = true;
                return;
            }

            // The loop starts at index 1, so the first column keeps its own read-only setting.
            for (int i = 1; i < editView.RecipeDataDataGrid.Columns.Count; i++)
            {
                if (editView.RecipeDataDataGrid.Columns[i].IsReadOnly)
                {
                    editView.RecipeDataDataGrid.Columns[i].IsReadOnly = false;
                }
            }
        }

        void OnCurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg == null)
            {
                return;
            }

            DataGridCellInfo currentCell = dg.CurrentCell;

            DataGridColumn column = currentCell.Column;
            // The current cell can have no column, for example when the grid has no current cell,
            // so nothing is updated then.
            if (column == null)
            {
                return;
            }

            var filter = new FormulaIndexHeaderFilter();
            filter.Header = column.Header.ToString();
            filter.index = RecipeDataTable.TableName;

            // Only the first entry matching both header text and table name is used; with no match
            // the three display strings keep their previous values.
            RecipeDataTypeInfo itemSource = RecipeDataType.FirstOrDefault(filter.Matches2);
            if (itemSource == null)
            {
                return;
            }

            // String and Bool columns have no computed numeric range, so they return early with
            // fixed or length-based texts.
            if (GetDataType(itemSource) == DataType.String || GetDataType(itemSource) == DataType.Bool)
            {
                DataTypeCountent = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.DataType}") + "='" + GetDataType(itemSource).ToString() + "'";

                MaxMinValueCountent = "";

                if (GetDataType(itemSource) == DataType.Bool)
                {
                    IntergerDecimalCountent = StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Integer}") + "='1'," + StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Decimal}") + " = '0' ";

                    MaxMinValueCountent = StringParser.Parse("${res:Maximumupper.limit.of.formula.function}") + "='1'," + StringParser.Parse("${res:Minimum.lower.limit.of.formula.function}") + "='0'";
                }
                else
                {
                    // The shown length is twice GetStringLength, so a value of 10 displays as 20.
                    IntergerDecimalCountent = string.Format(StringParser.Parse("${res:Formula.Character.Length}"), GetStringLength(itemSource) * 2);
                }

                return;
            }

            object minvalue;
            object maxvalue;
            // Default limits come from the integer places, decimal places and type, then are
            // formatted to the decimal places.
            DataTypeHelper.GetMinMaxValue(out minvalue, out maxvalue, GetIntegerPlace(itemSource), GetDecimalPlace(itemSource), GetDataType(itemSource));

            string min = (string)SetDecimalBit(minvalue, GetDecimalPlace(itemSource), GetDataType(itemSource));
            string max = (string)SetDecimalBit(maxvalue, GetDecimalPlace(itemSource), GetDataType(itemSource));

            // With numerical limits enabled, a constant maximum or minimum replaces the default
            // one independently of the other.
            if (IsNumericalLimit(itemSource))
            {
                if (IsMaxConstant(itemSource))
                {
                    max = (string)GetMaxLimit(itemSource);
                }

                if (IsMinConstant(itemSource))
                {
                    min = (string)GetMinLimit(itemSource);
                }
            }

            DataTypeCountent = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.DataType}") + "='" + GetDataType(itemSource).ToString() + "'";

            // With 5 integer and 2 decimal places this reads like Integer='5',Decimal = '2' using
            // the localized labels.
            IntergerDecimalCountent = string.Format("{0}='{1}',{2} = '{3}' ", StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Integer}"), GetIntegerPlace(itemSource), StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.HistoryDataNormalView.Decimal}"), GetDecimalPlace(itemSource));

            MaxMinValueCountent = StringParser.Parse("${res:Maximumupper.limit.of.formula.function}") + "='" + max + "'," + StringParser.Parse("${res:Minimum.lower.limit.of.formula.function}") + "='" + min + "'";
        }
    }
}
