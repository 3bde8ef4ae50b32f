/*
 * Maps a data block's direction plus a boolean converter parameter to a ScalePositionType for the
 * scale. The four directions fall into two pairs, lower and upper, and the parameter then selects
 * one of two positions within each pair. Convert throws ArgumentOutOfRangeException for any other
 * direction, and ConvertBack always throws.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;

    /// <summary>
    /// DataBlock部品から目盛り位置を決定するValueConverterです。
    /// </summary>
    public class DataBlockDirectionToScalePositionTypeConverter : IValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>目盛り位置</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var direction = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool, or this cast throws.
            var isReverseScale = (bool)parameter;
            switch (direction)
            {
                case DataBlockDirectionType.LeftLower:
                case DataBlockDirectionType.RightLower:
                    // Example: RightLower with true gives Bottom, with false gives Left.
                    return isReverseScale ? ScalePositionType.Bottom : ScalePositionType.Left;
                case DataBlockDirectionType.RightUpper:
                case DataBlockDirectionType.LeftUpper:
                    // Example: LeftUpper with true gives Left, with false gives Right, so Left
                    // appears in both pairs under opposite parameter values.
                    return isReverseScale ? ScalePositionType.Left : ScalePositionType.Right;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// バイディングターゲット値からバインド値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>有効/無効</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
