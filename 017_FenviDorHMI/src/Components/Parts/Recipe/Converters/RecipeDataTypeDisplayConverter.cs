/*
 * Shows the localized name of a recipe data item's data type. The first bound value is the
 * formula's Guid, and the second is the data item's name. The formula is looked up through the
 * current project's formula service, and the first data item with that name is used. Missing
 * input, no current project, an unknown formula or an unknown name all give an empty string, and
 * so does any data type without a case in the switch.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using DataType = FenviDor.Hmi.DataType;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Hmi.Components.Parts.Recipe.Converters
{
    public class RecipeDataTypeDisplayConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2 || values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            // A null first value gives a Guid? without a value, which gives an empty string below.
            // A value of another type makes the cast throw.
            var formulaGuid = (Guid?) values[0];
            var dataItemName = (string) values[1];
            if (!formulaGuid.HasValue)
            {
                return string.Empty;
            }
            var currentProject = HmiServices.ProjectService.CurrentProject;
            // The null-conditional chain stops at a missing project or formula and gives null, and
            // FirstOrDefault gives null when no item matches the name. Only the first item with a
            // matching name is used, even if the formula has several.
            var selectFormulaData = currentProject?.Services.FormulaService.GetFormula(formulaGuid.Value)
                ?.DataProperty.FormulaDataInfos.FirstOrDefault(t => t.Name == dataItemName);
            if (selectFormulaData == null)
            {
                return string.Empty;
            }
            // Each case returns a resource text resolved for the current language.
            switch (selectFormulaData.DataType)
            {
                case DataType.BCD16:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}");
                case DataType.BCD32:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}");
                case DataType.Double:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}");
                case DataType.Int16:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}");
                case DataType.Int32:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}");
                case DataType.Float:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}");
                case DataType.String:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}");
                case DataType.UInt16:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}");
                case DataType.UInt32:
                    return StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}");
                // Types without a case, such as the Hex, Binary and 64-bit types, show no text at
                // all.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Converting back throws, so this converter works only in one-way bindings.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
