/*
 * Validates one cell edit in the recipe data grid when the grid reports that the edit is ending,
 * and either commits the typed text into RecipeDataTable or cancels the edit and keeps the user on
 * the cell. The edited column's header and the selected row are used to find the column's
 * RecipeDataTypeInfo, and its data type picks the rule: a byte cap for strings, only 0 or 1 for
 * booleans, and parse, decimal-place and range checks for numbers. Message, MessageVisibility and
 * OKEnabled carry the result to the view, and OKEnabled decides whether the value is written back.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Common;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Caliburn.Micro.Screen
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateCellEdit(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Clearing the message and re-enabling OK first means an earlier failed edit leaves no
            // error behind, and every later check can only turn OKEnabled off.
            Message = "";
            OKEnabled = true;
            MessageVisibility = System.Windows.Visibility.Collapsed.ToString();
            DataGridTextColumn dataGridTextColumn = GetEditColumn(e) as DataGridTextColumn;
            // Edits in columns that are not text columns return here with that cleared state and
            // nothing written.
            if (dataGridTextColumn == null)
                return;
            CellContext context = new CellContext();
            context.all = this;
            // The context carries the header so MatchesTableAndHeader can pick this column's type
            // info, and the same header later names the DataColumn that receives the value.
            context.Header = GetColumnHeader(dataGridTextColumn).ToString();
            TextBox textBox = GetEditingElement(e) as TextBox;
            GetRowValue(GetRow(DataSelection), 0);
            // The data row is found by matching it against the current selection, and its position
            // in the Rows collection is kept so the commit at the end can write through GetRowAt.
            DataRow row = RecipeDataTable.AsEnumerable().FirstOrDefault(MatchesSelectedRow);
            int rowIndex = GetRowIndex(GetRows(RecipeDataTable), row);
            // Without a matching row there is nothing to validate or write, so the edit ends with
            // OK left enabled.
            if (row == null)
                return;
            RecipeDataTypeInfo recipeDataTypeInfo = RecipeDataType.FirstOrDefault(context.MatchesTableAndHeader);
            string name = (string)ParseResourceString("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");

            // The recipe name column has no type info, and its text is limited only by its encoded
            // byte length rather than rejected.
            if (recipeDataTypeInfo == null && StringEquals(context.Header, name))
            {
                // Text over 40 bytes is encoded, its first 40 bytes are copied into a fresh buffer
                // and decoded back, so a 50-byte name is cut to its first 40 bytes and OK stays
                // enabled.
                if (GetByteCount2(GetDefaultEncoding(), GetText(textBox)) > 40)
                {
                    object bytes = EncodeToBytes(GetDefaultEncoding(), GetText(textBox));
                    byte[] truncated = new byte[40];
                    CopyArray(bytes, truncated, 40);
                    string text = (string)DecodeBytes(GetDefaultEncoding(), truncated);
                    SetText(textBox, text);
                }
            }
            else
            {
                FenviDor.Hmi.DataType dataType = GetDataType(recipeDataTypeInfo);
                switch (dataType)
                {
                    case FenviDor.Hmi.DataType.String:
                        // The limit is twice the configured string length in bytes, so a length of
                        // 10 admits 20 encoded bytes, and longer text fails with that doubled
                        // figure shown in the message.
                        if (GetByteCount2(GetDefaultEncoding(), GetText(textBox)) > GetStringLength(recipeDataTypeInfo) * 2)
                        {
                            Message = (string)FormatFour(ParseResourceString("${res:Column.data.can.be.input.up.to.200.characters.please.re-enter}"), context.Header, GetText(textBox), GetStringLength(recipeDataTypeInfo) * 2);
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                            OKEnabled = false;
                        }
                        break;
                    case FenviDor.Hmi.DataType.Bool:
                        // Booleans accept only the exact texts "0" and "1", so anything else,
                        // including "true" or " 1", fails.
                        if (!StringEquals(GetText(textBox), "0") && !StringEquals(GetText(textBox), "1"))
                        {
                            Message = (string)FormatFour("列{0}数据只能输入0和1，请重新输入", context.Header, GetText(textBox), GetStringLength(recipeDataTypeInfo));
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                            OKEnabled = false;
                        }
                        break;
                    default:
                        object maxValue = GetMaxLimit(recipeDataTypeInfo);
                        object minValue = GetMinLimit(recipeDataTypeInfo);
                        try
                        {
                            // Each limit is converted to a decimal only to see whether the
                            // conversion throws, and a limit that throws is replaced by 0, so an
                            // upper limit of "abc" becomes 0.
                            ToDecimalValue(maxValue);
                        }
                        catch (Exception)
                        {
                            maxValue = 0;
                        }
                        try
                        {
                            ToDecimalValue(minValue);
                        }
                        catch (Exception)
                        {
                            minValue = 0;
                        }
                        object rangeMin;
                        object rangeMax;
                        // With numeric limits on, a limit whose constant flag is false is replaced
                        // by the range the type allows for its integer and decimal places, while a
                        // constant limit keeps its configured value.
                        if (GetIsNumericalLimit(recipeDataTypeInfo))
                        {
                            if (!GetMaxIsConstant(recipeDataTypeInfo))
                            {
                                DataTypeHelper.GetMinMaxValue(out rangeMin, out rangeMax, GetIntegerPlace(recipeDataTypeInfo), GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                                rangeMax = SetDecimalBit(rangeMax, GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                                maxValue = rangeMax;
                            }
                            if (!GetMinIsConstant(recipeDataTypeInfo))
                            {
                                DataTypeHelper.GetMinMaxValue(out rangeMin, out rangeMax, GetIntegerPlace(recipeDataTypeInfo), GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                                rangeMin = SetDecimalBit(rangeMin, GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                                minValue = rangeMin;
                            }
                        }
                        else
                        {
                            // Without numeric limits, both bounds come from that type range and
                            // the configured ones are ignored.
                            DataTypeHelper.GetMinMaxValue(out rangeMin, out rangeMax, GetIntegerPlace(recipeDataTypeInfo), GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                            rangeMax = SetDecimalBit(rangeMax, GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                            maxValue = rangeMax;
                            rangeMin = SetDecimalBit(rangeMin, GetDecimalPlace(recipeDataTypeInfo), GetDataType(recipeDataTypeInfo));
                            minValue = rangeMin;
                        }

                        decimal value;
                        // Text that does not parse as a decimal fails at once, and break skips the
                        // remaining numeric checks.
                        if (!decimal.TryParse((string)GetText(textBox), out value))
                        {
                            Message = (string)FormatThree(ParseResourceString("${res:The.data.entered.by.column.name.is.incorrect.Please.re.enter}"), context.Header, GetText(textBox));
                            OKEnabled = false;
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                            break;
                        }
                        // The text box is rewritten with the parsed value's string form, so the
                        // checks below and the value committed later use that form rather than the
                        // raw input.
                        SetText(textBox, value.ToString());
                        // The checks run in order and only the first failure sets the message:
                        // integer-only, then decimal places, then upper limit, then lower limit.
                        bool hasDecimalPoint = StringContains(GetText(textBox), ".");
                        // A decimal point is an error only when the type has no decimal places and
                        // is neither Float nor Double.
                        if (hasDecimalPoint && GetDecimalPlace(recipeDataTypeInfo) <= 0
                            && GetDataType(recipeDataTypeInfo) != FenviDor.Hmi.DataType.Float
                            && GetDataType(recipeDataTypeInfo) != FenviDor.Hmi.DataType.Double)
                        {
                            Message = (string)FormatThree(ParseResourceString("${res:Column_data.can.only.use.integers.please.re_enter}"), context.Header, value);
                            OKEnabled = false;
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                        }
                        else if (hasDecimalPoint && GetTextLength(((string[])SplitString(GetText(textBox), new char[] { '.' }))[1]) > GetDecimalPlace(recipeDataTypeInfo))
                        {
                            // The digits after the first point are counted against the decimal
                            // places, so "12.345" with two places has three such digits and fails
                            // here.
                            Message = (string)FormatFour(ParseResourceString("${res:Column.data.decimal.place.length.is.please.re-enter}"), context.Header, value, GetDecimalPlace(recipeDataTypeInfo));
                            OKEnabled = false;
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                        }
                        else if (IsGreater(value, ToDecimalValue(maxValue)))
                        {
                            // This is reached only when the decimal checks passed, and the limit
                            // compared is the one chosen above: the configured value, the 0
                            // fallback or the type range.
                            decimal upperLimit = ToDecimalValue(maxValue);
                            Message = (string)FormatFour(ParseResourceString("${res:Column.data.is.greater.than.the.upper.limit.which.is.Please.re-enter}"), context.Header, value, upperLimit);
                            OKEnabled = false;
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                        }
                        else if (IsLess(value, ToDecimalValue(minValue)))
                        {
                            Message = (string)FormatFour(ParseResourceString("${res:Column.data.is.less.than.the.lower.limit.which.is.Please.re-enter}"), context.Header, value, minValue);
                            MessageVisibility = System.Windows.Visibility.Visible.ToString();
                            OKEnabled = false;
                        }
                        break;
                }
            }

            if (OKEnabled)
            {
                // On success the grid and each column from index 1 onward are made editable again,
                // which undoes any lock left by an earlier failed edit.
                SetGridReadOnly(editView.RecipeDataDataGrid, false);
                for (int index = 1; index < GetColumnCount(editView.RecipeDataDataGrid.Columns); index++)
                {
                    SetColumnReadOnly(editView.RecipeDataDataGrid.Columns[index], false);
                }
                // The text is written into the DataColumn named by the edited header at the row
                // position found earlier, so the header must match a column name in
                // RecipeDataTable.
                DataColumn dataColumn = (DataColumn)GetColumnByName(GetColumns(RecipeDataTable), context.Header);
                SetRowValueByColumn(GetRowAt(GetRows(RecipeDataTable), rowIndex), dataColumn, GetText(textBox));
            }
            else
            {
                // Cancelling the edit and locking every other column keeps the user on this cell
                // until it holds a valid value; the red background marks it.
                SetCancelEdit(e, true);
                // Column 0 is skipped, and the edited column itself stays editable because it is
                // matched by its header text.
                for (int index = 1; index < GetColumnCount(editView.RecipeDataDataGrid.Columns); index++)
                {
                    if (StringNotEquals(GetColumnHeader(editView.RecipeDataDataGrid.Columns[index]).ToString(), context.Header.ToString()))
                    {
                        SetColumnReadOnly(editView.RecipeDataDataGrid.Columns[index], true);
                    }
                }
                // The grid as a whole stays editable so the user can still correct the cell that
                // failed.
                SetGridReadOnly(editView.RecipeDataDataGrid, false);
                SetBackground(textBox, new SolidColorBrush(GetRedColor()));
            }
        }
    }
}
