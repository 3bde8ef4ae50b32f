/*
 * Maps a bound enum value to Visibility by comparing it with the member named in the converter
 * parameter. A match gives Collapsed, so the element takes no layout space. Anything else gives
 * Visible, including null inputs or an undefined value.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class EnumVisiConverter : ValueConverter<EnumVisiConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enumString = parameter as string;
            if (enumString == null)
            {
                return Visibility.Visible;
            }
            if (value == null)
            {
                return Visibility.Visible;
            }
            var enumType = value.GetType();
            if (!Enum.IsDefined(enumType, value))
            {
                return Visibility.Visible;
            }
            else
            {
                // The parameter text is parsed against the value's own type, so it must name a
                // member of that enum. For example, value Mode.Edit with "Edit" collapses, and
                // with "View" stays visible.
                var enumValue = Enum.Parse(enumType, enumString);
                if (enumValue.Equals(value))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return Instance;
        }
  
    }
}
