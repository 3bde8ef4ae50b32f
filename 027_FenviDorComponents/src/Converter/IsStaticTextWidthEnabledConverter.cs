/*
 * Combines two bound values into one bool. The result is true only when the first value, a bool
 * move flag, is set and the second, a GraphicsAnimationDirectionType, is RightToLeft or
 * LeftToRight. Unset inputs propagate as UnsetValue, and ProvideValue hands XAML the base class's
 * Instance instead of a new object.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Hmi.Components;

    /// <summary>
    /// 滚动静态文本宽度使能转换器
    /// </summary>
    public class IsStaticTextWidthEnabledConverter : ValueConverter<IsStaticTextWidthEnabledConverter>
    {
        /// <summary>
        /// 转换.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换完成后的结果</returns>
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // Exactly two values are expected, and any other count throws
            // ArgumentOutOfRangeException.
            if (values.Length != 2)
            {
                throw new ArgumentOutOfRangeException("values");
            }

            // If either value is still unset, the method returns UnsetValue instead of attempting
            // the casts below.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var isNeedMove = (bool) values[0];

            var direction = (GraphicsAnimationDirectionType) values[1];

            // A set move flag combined with any other direction still gives false.
            return isNeedMove && (direction == GraphicsAnimationDirectionType.RightToLeft || direction == GraphicsAnimationDirectionType.LeftToRight);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
