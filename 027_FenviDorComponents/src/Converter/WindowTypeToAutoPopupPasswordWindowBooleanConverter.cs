/*
 * Decides from a switch window function type whether a bound boolean is true. Every listed member
 * except None gives true, while None or a null value gives false. ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.SwitchPart;


namespace FenviDor.Components.Converter
{
    public class WindowTypeToAutoPopupPasswordWindowBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            if (value!=null)
            {
                // Parsing value.ToString() accepts either the enum itself or its name as text.
                // Text that names no member makes Enum.Parse throw.
                var type = (SwitchWindowFuncType) Enum.Parse(typeof(SwitchWindowFuncType), value.ToString());
                switch (type)
                {
                    case SwitchWindowFuncType.DialPad:
                    case SwitchWindowFuncType.All:
                    case SwitchWindowFuncType.Indicator:
                    case SwitchWindowFuncType.Button:
                    case SwitchWindowFuncType.User:
                        result = true;
                        break;
                    case SwitchWindowFuncType.None:
                        break;
                    default:
                        // A member not listed in the cases throws ArgumentOutOfRangeException.
                        throw new ArgumentOutOfRangeException();
                }
            }            
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
