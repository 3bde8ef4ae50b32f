/*
 * Sets visibility from a SwitchWindowFuncType. Addr_BitScale hides the element, while
 * AssignAddress, the other listed types and a null value leave it Visible. The value is parsed
 * from its ToString name, and an unknown name throws from Enum.Parse. Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.SwitchPart;

    public class SwitchWindowVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;
            if (value!=null)
            {
                var type = (SwitchWindowFuncType)Enum.Parse(typeof(SwitchWindowFuncType), value.ToString());
                switch (type)
                {
                    case SwitchWindowFuncType.Switch:
                    case SwitchWindowFuncType.Popup:
                    case SwitchWindowFuncType.Close:
                    case SwitchWindowFuncType.CloseCurWidow:
                        // These types keep the Visible default.
                        break;
                    case SwitchWindowFuncType.AssignAddress:
                       visibility = Visibility.Visible;  
                        break;
                    case SwitchWindowFuncType.Addr_BitScale:
                       // Hidden keeps the element's layout space.
                       visibility = Visibility.Hidden;
                        break;
                    // Members not listed above throw rather than defaulting to Visible.
                    default:
                        throw new ArgumentOutOfRangeException();
               }
            }
          
            return  visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
