/*
 * Turns a bound FontInfo into a FontParameter for the designer's shapes by letting
 * FontParameterBinder copy the info onto a new parameter; conversion runs one way only.
 */
#pragma warning disable 1591
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class FontInfoToFontParameterConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A fresh FontParameter is returned even when the value is null or not a FontInfo, so
			// the target gets default settings rather than null.
			FontParameter fontParam = new FontParameter();
			FontInfo fontInfo = value as FontInfo;

			if (null!=fontInfo)
			{
				FontParameterBinder.Bind(fontParam, fontInfo);
			}

			return fontParam;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Editing the parameter cannot flow back into the FontInfo.
			throw new NotSupportedException();
		}

		#endregion
	}
}
#pragma warning restore 1591
