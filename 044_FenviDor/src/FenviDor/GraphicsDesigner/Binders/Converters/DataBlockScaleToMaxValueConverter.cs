/*
 * A one-way WPF multi-binding converter that uses a DataBlockScaleMinMaxType to pick a scale
 * maximum from two numeric sources. ConvertBack always throws NotSupportedException.
 */
#region

using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.DataBlockPart;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataBlockScaleToMaxValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var minMaxType = (DataBlockScaleMinMaxType)values[0];
            var maxValueLocal = System.Convert.ToDouble(values[1]);
            var maxvalueLocal = System.Convert.ToDouble(values[2]);
            // UseExist takes values[1] (the channel's value). Every other min/max type takes values[2].
            switch (minMaxType)
            {
                case DataBlockScaleMinMaxType.UseExist:
                    // For example, UseExist with sources 100 and 50 returns 100.0.
                    return maxValueLocal;           
                default:
                    return maxvalueLocal;               
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
