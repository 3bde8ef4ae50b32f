/*
 * Decides whether a section of the word-function settings is shown for a given SwitchWordFuncType.
 * Each section binds the function type and names itself through the ConverterParameter. Convert
 * returns Visible only when that section belongs to the current function type, and Collapsed
 * otherwise. Conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using SwitchPart = FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Declares the source and target types to WPF tooling. It does not restrict what the code
    /// accepts at run time.
    /// </summary>
    [ValueConversion(typeof(SwitchPart.SwitchWordFuncType), typeof(Visibility))]
    public class SwitchWordFuncTypeToVisibilityConverter:IValueConverter
    {
        #region IValueConverter成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing parameter is treated as the empty string, which counts as the default
            // section for the copy, fill and move types below.
            string strParameter = parameter == null ? string.Empty : parameter.ToString();
            switch ((SwitchPart.SwitchWordFuncType)value)
            {
                // DataCopy and FillData show the default section and the "Add" section. For
                // example, DataCopy with "Increase" gives Collapsed.
                case SwitchPart.SwitchWordFuncType.DataCopy:
                case SwitchPart.SwitchWordFuncType.FillData:
                    if (strParameter == string.Empty || strParameter == "Add")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // LeftMove and RightMove additionally show the "Increase" section. For example,
                // LeftMove with "Increase" gives Visible, while DataCopy with the same parameter
                // gives Collapsed.
                case SwitchPart.SwitchWordFuncType.LeftMove:
                case SwitchPart.SwitchWordFuncType.RightMove:
                    if (strParameter == string.Empty || strParameter == "Increase" || strParameter == "Add")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // ASCII, Constant, Bitwise and Logic each show only the section whose parameter
                // equals their own name. With no parameter, nothing is shown for them.
                case SwitchPart.SwitchWordFuncType.ASCII:
                    if (strParameter == "ASCII")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }

                case SwitchPart.SwitchWordFuncType.Constant:
                    if (strParameter == "Constant")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case SwitchPart.SwitchWordFuncType.Bitwise:
                    if (strParameter == "Bitwise")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case SwitchPart.SwitchWordFuncType.Logic:
                    if (strParameter == "Logic")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // Function types not listed above hide every section.
                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visibility cannot be mapped back to a function type; a two-way binding would throw here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
