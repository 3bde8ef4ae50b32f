/*
 * Produces example text that shows how a recipe data item will look under a given numeric or
 * string display format. Convert reads six bound values, finds the recipe by id in the current
 * project's formula service, then finds the named data item in that recipe. The item's data type
 * and group length, together with the format values, go to GetRndString. GetRndString builds the
 * text with a NumericTextHelper routine or a run of "A" characters. The conversion works one way
 * only.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    // recipeId，扫码名称，整数位，小数位，是否小数，是否带符号
    public class RecipeDisplayTypeToExampleTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns null while any binding is still unset, the recipe id is null, no project is
        /// open, or the recipe or its data list is absent; returns "1" when the recipe has no item
        /// with the given name.
        /// </summary>
        public object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            Guid? recipeId = null;
            string dataItemName = null;

            // WPF passes DependencyProperty.UnsetValue until a source resolves, and the unboxing
            // casts below would throw on it.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return null;

                recipeId = (Guid?) values[0];
                if (!recipeId.HasValue) return null;
                dataItemName = (string) values[1];

            // These casts need values[2] and values[3] to be boxed ints and values[4] and
            // values[5] to be boxed bools; a null or another type throws.
            var integerLength = (int) values[2];
            var decimalLen = (int) values[3];
            var isDecimal = (bool) values[4];
            var signed = (bool) values[5];

            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null) return null;
            var rservice = project.Services.FormulaService;
            var formula = rservice.Formulas.FirstOrDefault(t => t.Id == recipeId);
            if (formula == null) return null;
            var dataFormulas = formula.DataProperty.FormulaDataInfos;
            if (dataFormulas == null) return null;

            var dt = dataFormulas.FirstOrDefault(t => t.Name.Equals(dataItemName));
            if (dt == null) return "1";

            var dataType = dt.DataType;
            var stringLength = dt.GroupLength;
            return GetRndString(dataType, integerLength, decimalLen, isDecimal, stringLength, signed);
        }

        /// <summary>
        /// Unsigned integer types, signed integer and real types, hex, binary and bit each go to
        /// their own NumericTextHelper call.
        /// </summary>
        private string GetRndString(DataType type, int integerLength, int decimalLength, bool isDecimal, int stringlen, bool signed)
        {
            string result;
            switch (type)
            {
                case DataType.USInt:
                case DataType.UDInt:
                case DataType.UInt:
                case DataType.UDT_ULInt:
                case DataType.UDT_ULWord:
                    result = (string)NumericTextHelper.GetNumericUnsignedText(isDecimal, false, integerLength, decimalLength);
                    break;
                case DataType.Int:
                case DataType.Real:
                case DataType.DInt:
                case DataType.SInt:
                case DataType.LReal:
                    result = (string)NumericTextHelper.GetNumericSignedText(isDecimal, integerLength, decimalLength);
                    break;

                case DataType.Hex16:
                case DataType.Hex32:
                    result =(string)NumericTextHelper.GetNumericHexText(isDecimal, integerLength);
                    break;
                case DataType.Binary16:
                case DataType.Binary32:
                    result = (string)NumericTextHelper.GetNumericBinText(isDecimal, integerLength);
                    break;
                case DataType.String:
                    var count = stringlen;
                    // With signed false, GroupLength 4 gives eight "A" characters; with signed
                    // true it gives four.
                    if (!signed) count *= 2;
                    var builder = new StringBuilder();
                    for (var i = 0; i < count; i++)
                        builder.Append("A");
                    result = builder.ToString();
                    break;
                case DataType.Bit:
                    // A bit is shown as one binary digit.
                    result = (string)NumericTextHelper.GetNumericBinText(isDecimal, 1);
                    break;
                default:
                    // Any DataType not listed above makes the binding throw.
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
