/*
 * Binds two radio buttons to a NumericCharPart.KeyMode property. The ConverterParameter
 * "TouchControl" or "BitControl" names the mode a button stands for. Convert checks the matching
 * button. ConvertBack pushes a mode back only from the button that became checked, and returns
 * UnsetValue otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Stateless, so one instance can serve any number of bindings.
    /// </summary>
    class NumericCharKeySettingKeyModeToRaidoButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var source = (NumericCharPart.KeyMode)value;

            // The parameter is matched case-sensitively against the two member names. Unknown text
            // yields null, and a null value earlier yields false.
            switch (parameter.ToString())
            {
                case "TouchControl":
                    if (source == NumericCharPart.KeyMode.TouchControl)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "BitControl":
                    if (source == NumericCharPart.KeyMode.BitControl)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unchecked button, or an unknown parameter, ends in UnsetValue, so the source
            // keeps the mode set by the other button.
            var isChecked = (bool?)value;
            switch (parameter.ToString())
            {
                case "TouchControl":
                    if (isChecked.Value)
                    {
                        return NumericCharPart.KeyMode.TouchControl;
                    }
                    break;
                case "BitControl":
                    if (isChecked.Value)
                    {
                        return NumericCharPart.KeyMode.BitControl;
                    }
                    break;
                default:
                    break;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
