/*
 * Turns a SelectionBoxType into the numeric state value used for a selection box indicator.
 * Conversion is effectively one-way, because ConvertBack returns null.
 */
using System;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 多行显示,单行显示选择框类型（选中/非选中）转换为状态值
    /// </summary>
    public class SelectionBoxSettingEnumToIntConverter : ValueConverter<SelectionBoxSettingEnumToIntConverter>
    {
        public SelectionBoxSettingEnumToIntConverter()
        {
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // state = 32 选中状态灯； state = 255 未选中状态灯
            if ((SelectionBoxType)value == SelectionBoxType.Selected)
            {
                return 32;
            }
            return 255;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Writing back produces null for any input.
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the Instance member of the ValueConverter base rather than this object.
            return Instance;
        }
    }
}
