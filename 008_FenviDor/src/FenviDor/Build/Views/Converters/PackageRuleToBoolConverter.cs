/*
 * Two-way converter that binds a PackageRule to one boolean per option. The converter parameter
 * names the rule a control stands for. Convert reports whether the current rule is that one, and
 * ConvertBack returns that rule only when the control turns true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Build.Views.Converters
{
    public class PackageRuleToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PackageRule rule;

            // With no rule, every option shows unchecked.
            if (value == null)
                return false;

            rule = (PackageRule)value;

            if (parameter.ToString() == "SameSeries")
            {
                if (rule == PackageRule.SameSeries)
                {
                    return true;
                }
                else
                    return false;
            }

            if (parameter.ToString() == "OnlySameModel")
            {
                if (rule == PackageRule.OnlySameModel)
                {
                    return true;
                }
                else
                    return false;
            }

            if (parameter.ToString() == "AllSeries")
            {
                if (rule == PackageRule.AllSeries)
                {
                    return true;
                }
                else
                    return false;
            }
            // A parameter that names none of the three rules yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueBool = (bool?)value;

            if (parameter.ToString() == "SameSeries")
            {
                if (valueBool.Value == true)
                    return PackageRule.SameSeries;
            }

            if (parameter.ToString() == "OnlySameModel")
            {
                if (valueBool.Value == true)
                    return PackageRule.OnlySameModel;
            }

            if (parameter.ToString() == "AllSeries")
            {
                if (valueBool.Value == true)
                    return PackageRule.AllSeries;
            }
            // Returning UnsetValue when unchecked leaves the source untouched, so clearing one
            // option does not overwrite the rule chosen by another.
            return DependencyProperty.UnsetValue;
        }
    }
}
