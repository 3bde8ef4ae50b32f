/*
 * Declares this multi-value converter's back-conversion, which always throws, so bindings using it
 * work in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public partial class RecipeItemsShowCountConverter: IMultiValueConverter
    {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
