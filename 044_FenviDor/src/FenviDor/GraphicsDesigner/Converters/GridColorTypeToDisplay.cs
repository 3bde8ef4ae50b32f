/*
 * Binds a GridColorType setting to two checkable controls whose converter parameters are "Setting"
 * and "Reverse". Convert checks the control that matches the current value, and ConvertBack stores
 * the member of whichever control is checked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesigner.Settings;

namespace FenviDor.GraphicsDesigner.Converters
{
    /// <summary>
    /// 网格颜色类型至显示
    /// </summary>
    public class GridColorTypeToDisplay : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value leaves both controls unchecked.
            if (value == null || string.IsNullOrEmpty(parameter.ToString()))
                return false;

            var type = (GridColorType)value;

            if (parameter.ToString() == "Setting" && type == GridColorType.Setting)
                return true;

            if (parameter.ToString() == "Reverse" && type == GridColorType.Reverse)
                return true;

            // Any other parameter text gives false, so a control with an unknown name stays
            // unchecked.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(parameter.ToString()))
                return DependencyProperty.UnsetValue;

            if (parameter.ToString() == "Setting")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return GridColorType.Setting;
            }

            if (parameter.ToString() == "Reverse")
            {
                var isChecked = (bool?)value;
                if (isChecked.Value)
                    return GridColorType.Reverse;
            }

            // An unchecked control or an unknown parameter returns UnsetValue, so the binding
            // leaves the source unchanged.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
