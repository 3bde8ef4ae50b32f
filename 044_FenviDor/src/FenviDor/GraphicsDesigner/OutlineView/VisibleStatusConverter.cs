/*
 * Converts a visibility flag into the localized show-all or hide-all label for a binding;
 * converting back is not supported.
 */
using System.Globalization;
using System.Windows.Data;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	internal class VisibleStatusConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			// A true bool yields ShowAll, while null, false or a non-bool value yields HideAll.
			bool isVisible = value is bool && (bool)value 
				|| value is bool? && ((bool?)value).GetValueOrDefault();
			return StringParser.Parse(isVisible ? "${res:Outline.ShowAll}" : "${res:Outline.HideAll}");
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
