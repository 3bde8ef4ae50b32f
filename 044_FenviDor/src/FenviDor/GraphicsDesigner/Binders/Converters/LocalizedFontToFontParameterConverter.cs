/*
 * Multi-binding converter that builds a FontParameter from the font stored for the current display
 * language. The bound values are the language number followed by the localized font collection.
 * When either is unset, a default FontParameter is returned instead, so the target always receives
 * a non-null object.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class LocalizedFontToFontParameterConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FontParameter fontParameter;

            if (values.Count(t => t == DependencyProperty.UnsetValue) == 0)
            {
                var displayLanguage = (int)values[0];
                var localizedData = (LocalizedFontCollection)values[1];
                fontParameter = new FontParameter();
                // The entry found for the language key supplies the settings that
                // FontParameterBinder writes into the new parameter.
                FontParameterBinder.Bind(fontParameter, localizedData.GetItemByKey(displayLanguage).Value);
            }
            else
            {
                fontParameter = new FontParameter();
            }
            return fontParameter;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter Members
    }
}
