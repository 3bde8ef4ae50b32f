/*
 * Builds a FontParameter from the font stored for the current display language in a localized font
 * collection. The first binding is the language number and the second is the collection.
 * FontParameterBinder copies the chosen font onto a new parameter.
 */
#pragma warning disable 1591
using System;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class LocalizedFontToFontParameterConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			FontParameter fontParam = new FontParameter();
			// Any unset binding skips the lookup, so a default FontParameter is returned rather
			// than null.
			if (values.Count(t => t == DependencyProperty.UnsetValue) == 0)
			{
				int displayLanguage = (int)values[0];
				LocalizedFontCollection lclTitleDescCollection = (LocalizedFontCollection)values[1];
				// The language number is the lookup key, and the found item's Value is the font
				// that gets bound.
				FontParameterBinder.Bind(fontParam, 
                    lclTitleDescCollection.GetItemByKey(displayLanguage).Value);
			}
            
			return fontParam;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
#pragma warning restore 1591
