/*
 * Binds a group of radio buttons to one NumericalComputationType property. Each button carries a
 * member name as its converter parameter. Convert checks the button whose name matches the current
 * value, and ConvertBack writes that member back when the button is checked.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    public class NumberFormatComputationTypeToRadioConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter.ToString();
            var isChecked = false;

            // Compares the member name with the parameter text exactly and case-sensitively.
            // Example: value Zoom with parameter "Zoom" gives true, while parameter "zoom" gives
            // false. A null parameter throws at ToString before this comparison.
            if (((NumericalComputationType)value).ToString() == param)
            {
                isChecked = true;
            }
            return isChecked;
        }

        /// <summary>
        /// Only a checked radio writes back, the type its parameter names; an unlisted name falls
        /// back to RatioTransformation. An unchecked radio leaves the source as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter.ToString();
            var num = NumericalComputationType.RatioTransformation;

            // true.Equals accepts only a boxed true, so a null value is handled like false and
            // returns Binding.DoNothing.
            if (!true.Equals(value))
            {
                return Binding.DoNothing;
            }

            // The cases spell out the members' names, so renaming a member requires updating the
            // matching case text and the XAML parameter.
            switch (param)
            {
                case "RatioTransformation":
                    num = NumericalComputationType.RatioTransformation;
                    break;
                case "Zoom":
                    num = NumericalComputationType.Zoom;
                    break;
                case "LogicOperation":
                    num = NumericalComputationType.LogicOperation;
                    break;
                case "Displacement":
                    num = NumericalComputationType.Displacement;
                    break;
                case "SubMacro":
                    num = NumericalComputationType.SubMacro;
                    break;
            }
            return num;
        }
    }
}
