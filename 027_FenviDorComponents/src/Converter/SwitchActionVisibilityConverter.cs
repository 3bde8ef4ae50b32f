/*
 * Sets visibility from a SwitchWindowFuncType. AssignAddress hides the element with Hidden, so it
 * keeps its layout space, while the other listed types and a null value show it. The value is
 * matched by its ToString name, so both an enum member and its name as a string work. Conversion
 * is one-way.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.SwitchPart;

    public class SwitchActionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;
           
                if (value != null)
                {
                    // An unknown name makes Enum.Parse throw ArgumentException.
                    var funcType = (SwitchWindowFuncType)Enum.Parse(typeof(SwitchWindowFuncType), value.ToString());                 
                    switch (funcType)     
                    {
                        case SwitchWindowFuncType.Switch:
                        case SwitchWindowFuncType.Popup:
                        case SwitchWindowFuncType.Close:
                        case SwitchWindowFuncType.CloseCurWidow:
                        case SwitchWindowFuncType.Addr_BitScale:
                            visibility = Visibility.Visible;
                            break;
                        case SwitchWindowFuncType.AssignAddress:
                            visibility = Visibility.Hidden;
                            break;
                        default:
                            // A parsed member not listed above throws instead of falling back to
                            // Visible.
                            throw new ArgumentOutOfRangeException();
                    }
                }
               
            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
