/*
 * Decides whether a numeric character part shows its scroll bar. It takes four bindings: two
 * integers, an enabled flag and the part's operation attribute. The bar is visible only when the
 * first integer exceeds the second, the flag is true and the operation is ReadOnly or
 * ReadAndWrite.
 */
#pragma warning disable 1591
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class NumericCharScrollBarVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            // An unset first or second binding is passed on as UnsetValue, so the target falls
            // back to its own value.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // For example, 10 and 5 with the flag true go on to the operation check, while 5 and
            // 5, or a false flag, collapse the bar.
            if (((int)values[0] <= (int)values[1]) ||
                !((bool)values[2]))
            {
                return Visibility.Collapsed;
            }

            // Any other operation attribute collapses the bar even when the counts and flag allow
            // it.
            if (((NumericCharPart.OperationAttrib)values[3] == NumericCharPart.OperationAttrib.ReadOnly) ||
                ((NumericCharPart.OperationAttrib)values[3] == NumericCharPart.OperationAttrib.ReadAndWrite))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
#pragma warning restore 1591
