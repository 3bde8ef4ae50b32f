/*
 * Decides whether a recipe data column is shown, based on its header text. Columns whose header
 * equals the localized name of the group number, recipe name or recipe item name column are
 * collapsed, and every other column is visible. A null value also collapses the column.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Recipe.Converters
{
    class ColumnAvailableConverter : IValueConverter
    {
        /// <summary>
        /// The three names are resolved from resources on every call. The comparison therefore uses
        /// the texts the resource service returns at that moment, and it must match the header
        /// exactly, case included.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var groupNumberColumnName = StringParser.Parse("${res:Hmi.Main.RecipeDataSetting.GroupNumber}");
            var recipeNameName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
            var recipeItemName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.Recipe_Recipe_Item_Name}");
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            var listName = value.ToString();
            if (listName == groupNumberColumnName)
            {
                return Visibility.Collapsed;
            }
            if (listName == recipeNameName)
            {
                return Visibility.Collapsed;
            }
            if (listName == recipeItemName)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        /// <summary>
        /// Only one-way bindings are supported, because converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
