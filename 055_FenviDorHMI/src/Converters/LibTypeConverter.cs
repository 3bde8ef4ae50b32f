/*
 * Maps a GraphLibType and a button name passed as the parameter to a Visibility, so each library
 * kind shows either the SelectAndExit or the Import button.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.HMI.GraphLibModel;

namespace FenviDor.HMI.Converters
{
    public class LibTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is an unboxing cast: a value that is not a boxed GraphLibType throws
            // InvalidCastException, and null throws NullReferenceException.
            var res = (GraphLibType) value;
            // The picking kinds (the picture and component selections, and the graph and state pickers' project and
            // read-only libraries) show "SelectAndExit" and hide "Import"; every other lib type does the opposite.
            if (res == GraphLibType.SelectPictureLib || res == GraphLibType.ComponentLib || res == GraphLibType.ProjectLib || res == GraphLibType.Example)
            {
                // The parameter is compared as text, so it may be a string or anything whose
                // ToString gives the name.
                if (parameter?.ToString() == "SelectAndExit")
                {
                    return Visibility.Visible;
                }
                else if (parameter?.ToString() == "Import")
                {
                    return Visibility.Collapsed;
                }
                
            }
            else
            {
                if (parameter?.ToString() == "SelectAndExit")
                {
                    return Visibility.Collapsed;
                }
                else if (parameter?.ToString() == "Import")
                {
                    return Visibility.Visible;
                }
            }
            // Reached for any parameter other than the two button names, including null: such
            // elements stay visible for every lib type.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
