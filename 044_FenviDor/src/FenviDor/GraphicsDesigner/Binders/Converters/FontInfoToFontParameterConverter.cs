using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Converter from FontInfo to Font.
    /// </summary>
    public class FontInfoToFontParameterConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts from FontInfo to Font.
        /// </summary>
        /// <param name="value">The input FontInfo.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new FontParameter is returned for every input, so null or a non-FontInfo value
            // gives the target a default font rather than null.
            var fontParameter = new FontParameter();
            var fontInfo = value as FontInfo;
            if (fontInfo != null)
            {
                // Only a real FontInfo overwrites the defaults.
                FontParameterBinder.Bind(fontParameter, fontInfo);
            }

            return fontParameter;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Object.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way; a TwoWay binding that writes back to the source throws
            // here.
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
