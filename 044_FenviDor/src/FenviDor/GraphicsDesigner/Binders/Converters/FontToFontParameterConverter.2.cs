/*
 * One-way value converter that wraps the bound IReadonlyFont with FontInfo.CreateAsChild and
 * copies the result into a new FontParameter through FontParameterBinder.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class FontToFontParameterConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter is created before the null check, so a null FontInfo still yields an
            // unbound FontParameter rather than null.
            FontParameter fontParameter = new FontParameter();
            // The reference cast passes null on but throws InvalidCastException for any other
            // type.
            FontInfo fontInfo = FontInfo.CreateAsChild((IReadonlyFont) value);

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
