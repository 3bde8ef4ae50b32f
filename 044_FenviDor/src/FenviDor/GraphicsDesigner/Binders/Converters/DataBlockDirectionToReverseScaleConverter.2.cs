/*
 * Decides a true or false flag from a data block's direction and a boolean converter parameter.
 * Convert handles only the four DataBlockDirectionType values listed and throws
 * ArgumentOutOfRangeException for any other; ConvertBack always throws, so it serves one-way
 * bindings.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;

    /// <summary>
    /// DataBlock部品から逆目盛りを決定するValueConverterです。
    /// </summary>
    public class DataBlockDirectionToReverseScaleConverter : IValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>有効/無効</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dataBlockDirection = (DataBlockDirectionType)value;
            // The parameter must be a boxed bool; any other object, including null, makes this
            // cast throw.
            var isReverseScale = (bool)parameter;
            switch (dataBlockDirection)
            {
                case DataBlockDirectionType.LeftLower:
                case DataBlockDirectionType.RightLower:
                    // For the lower directions the parameter is inverted: true yields false and
                    // false yields true.
                    return !isReverseScale;
                case DataBlockDirectionType.RightUpper:
                case DataBlockDirectionType.LeftUpper:
                    // For the upper directions the result is false whatever the parameter holds,
                    // e.g. LeftUpper with true still gives false.
                    return false;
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
