/*
 * Binds a pair of radio buttons to a single AddressType value: the parameter "Bit" or "Word" names
 * the type a button stands for. Convert checks a button when the bound type matches its parameter.
 * ConvertBack writes that type back only when the button becomes checked.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using FenviDor.Hmi.Address;

namespace FenviDor.HMI.Controls.Converters
{
    public class AddressTypeToRaidoButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source shows both buttons unchecked.
            if (value == null)
            {
                return false;
            }
            // This is an unboxing cast, so the value must be a boxed AddressType, or an
            // InvalidCastException is thrown.
            AddressType address = (AddressType)value;

            if (parameter.ToString() == "Bit")
            {
                if (address == AddressType.Bit)
                {
                    return true;
                }
                return false;
                
            }
            else if (parameter.ToString() == "Word")
            {
                if (address == AddressType.Word)
                {
                    return true;

                }
                return false;
                
            }
            else
            {
                // Any other parameter produces UnsetValue instead of a checked state.
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // isChecked.Value throws InvalidOperationException when the incoming value is null.
            bool? isChecked = (bool?)value;

            if (parameter.ToString() == "Bit")
            {
                if (isChecked.Value)
                {
                    return AddressType.Bit;
                }
            }
            else if (parameter.ToString() == "Word")
            {
                if (isChecked.Value)
                {
                    return AddressType.Word;
                }
            }

            // A button that becomes unchecked returns UnsetValue, so the source keeps the type
            // just written by the button that was checked.
            return DependencyProperty.UnsetValue;
        }
    }
}
