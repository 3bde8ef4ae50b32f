/*
 * Turns a DirectionType value into a pack URI for the image that shares its member name, so a
 * member named X maps to Images/X.png in the FenviDor assembly.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.GraphicsDesigner.Converters
{
    /// <summary>
    /// 通过转换器把方向的枚举value值转换成对应图片的路径
    /// </summary>
    public class DirectionEnumImagePathConverter : ValueConverter<DirectionEnumImagePathConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return @"pack://application:,,,/FenviDor;component/Images/" + (Enum.GetName(typeof(MultiCopy.DirectionType), value)) + @".png";
        }
    }
}
