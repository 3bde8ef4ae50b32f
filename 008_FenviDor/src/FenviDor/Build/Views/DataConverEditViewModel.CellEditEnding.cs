/*
 * Validates a value typed into a recipe grid cell when its edit ends, then either writes it into
 * the backing data table or blocks the edit. The column header is the key: it picks the recipe
 * data type whose limits and format rules apply, and it names the table column that receives the
 * value. The Name column has no data type and is only cut to 40 bytes. A failed check sets
 * Message, MessageVisibility and OKEnabled, cancels the edit, and locks the other columns so the
 * user must correct this cell first.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using FenviDor.Hmi.Common;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using ICSharpCode.Core;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
        /// <summary>
        /// Starts by clearing the message and re-enabling OK. Each later check that fails sets all
        /// three again, so OKEnabled at the end tells whether the value passed.
        /// </summary>
        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            Message = "";
            OKEnabled = true;
            MessageVisibility = Visibility.Collapsed.ToString();

            // Only text columns are checked. Any other column type leaves the edit to the grid's
            // default handling.
            DataGridTextColumn column = e.Column as DataGridTextColumn;
            if (column == null)
            {
                return;
            }
            string header = column.Header.ToString();
            TextBox textBox = e.EditingElement as TextBox;

            // The row under edit is found with the MatchesSelectedRow predicate. Its index is used
            // later to write the value back. If no row matches, nothing is validated or stored.
            DataRow row = RecipeDataTable.AsEnumerable().FirstOrDefault(MatchesSelectedRow);
            int rowIndex = RecipeDataTable.Rows.IndexOf(row);
            if (row == null)
            {
                return;
            }

            RecipeDataTypeInfo recipeDataType = RecipeDataType.FirstOrDefault(r => header.Equals(r.Name));
            string nameHeader = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");

            // A header with no matching data type that equals the localized Name header is the
            // recipe name. It is trimmed rather than rejected, so the name edit always passes.
            if (recipeDataType == null && header == nameHeader)
            {
                if (Encoding.Default.GetByteCount(textBox.Text) > 40)
                {
                    byte[] source = Encoding.Default.GetBytes(textBox.Text);
                    byte[] bytes = new byte[40];
                    Array.Copy(source, bytes, 40);
                    textBox.Text = Encoding.Default.GetString(bytes);
                }
            }
            else
            {
                DataType dataType = GetDataType(recipeDataType);
                switch (dataType)
                {
                    case DataType.String:
                        {
                            // The byte limit is twice the configured length under
                            // Encoding.Default. For example, a length of 10 allows 20 bytes, and
                            // 21 bytes fails.
                            int maxBytes = GetStringLength(recipeDataType) * 2;
                            if (Encoding.Default.GetByteCount(textBox.Text) > maxBytes)
                            {
                                Message = string.Format(StringParser.Parse("${res:Column.data.can.be.input.up.to.200.characters.please.re-enter}"), header, textBox.Text, GetStringLength(recipeDataType) * 2);
                                MessageVisibility = Visibility.Visible.ToString();
                                OKEnabled = false;
                            }
                            break;
                        }
                    case DataType.Binary:
                        {
                            // Binary cells accept exactly "0" or "1". Anything else, including "
                            // 1" or "01", fails.
                            if (textBox.Text != "0" && textBox.Text != "1")
                            {
                                Message = string.Format("列{0}数据只能输入0和1，请重新输入", header, textBox.Text, GetStringLength(recipeDataType));
                                MessageVisibility = Visibility.Visible.ToString();
                                OKEnabled = false;
                            }
                            break;
                        }
                    default:
                        {
                            decimal data = 0m;
                            object maxLimit = GetMaxLimit(recipeDataType);
                            object minLimit = GetMinLimit(recipeDataType);
                            // This only tests whether each configured limit converts to decimal. A
                            // limit that throws is replaced with 0 before the range rules below
                            // may overwrite it.
                            try
                            {
                                Convert.ToDecimal(maxLimit);
                            }
                            catch (Exception)
                            {
                                maxLimit = 0;
                            }
                            try
                            {
                                Convert.ToDecimal(minLimit);
                            }
                            catch (Exception)
                            {
                                minLimit = 0;
                            }

                            object min;
                            object max;
                            // When the type has no numerical limit, both bounds come from the
                            // range its integer and decimal places allow. Otherwise only a bound
                            // not marked constant is replaced by that range, and a constant bound
                            // keeps its configured value.
                            if (!IsNumericalLimit(recipeDataType))
                            {
                                DataTypeHelper.GetMinMaxValue(out min, out max, GetIntegerPlace(recipeDataType), GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                maxLimit = SetDecimalBit(max, GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                minLimit = SetDecimalBit(min, GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                            }
                            else
                            {
                                if (!IsMaxConstant(recipeDataType))
                                {
                                    DataTypeHelper.GetMinMaxValue(out min, out max, GetIntegerPlace(recipeDataType), GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                    maxLimit = SetDecimalBit(max, GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                }
                                if (!IsMinConstant(recipeDataType))
                                {
                                    DataTypeHelper.GetMinMaxValue(out min, out max, GetIntegerPlace(recipeDataType), GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                    minLimit = SetDecimalBit(min, GetDecimalPlace(recipeDataType), GetDataType(recipeDataType));
                                }
                            }

                            // Text that does not parse as a decimal stops validation here, so the
                            // range checks never see it.
                            if (!decimal.TryParse(textBox.Text, out data))
                            {
                                Message = string.Format(StringParser.Parse("${res:The.data.entered.by.column.name.is.incorrect.Please.re.enter}"), header, textBox.Text);
                                OKEnabled = false;
                                MessageVisibility = Visibility.Visible.ToString();
                                break;
                            }

                            // The parsed value is written back in normalized form, so "007.50"
                            // becomes "7.50". That text is what the decimal-place check inspects
                            // and what is finally stored.
                            textBox.Text = data.ToString();
                            if (textBox.Text.Contains("."))
                            {
                                int decimalPlace = GetDecimalPlace(recipeDataType);
                                // Digits after the point are allowed if decimal places are
                                // configured or the type is Float or Double. For example, "3.145"
                                // with 2 decimal places has a 3-digit fraction and fails. A point
                                // in any other type means an integer was required, and the value
                                // is rejected.
                                if (decimalPlace > 0 || GetDataType(recipeDataType) == DataType.Float || GetDataType(recipeDataType) == DataType.Double)
                                {
                                    if (textBox.Text.Split(new char[] { '.' })[1].Length > decimalPlace)
                                    {
                                        Message = string.Format(StringParser.Parse("${res:Column.data.decimal.place.length.is.please.re-enter}"), header, data, decimalPlace);
                                        OKEnabled = false;
                                        MessageVisibility = Visibility.Visible.ToString();
                                        break;
                                    }
                                }
                                else
                                {
                                    Message = string.Format(StringParser.Parse("${res:Column_data.can.only.use.integers.please.re_enter}"), header, data);
                                    OKEnabled = false;
                                    MessageVisibility = Visibility.Visible.ToString();
                                    break;
                                }
                            }

                            // The range check runs only after format checks pass. Values equal to
                            // a bound are accepted, and only values strictly above the maximum or
                            // below the minimum fail.
                            if (data > Convert.ToDecimal(maxLimit))
                            {
                                decimal upper = Convert.ToDecimal(maxLimit);
                                Message = string.Format(StringParser.Parse("${res:Column.data.is.greater.than.the.upper.limit.which.is.Please.re-enter}"), header, data, upper);
                                OKEnabled = false;
                                MessageVisibility = Visibility.Visible.ToString();
                            }
                            else if (data < Convert.ToDecimal(minLimit))
                            {
                                Message = string.Format(StringParser.Parse("${res:Column.data.is.less.than.the.lower.limit.which.is.Please.re-enter}"), header, data, minLimit);
                                MessageVisibility = Visibility.Visible.ToString();
                                OKEnabled = false;
                            }
                            break;
                        }
                }
            }

            // The outcome drives the grid. Column 0 is skipped in both loops, so its read-only
            // state never changes here.
            DataGrid dataGrid = editView.RecipeDataDataGrid;
            if (OKEnabled)
            {
                // On success, every column from index 1 is unlocked again, undoing any earlier
                // failure. The normalized text is stored in the table column named by the header.
                dataGrid.IsReadOnly = false;
                for (int index = 1; index < dataGrid.Columns.Count; index++)
                {
                    dataGrid.Columns[index].IsReadOnly = false;
                }
                DataColumn dataColumn = RecipeDataTable.Columns[header];
                RecipeDataTable.Rows[rowIndex][dataColumn] = textBox.Text;
            }
            else
            {
                // Cancelling keeps the cell in edit mode. Locking every other column, plus the red
                // background, keeps the user on this cell until a valid value is entered.
                e.Cancel = true;
                for (int index = 1; index < dataGrid.Columns.Count; index++)
                {
                    if (dataGrid.Columns[index].Header.ToString() != header)
                    {
                        dataGrid.Columns[index].IsReadOnly = true;
                    }
                }
                dataGrid.IsReadOnly = false;
                textBox.Background = new SolidColorBrush(Colors.Red);
            }
        }
    }
}
