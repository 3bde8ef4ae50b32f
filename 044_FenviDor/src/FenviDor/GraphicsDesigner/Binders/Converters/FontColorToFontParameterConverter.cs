/*
 * Wraps a bound color id in a new FontParameter whose FontColor is data-bound to that id, with one
 * fresh instance for each Convert call.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class FontColorToFontParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FontParameter fontParameter = new FontParameter();

            string colorId = (string)values[0];

            // A Binding with a Source and no Path passes the id string itself to
            // FontColorProperty; a non-string values[0] makes the cast above throw.
            BindingOperations.SetBinding(fontParameter, FontParameter.FontColorProperty, new Binding() { Source = colorId });

            return fontParameter;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
