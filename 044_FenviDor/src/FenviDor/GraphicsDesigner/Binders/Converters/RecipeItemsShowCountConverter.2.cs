/*
 * Supplies the write-back half of this multi-value converter, which throws
 * NotImplementedException, so bindings using it can only flow from sources to target.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public partial class RecipeItemsShowCountConverter : IMultiValueConverter
    {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
