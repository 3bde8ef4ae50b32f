/*
 * Converts a CopyType setting to and from the checked state of a group of checkable controls, one
 * per member, each naming its member in the converter parameter. Unlike the enable converter, a
 * control is checked only on an exact match, so CopyNumAndInner checks only the "CopyNumAndInner"
 * control.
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
    public class CopyTypeToDisplay : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value leaves every control unchecked.
            if (value == null || string.IsNullOrEmpty(parameter.ToString()))
                return false;

            var type = (CopyType)value;

            if (type == CopyType.MouseCopyInner && parameter.ToString() == "MouseCopyInner")
                return true;

            if (type == CopyType.MouseCopyNum && parameter.ToString() == "MouseCopyNum")
                return true;

            if (type == CopyType.CopyNumAndInner && parameter.ToString() == "CopyNumAndInner")
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack returns the member named by the parameter only when its control becomes
            // checked; for example, checking the "MouseCopyNum" control stores MouseCopyNum.
            if (string.IsNullOrEmpty(parameter.ToString()))
                return DependencyProperty.UnsetValue;

            if (parameter.ToString() == "CopyNumAndInner")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return CopyType.CopyNumAndInner;
            }

            if (parameter.ToString() == "MouseCopyInner")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return CopyType.MouseCopyInner;
            }
            if (parameter.ToString() == "MouseCopyNum")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return CopyType.MouseCopyNum;
            }
            // Unchecking returns UnsetValue, so the binding writes nothing and the newly checked
            // control alone sets the value.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
