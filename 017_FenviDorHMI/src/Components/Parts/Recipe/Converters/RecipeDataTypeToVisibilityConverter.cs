/*
 * Shows a recipe data item only when it has a numeric type. It finds the item the same way as
 * RecipeDataTypeDisplayConverter, using the formula Guid and the item name through the current
 * project's formula service. The item is visible only if it is found and its type isn't String.
 * Any missing input, formula or item collapses it.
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
    public class RecipeDataTypeToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2 || values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return Visibility.Collapsed;
            }
            // A null first value gives a Guid? without a value, and the element collapses. A value
            // of another type makes the cast throw.
            var formulaGuid = (Guid?)values[0];
            var dataItemName = (string)values[1];
            if (!formulaGuid.HasValue)
            {
                return Visibility.Collapsed;
            }
            var currentProject = HmiServices.ProjectService.CurrentProject;
            // A missing project, a missing formula or no item with that name all give null here.
            // If several items share the name, only the first one counts.
            var selectFormulaData = currentProject?.Services.FormulaService.GetFormula(formulaGuid.Value)?.DataProperty.FormulaDataInfos.FirstOrDefault(t => t.Name == dataItemName);
            if (selectFormulaData == null)
            {
                return Visibility.Collapsed;
            }
            // String items are hidden, and every other found type is shown, including types that
            // RecipeDataTypeDisplayConverter shows with no label.
            if (selectFormulaData.DataType == DataType.String)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
