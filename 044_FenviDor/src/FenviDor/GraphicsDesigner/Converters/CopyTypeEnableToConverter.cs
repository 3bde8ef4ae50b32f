/*
 * Reports whether a copy option should be enabled for the current CopyType, with the option named
 * in the converter parameter; it converts one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesigner.MultiCopy;

namespace FenviDor.GraphicsDesigner.Converters
{
    /// <summary>
    /// 复制点类型至显示
    /// </summary>
    public class CopyTypeEnableToConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || string.IsNullOrEmpty(parameter.ToString()))
                return false;

            var type = (CopyType)value;

            // CopyNumAndInner turns on both options, so "MouseCopyInner" is true for
            // MouseCopyInner or CopyNumAndInner, but false for MouseCopyNum.
            if ((type == CopyType.MouseCopyInner || type == CopyType.CopyNumAndInner) && parameter.ToString() == "MouseCopyInner")
                return true;

            if ((type == CopyType.MouseCopyNum || type == CopyType.CopyNumAndInner) && parameter.ToString() == "MouseCopyNum")
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is refused, so any binding that uses this converter must be one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
