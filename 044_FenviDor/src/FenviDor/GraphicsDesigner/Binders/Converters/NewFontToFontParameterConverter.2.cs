/*
 * One-way value converter that copies a bound NewFontData into a new FontParameter through
 * FontParameterBinder.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class NewFontToFontParameterConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FontParameter fontParameter = new FontParameter();
            // The cast throws InvalidCastException for another type but lets null through. A null
            // value skips binding and returns the unbound FontParameter.
            NewFontData fontInfo = (NewFontData)value;

            if (fontInfo != null)
            {
                FontParameterBinder.Bind(fontParameter, fontInfo);
            }

            return fontParameter;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
