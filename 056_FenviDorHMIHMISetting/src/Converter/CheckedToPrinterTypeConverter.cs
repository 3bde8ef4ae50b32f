/*
 * Binds each printer radio button to an HMIWizard.PrinterType. The button's parameter names one
 * member: "smallPrint", "UsbPrint" or "WebPrint". Convert reports whether the selected type equals
 * that member. ConvertBack returns the member only when the button becomes checked.
 */
namespace FenviDor.HMI.HMISetting.Converter
{
    using System;
    using System.Globalization;

    using System.Windows.Data;
    public class CheckedToPrinterTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value leaves every button unchecked and skips the enum cast.
            if (value == null)
            {
                return false;
            }
            HMIWizard.PrinterType selectType = (HMIWizard.PrinterType)value;
            // Matching is exact and case-sensitive on parameter.ToString(); a null parameter
            // throws, and an unknown name falls through to false.
            if (parameter.ToString() == "smallPrint")
            {
                if (selectType == HMIWizard.PrinterType.smallPrint)
                {
                    return true;
                }
                return false;
            }
            else if (parameter.ToString() == "UsbPrint")
            {
                if (selectType == HMIWizard.PrinterType.UsbPrint)
                {
                    return true;
                }
                return false;
            }
            else if (parameter.ToString() == "WebPrint")
            {
                if (selectType == HMIWizard.PrinterType.WebPrint)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // isSelected.Value throws InvalidOperationException if a null value arrives for a
            // known parameter.
            var isSelected = (bool?)value;
      
            if (parameter.ToString() == "smallPrint")
            {
                if (isSelected.Value)
                {

                    return HMIWizard.PrinterType.smallPrint;
                }
            }
            else if (parameter.ToString() == "UsbPrint")
            {
                if (isSelected.Value)
                {

                    return HMIWizard.PrinterType.UsbPrint;
                }
            }
            else if (parameter.ToString() == "WebPrint")
            {
                if (isSelected.Value)
                {          
                    return HMIWizard.PrinterType.WebPrint;
                }
            }
            // UnsetValue tells WPF not to update the source. For example, when "UsbPrint" is
            // unchecked because "WebPrint" was chosen, the WebPrint button's value stays in the
            // source.
            return System.Windows.DependencyProperty.UnsetValue;

        }

        #endregion
    }
}
