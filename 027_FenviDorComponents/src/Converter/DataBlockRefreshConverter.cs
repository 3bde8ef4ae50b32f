/*
 * Maps a DataBlockRefreshType to a pair of boolean controls, one bound with parameter "Cycle" and
 * one with "Trigger", each showing true when the value equals its type. On the way back, a control
 * that becomes true writes its type. A control that becomes false returns UnsetValue, so the
 * binding leaves the source unchanged and the newly chosen control's own write supplies the new
 * value.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Components.Parts.DataBlockPart;

    #endregion

    /// <summary>
    ///     数据块刷新方式描述转换器
    /// </summary>
    public class DataBlockRefreshConverter : IValueConverter
    {
        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>与参数匹配为true,否则为false</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // With no value, neither control reads as selected.
                return false;
            }

            // The value must be a boxed DataBlockRefreshType, and an unrelated type throws
            // InvalidCastException.
            var valueType = (DataBlockRefreshType)value;
            if (parameter.ToString() == "Cycle")
            {
                if (valueType == DataBlockRefreshType.Cycle)
                {
                    return true;
                }

                return false;
            }

            if (parameter.ToString() == "Trigger")
            {
                if (valueType == DataBlockRefreshType.Trigger)
                {
                    return true;
                }

                return false;
            }

            // A parameter other than the two names yields null rather than a bool.
            return null;
        }

        /// <summary>
        ///     ConvertBack
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>选中时为指定类型,否则为UnsetValue</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is the control's bool state, which the branches below read through a
            // (bool) cast.
            var boolValue = (bool?)value;
            if (parameter.ToString() == "Cycle")
            {
                if ((bool)boolValue)
                {
                    return DataBlockRefreshType.Cycle;
                }
            }
            else if (parameter.ToString() == "Trigger")
            {
                if ((bool)boolValue)
                {
                    return DataBlockRefreshType.Trigger;
                }
            }

            // Reached for a false state or for an unknown parameter; UnsetValue makes the binding
            // skip the write to the source.
            return DependencyProperty.UnsetValue;
        }
    }
}
