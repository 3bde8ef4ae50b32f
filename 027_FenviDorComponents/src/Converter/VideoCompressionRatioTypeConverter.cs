/*
 * Binds radio-button-style checks to a VideoCompressionRatioType, with the converter parameter
 * naming the member each button stands for: "High" or "Low". Convert reports whether the bound
 * value is that member. ConvertBack turns a true check into that member and otherwise leaves the
 * source alone.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;


namespace FenviDor.Components.Converter
{
    public class VideoCompressionRatioTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {

                // A null value reads as unchecked.
                return false;
            }
            VideoCompressionRatioType btnValue = (VideoCompressionRatioType)value;
            
            if (parameter.ToString() == "High")
            {
                if (btnValue == VideoCompressionRatioType.High)
                {
                    return true;
                }
                return false;
            }
            else if (parameter.ToString() == "Low")
            {
                if (btnValue == VideoCompressionRatioType.Low)
                {
                    return true;
                }
                return false;
            }
            // A parameter other than "High" or "Low" yields null rather than a bool.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool? IsChecked = (bool?)value;

            if (parameter.ToString() == "High")
            {
                if ((bool)IsChecked)
                {
                    return VideoCompressionRatioType.High;
                }
            }
            else if(parameter.ToString() == "Low")
            {
                if ((bool)IsChecked)
                {
                    return VideoCompressionRatioType.Low;
                }
            }

            // Returning UnsetValue for an unchecked button keeps the binding from overwriting the
            // source, so only the newly checked button supplies a value.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
