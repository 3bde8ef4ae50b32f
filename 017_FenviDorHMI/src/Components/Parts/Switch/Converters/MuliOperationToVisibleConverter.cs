/*
 * Decides, for a WPF multi-binding, whether an operand field is shown. values[0] is the word
 * function, values[1] the operation or loop type, and the converter parameter names the field
 * ("Add" or "Subtract"). All comparisons use the enum names as strings, so enum values and their
 * string names both match. ConvertBack is not supported.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using System;
using System.Globalization;
using System.Windows;

namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    public class MuliOperationToVisibleConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than two values, or either binding not yet resolved, hides the field.
            if (values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return Visibility.Collapsed;
            }
            // The parameter is dereferenced without a null check, so every binding using this
            // converter must supply one.
            var operation = parameter.ToString();
            var function = values[0].ToString();
            var opreationType = values[1].ToString();
            // A forward or reverse loop shows the field whatever the parameter is.
            if (opreationType == LoopDirectionType.ForwardLoop.ToString()
                || opreationType == LoopDirectionType.ReverseLoop.ToString())
            {
                return Visibility.Visible;
            }
            // Example: function Increase with parameter "Add" is visible; the same function with
            // "Subtract" falls through to Collapsed.
            if (function == SwitchWordFuncType.Add.ToString() || function == SwitchWordFuncType.Increase.ToString())
            {
                if (operation == "Add")
                {
                    return Visibility.Visible;
                }
            }
            if (function == SwitchWordFuncType.Subtract.ToString() || function == SwitchWordFuncType.Decrease.ToString())
            {
                if (operation == "Subtract")
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
