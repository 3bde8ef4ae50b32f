/*
 * Chooses between a minimum and a maximum number from a multi-binding of three values: a
 * DataBlockScaleMinMaxType selector, the minimum, and the maximum. The result is always a boxed
 * double, and ConvertBack always throws.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;

    /// <summary>
    /// DataBlock部品から目盛りの最大値を決定するmultiValueConverterです。
    /// </summary>
    public class DataBlockScaleToMaxValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="values">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>数値</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var scaleMinMaxType = (DataBlockScaleMinMaxType)values[0];
            // Both numbers are converted before the selector is checked, so each must be
            // convertible to double even when unused; an int 5 becomes 5.0 and a null becomes 0.
            var minValue = System.Convert.ToDouble(values[1]);
            var maxValue = System.Convert.ToDouble(values[2]);
            // Any selector other than Min returns the maximum; e.g. Min with 5 and 100 returns
            // 5.0.
            if (scaleMinMaxType == DataBlockScaleMinMaxType.Min)
            {
                return minValue;
            }

            return maxValue;
        }

        /// <summary>
        /// バイディングターゲット値からバインド値へ変換します。
        /// </summary>
        /// <param name="value">バイドングターゲット</param>
        /// <param name="targetTypes">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>オブジェクトの配列</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
