/*
 * Turns a visibility flag into a localized outline label: true yields the ShowAll text, and false,
 * null or any non-bool value yields the HideAll text. The conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    internal class VisibleStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Starts at false, so any value not matched below gives HideAll.
            bool isVisible = default(bool);
            if (value is bool)
            {
                isVisible = (bool) value;
            }
            else if (value is bool?)
            {
                var visible = (bool?) value;
                isVisible = visible != null ? visible.Value : false;
            }

            if (isVisible == false)
            {
                return StringParser.Parse("${res:Outline.HideAll}");
            }

            return StringParser.Parse("${res:Outline.ShowAll}");

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No label is ever turned back into a flag.
            throw new NotSupportedException();
        }
    }
}
