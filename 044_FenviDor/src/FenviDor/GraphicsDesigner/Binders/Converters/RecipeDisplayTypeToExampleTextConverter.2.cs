/*
 * Builds the sample text that a recipe display shows in the designer from the values of a
 * multi-binding. It finds the current project's formula by recipe id, then finds the data item by
 * name, and picks a sample string based on that item's data type. It returns null whenever an
 * input is unset or a lookup fails, and "1" when the named item is absent.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class RecipeDisplayTypeToExampleTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset input means a child binding produced no value, and returning null here
            // keeps the casts below from throwing.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // Values must arrive in this order: recipe id, data item name, max length, alarm
            // display type, unsigned flag and no-zero flag. A wrong type, or a null in an int or
            // bool slot, throws at these casts.
            var recipeId = (Guid?)values[0];
            if (!recipeId.HasValue)
            {
                return null;
            }

            var dataItemName = (string)values[1];
            var maxLength = (int)values[2];
            var showAlarmType = (int)values[3];
            var unsigned = (bool)values[4];
            var showNoZero = (bool)values[5];

            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return null;
            }

            var formulaInfo = project.Services.FormulaService.Formulas.FirstOrDefault(t => t.Id == recipeId);
            if (formulaInfo == null)
            {
                return null;
            }

            var models = formulaInfo.DataProperty.FormulaDataInfos;
            if (models == null)
            {
                return null;
            }

            // string.Equals matching is exact and case-sensitive. A data item with a null Name
            // would throw here.
            var model = models.FirstOrDefault(t => t.Name.Equals(dataItemName));
            if (model == null)
            {
                return "1";
            }
            return ConvertToString(model.DataType, maxLength, showAlarmType, unsigned, model.GroupLength, showNoZero);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps the item's data type to a sample string. The signed and unsigned families pass the
        /// alarm display type on, while the hex and binary families use only the unsigned flag and
        /// the length.
        /// </summary>
        private string ConvertToString(DataType type, int showLength, int showAlarmType, bool unsigned, int groupLength, bool showNoZero)
        {
            string result;
            switch (type)
            {
                case DataType.SInt16:
                case DataType.SInt32:
                case DataType.SInt64:
                case DataType.Float:
                case DataType.Double:
                    result = NumericTextHelper.GetNumericSignedText(unsigned, showLength, showAlarmType);
                    break;
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.UInt64:
                case DataType.Bcd16:
                case DataType.Bcd32:
                    result = NumericTextHelper.GetNumericUnsignedText(unsigned, false, showLength, showAlarmType);
                    break;
                case DataType.Hex16:
                case DataType.Hex32:
                    result = NumericTextHelper.GetNumericHexText(unsigned,showLength);
                    break;
                case DataType.Bin16:
                case DataType.Bin32:
                    result = NumericTextHelper.GetNumericBinText(unsigned,showLength);
                    break;
                case DataType.ASCII:
                    // ASCII ignores showLength and writes one 'A' per character, doubling the
                    // count unless showNoZero is set. For example, a groupLength of 3 gives
                    // "AAAAAA", or "AAA" with showNoZero; a zero or negative length gives an empty
                    // string.
                    var length = groupLength;
                    if (!showNoZero)
                    {
                        length *= 2;
                    }
                    var numericText = new StringBuilder();

                    int alevel = 0;
                    while (alevel < length)
                    {
                        numericText.Append("A");
                        alevel++;
                    }

                    result = numericText.ToString();
                    break;
                case DataType.Bool:
                    // Bool always shows a single binary digit, whatever showLength is.
                    result = NumericTextHelper.GetNumericBinText(unsigned, 1);
                    break;
                default:
                    // Any DataType value not listed above throws instead of producing text.
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }
    }
}
