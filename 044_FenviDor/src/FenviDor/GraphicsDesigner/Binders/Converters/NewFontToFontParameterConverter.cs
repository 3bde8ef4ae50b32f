/*
 * Copies a NewFontData value into a new FontParameter, one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class NewFontToFontParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FontParameter xResult = new FontParameter();
            // Null passes the cast and yields a default FontParameter; a value of any other type
            // throws InvalidCastException.
            NewFontData xInfo = (NewFontData)value;

            if (xInfo != null)
            {
                FontParameterBinder.Bind(xResult, xInfo);
            }

            return xResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
