/*
 * Maps a ByteOrderType to a checked state and back, so that one radio-style control per byte order
 * can bind to the same property. The converter parameter, "LowFirst" or "HighFirst", names the
 * order that each control stands for.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Class ByteOrderConverter
    /// </summary>
    public class ByteOrderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null source shows as unchecked.
                return false;
            }
            var byteOrder = (ByteOrderType)value;
            if (parameter.ToString() == "LowFirst")
            {
                if (byteOrder == ByteOrderType.LowFirst)
                {
                    return true;
                }
                return false;
            }

            if (parameter.ToString() == "HighFirst")
            {
                if (byteOrder == ByteOrderType.HighFirst)
                {
                    return true;
                }
                return false;
            }
            // A parameter that names neither order gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a checked control whose parameter matches writes its order back. An unchecked
            // one returns UnsetValue, which leaves the source unchanged, so clearing one button
            // never overwrites the order set through the other.
            var isChecked = (bool?)value;

            if (parameter.ToString() == "LowFirst")
            {
                if (isChecked.Value)
                {
                    return ByteOrderType.LowFirst;
                }
            }

            if (parameter.ToString() == "HighFirst")
            {
                if (isChecked.Value)
                {
                    return ByteOrderType.HighFirst;
                }
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
