/*
 * Multi-binding visibility where values[0] is a SwitchWordFuncType and values[1] is a
 * SwitchLogicMode. The result is Visible only when the function type is Logic and the mode is In,
 * Out or Off. The mode On, any other mode or function type, and a first value that is not a
 * SwitchWordFuncType all give Collapsed. Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.SwitchPart;

    #endregion

    /// <summary>
    ///     获取功能类型显示转换器
    /// </summary>
    public class SwitchWordFuncTypeToVisibilityConverterAndCanLogicValueVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        ///     Convert方法
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换后对象</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test comes first, so a null or UnsetValue first value collapses instead of
            // throwing on the cast below.
            if (!(values[0] is SwitchWordFuncType))
            {
                return Visibility.Collapsed;
            }
            if ((SwitchWordFuncType)values[0] == SwitchWordFuncType.Logic)
            {
                // values[1] is cast only on this Logic path, so it needs to be a boxed
                // SwitchLogicMode only when the first value is Logic.
                switch ((SwitchLogicMode)values[1])
                {
                    case SwitchLogicMode.In:
                        return Visibility.Visible;
                    case SwitchLogicMode.Out:
                        return Visibility.Visible;
                    // On is the one listed mode that collapses.
                    case SwitchLogicMode.On:
                        return Visibility.Collapsed;
                    case SwitchLogicMode.Off:
                        return Visibility.Visible;
                    default:
                        // Modes outside the four listed also collapse.
                        return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        ///     ConvertBack方法
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>不转换</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
