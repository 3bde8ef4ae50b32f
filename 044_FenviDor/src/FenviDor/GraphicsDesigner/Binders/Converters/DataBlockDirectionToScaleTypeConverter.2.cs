/*
 * Maps a data block's direction plus a boolean converter parameter to a ScaleType value, either B
 * or T. The lower pair and the upper pair give opposite results for the same parameter, so
 * flipping either the direction group or the parameter swaps the outcome. Convert throws
 * ArgumentOutOfRangeException for any direction not listed, and ConvertBack always throws.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;

    /// <summary>
    /// DataBlock部品から目盛りの向きを決定するValueConverterです。
    /// </summary>
    public class DataBlockDirectionToScaleTypeConverter : IValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>目盛りの向き</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var direction = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool, or this cast throws.
            var isReverseScale = (bool)parameter;
            switch (direction)
            {
                case DataBlockDirectionType.LeftLower:
                case DataBlockDirectionType.RightLower:
                    // Example: LeftLower with false gives T, with true gives B.
                    return isReverseScale ? ScaleType.B : ScaleType.T;
                case DataBlockDirectionType.RightUpper:
                case DataBlockDirectionType.LeftUpper:
                    // Example: RightUpper with false gives B, with true gives T, the mirror of the
                    // lower pair.
                    return isReverseScale ? ScaleType.T : ScaleType.B;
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
