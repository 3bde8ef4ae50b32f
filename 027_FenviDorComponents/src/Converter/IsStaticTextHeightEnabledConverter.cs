/*
 * Decides whether the static text height setting is enabled, from the other-option flag and the
 * animation direction. It expects exactly two bound values in that order.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components;

namespace FenviDor.Components.Converter
{
	/// <summary>
	/// 用于文本的高是否启用的转换
	/// </summary>
	public class IsStaticTextHeightEnabledConverter : ValueConverter<IsStaticTextHeightEnabledConverter>
	{
		#region IMultiValueConverter Members

		public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (values.Length != 2)
			{
				// Any count other than two is treated as a binding setup error and throws, rather
				// than producing a value.
				throw new ArgumentOutOfRangeException("values");
			}

			if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
			{
				// An unset input yields UnsetValue so the target falls back instead of reading a
				// false result.
				return DependencyProperty.UnsetValue;
			}

			var isOtherSelected = (bool)values[0];
			var directionType = (GraphicsAnimationDirectionType)values[1];

			// The height is enabled only when the other option is selected and the direction is
			// horizontal, LeftToRight or RightToLeft.
			return isOtherSelected && (directionType == GraphicsAnimationDirectionType.LeftToRight || directionType == GraphicsAnimationDirectionType.RightToLeft);
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Markup extension use returns the inherited Instance, so every XAML reference shares
			// that object instead of a new converter.
			return Instance;
		}

		#endregion
	}
}
