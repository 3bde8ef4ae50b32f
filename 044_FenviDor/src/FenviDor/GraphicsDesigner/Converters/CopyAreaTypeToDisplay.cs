/*
 * Binds a CopyAreaType setting to a pair of checkable controls, each naming its area in the
 * converter parameter as "Canvas" or "Workspace". Convert checks the control whose name matches
 * the current value, and ConvertBack turns a checked control back into its area.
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
    /// 复制对象类型至显示
    /// </summary>
    public class CopyAreaTypeToDisplay : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value gives unchecked instead of failing the cast below.
            if (value == null || string.IsNullOrEmpty(parameter.ToString()))
                return false;

            var type = (CopyAreaType)value;

            if (parameter.ToString() == "Canvas" && type == CopyAreaType.Canvas)
                return true;

            if (parameter.ToString() == "Workspace" && type == CopyAreaType.Workspace)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(parameter.ToString()))
                return DependencyProperty.UnsetValue;

            // Only a checked control writes its area back to the source.
            if (parameter.ToString() == "Canvas")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return CopyAreaType.Canvas;
            }

            if (parameter.ToString() == "Workspace")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return CopyAreaType.Workspace;
            }

            // Unchecking a control returns UnsetValue, so the binding writes nothing and the
            // source keeps the value set by the other control.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
