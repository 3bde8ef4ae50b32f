/*
 * Builds a display name from three bound values (box name, controller type and serial number),
 * adding the serial only for one controller type.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Linq;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    public class CloudDownloadBoxSnNameConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any null or unset value returns false instead of a string.
            if (values.Any(t => t == null || t == DependencyProperty.UnsetValue))
            {
                return false;
            }

            String boxName = values[0].ToString();
            Int32 controllerType = (Int32) values[1];
            String modbusSn = values[2].ToString();

            // For example, box A, type 2440, serial 7 gives A/FE6400WE/7; other types give A.
            if (controllerType == 2440)
            {
                return boxName + "/FE6400WE/" + modbusSn;
            }

            return boxName;
        }
    }
}
