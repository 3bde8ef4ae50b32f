/*
 * Shows the timer's hint text only in countdown mode. Convert maps the TriggerCondition value to
 * Visible for CountdownMode and to Collapsed otherwise. ProvideValue hands out the shared Instance
 * from the ValueConverter base, so the converter can be used directly as a XAML markup extension.
 */
using FenviDor.Hmi.Components.Parts.TimerPart;
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 定时器提示语可见性转换器
    /// </summary>
    public class TriggerConditionToCloseConditionHintInfoVisibilityConverter : ValueConverter<TriggerConditionToCloseConditionHintInfoVisibilityConverter>
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-TriggerCondition value returns UnsetValue, so the binding falls back
            // to its FallbackValue or the target's default.
            if (value is TriggerCondition)
            {
                var _confition = (TriggerCondition)value;
                // Collapsed removes the hint from layout instead of just hiding it.
                return _confition == TriggerCondition.CountdownMode ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// 提供转换器实例
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every markup use gets the same Instance rather than a new converter.
            return Instance;
        }
    }
}
