/*
 * Lets two panels share one ScaleValueType binding. Each panel names itself in the parameter and
 * gets Visible or Hidden. Conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Shows the panel named by the parameter: "Constant" for ScaleValueType.Constant and "Variables"
    /// for ScaleValueType.Variables.
    /// </summary>
    public class MovePartValueTypeToVisibilityConverter:IValueConverter
    {
        public object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed ScaleValueType, or the cast throws.
            var movePartValueType = ((ScaleValueType)value) ;
            var text = ((string)parameter);
            if (text == null) return null;
            if ((movePartValueType== ScaleValueType.Constant) )
            {
                if (text == "Constant") { return Visibility.Visible; }
                // Hidden, not Collapsed, keeps the panel's layout space reserved while it is
                // invisible.
                return Visibility.Hidden;
            }
            if (movePartValueType == ScaleValueType.Variables)
            {
                if (text == "Variables") { return Visibility.Visible; }
                return Visibility.Hidden;
            }

            // A ScaleValueType other than Constant or Variables returns null.
            return null;
        }

        public object ConvertBack(Object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the view-side direction is used, so writing back throws.
            throw new NotSupportedException();
        }

    }
}
