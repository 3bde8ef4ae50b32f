/*
 * Turns a CopyAreaType into a bool that is true only when the value matches the parameter text,
 * "Canvas" or "Workspace", and turns a true back into that enum value, so several controls bound
 * to one property, each with its own parameter, show and set one choice.
 */
using FenviDor.GraphicsDesigner.MultiCopy;
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class CopyAreaTypeToDisplay : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source reads as false.
            if (value == null)
                return false;
            var copyAreaType = (CopyAreaType) value;
            if (parameter.ToString() == "Canvas" && (copyAreaType == CopyAreaType.Canvas ))
                return true;
            if (parameter.ToString() == "Workspace" && (copyAreaType == CopyAreaType.Workspace ))
                return true;
            if (parameter.ToString() == "Canvas" && copyAreaType == CopyAreaType.Workspace)
                return false;
            if (parameter.ToString() == "Workspace" && (copyAreaType == CopyAreaType.Canvas ))
                return false;
            // Any other parameter text also gives false.
            return false;        
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var input = (bool?) value;
            if (parameter.ToString() == "Canvas" && input.Value)
                return CopyAreaType.Canvas;
            if (parameter.ToString() == "Workspace" && input.Value)
                return CopyAreaType.Workspace;
            // UnsetValue makes the binding skip writing its source, so a control turning false
            // leaves the value another control set.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
