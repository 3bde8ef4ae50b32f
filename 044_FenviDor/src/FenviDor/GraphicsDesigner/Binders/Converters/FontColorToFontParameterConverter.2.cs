/*
 * Turns the font colour string in the first multi-binding value into a new FontParameter whose
 * FontColor is bound to that string; converting back is not supported.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters {
    using System;
    using System.Windows;
    using System.Windows.Data;

    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class FontColorToFontParameterConverter : IMultiValueConverter {
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string fontColorString = (string)values[0];

            FontParameter fontParameter = new FontParameter();
            // A Binding with a Source and no Path resolves to the source object itself, so
            // FontColor takes the string as its value; a fresh FontParameter is built on every
            // call.
            BindingOperations.SetBinding(fontParameter, FontParameter.FontColorProperty, new Binding { Source = fontColorString });

            return fontParameter;
        }

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

		#endregion
	}
}
