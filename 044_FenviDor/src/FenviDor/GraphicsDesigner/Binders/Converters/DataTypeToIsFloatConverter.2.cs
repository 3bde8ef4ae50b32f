namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Windows.Data;
    using FenviDor.Hmi;

    /// <summary>
    /// DataTypeをIsFloatBoolに変換するコンバーターです。
    /// </summary>
    public class DataTypeToIsFloatConverter : IValueConverter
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
            // FloatString counts as floating point as well as Float; any other data type,
            // including one added later, gives false. A value of another type throws on the cast.
            return (DataType)value == DataType.Float || (DataType)value == DataType.FloatString;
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
