/*
 * Wraps a read-only font in a child FontInfo and copies its settings into a new FontParameter, one
 * way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class FontToFontParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A FontParameter is always returned, so when CreateAsChild yields null the binding
            // still gets one with default settings.
            FontParameter xResult = new FontParameter();

            // The cast throws InvalidCastException for a value that does not implement
            // IReadonlyFont.
            var xInfo = FontInfo.CreateAsChild((IReadonlyFont)value);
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
