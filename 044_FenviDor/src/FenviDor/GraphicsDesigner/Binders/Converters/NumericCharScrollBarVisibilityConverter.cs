/*
 * Multi-binding converter that decides whether a numeric char part's scroll bar is shown. It
 * returns Visible only when the first count exceeds the second, the third value is true and the
 * operation attribute is a scroll-enabled mode. Otherwise it returns Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

using FenviDor.Hmi.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class NumericCharScrollBarVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset first or second value is passed on as UnsetValue, so the binding falls back
            // rather than choosing a visibility.
            if ((values[0] == DependencyProperty.UnsetValue) || (values[1] == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // For example, 10 and 8 with true and ScrollBarEnabled give Visible, while 8 and 8
            // give Collapsed because the test is <=.
            if (((int)values[0] <= (int)values[1]) || (!(bool)values[2]) || (((NumericCharPart.OperationAttrib)values[3] != NumericCharPart.OperationAttrib.ScrollBarEnabled) && ((NumericCharPart.OperationAttrib)values[3] != NumericCharPart.OperationAttrib.ScrollBarAndSelectEnabled)))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter Members
    }
}
