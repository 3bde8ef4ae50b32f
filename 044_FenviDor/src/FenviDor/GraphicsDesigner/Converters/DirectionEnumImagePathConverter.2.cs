using System;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Converters
{
    ///<summary>
    /// 方向枚举转换成图标转换器
    ///</summary>
    public class DirectionEnumImagePathConverter : ValueConverter<DirectionEnumImagePathConverter>
    {
        #region Overrides of ValueConverter<DirectionEnumImagePathConverter>

        /// <summary>
        /// 转换
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "pack://application:,,,/" + "FenviDor.GraphicsDesigner" + ";component/" + "Images" + "/" + Enum.GetName(typeof (DirectionEnum), value) + ".png";
        }

        #endregion
    }
}
