/*
 * Maps a switch word function value to a localized caption for a text block, matching on the
 * value's string form so that paired function kinds share one caption; it converts one way only.
 */
namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Services.Fs;
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class FunctionTypeToTextBlockContent : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset binding source gives an empty caption instead of falling through to the
            // string comparisons below.
            if (value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            // Comparison is by ToString, so any value whose text equals the enum member's name
            // matches; AssignPlus and Add both yield the Add label.
            if (value.ToString() == SwitchWordFuncType.AssignPlus.ToString() || value.ToString() == SwitchWordFuncType.Add.ToString())
            {
                return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Add.Label}");
            }
            else if (value.ToString() == SwitchWordFuncType.AssignMinus.ToString() || value.ToString() == SwitchWordFuncType.Subtract.ToString())
            {
                return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Subtract.Label}");
            }
            else if (value.ToString() == SwitchWordFuncType.ASCII.ToString())
            {
                return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.StringContent.Label}");
            }
            else if (value.ToString() == SwitchWordFuncType.Constant.ToString())
            {
                return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.SettingValue.Label}");
            }
            // Any other function type, such as one not listed above, gets no caption.
            return string.Empty;
        }

        /// <summary>
        /// The caption cannot be mapped back to a function type, so reverse binding is rejected.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
