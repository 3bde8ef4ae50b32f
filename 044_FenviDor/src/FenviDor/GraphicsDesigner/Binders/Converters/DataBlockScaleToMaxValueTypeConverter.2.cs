/*
 * Chooses whether the scale shows integer or floating values, from a multi-binding of three
 * values: a DataBlockScaleMinMaxType selector, then the NumberType for the minimum and for the
 * maximum. It makes the same selection as DataBlockScaleToMaxValueConverter but yields a
 * ScaleValueType; ConvertBack always throws.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// DataBlock部品から目盛りの最大値タイプを決定するmultiValueConverterです。
    /// </summary>
    public class DataBlockScaleToMaxValueTypeConverter : IMultiValueConverter
    {
        /// <summary>
        /// バインド値からバインディングターゲット値へ変換します。
        /// </summary>
        /// <param name="values">バイドングターゲット</param>
        /// <param name="targetType">バインディングターゲットのプロパティの型</param>
        /// <param name="parameter">コンバーターに渡すパラメーター</param>
        /// <param name="culture">コンバーターで使用するカルチャー</param>
        /// <returns>目盛りの最大値タイプ</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var scaleMinMaxType = (DataBlockScaleMinMaxType)values[0];
            var minType = (NumberType)values[1];
            // Each slot must hold a value of its stated type, or the cast throws, even for the
            // type that is not selected.
            var maxType = (NumberType)values[2];
            if (scaleMinMaxType == DataBlockScaleMinMaxType.Min)
            {
                // Only NumberType.Int maps to ScaleValueType.Int; every other NumberType maps to
                // Float.
                return minType == NumberType.Int ? ScaleValueType.Int : ScaleValueType.Float;
            }

            // Any selector other than Min uses the maximum's type; e.g. Max with a minimum of Int
            // and a non-Int maximum gives Float.
            return maxType == NumberType.Int ? ScaleValueType.Int : ScaleValueType.Float;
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
