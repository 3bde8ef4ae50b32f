/*
 * Picks the formula registers of the current project that suit an address. values[1] is the
 * AddressType and values[2] is a bool. A bit address that is not in byte mode gets only the
 * bit-width registers, and every other case gets only the registers that are not bit width.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI.Controls.Converters
{
    public class BitWordFormulaRegistersConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The registers are read from the project only when values[0] is UnsetValue. For any
            // other values[0], or when a link in the project chain is null, the list is null and
            // the converter returns null.
            var formulaRegisters = values[0] == DependencyProperty.UnsetValue ? HmiServices.ProjectService.CurrentProject?.Services?.FormulaService?.FormulaRegisters : null;

            if (formulaRegisters == null)
            {
                return null;
            }

            if (values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }
            // Both casts unbox, so values[1] must be an AddressType and values[2] a bool.
            AddressType addressType = (AddressType)values[1];
            bool isByte = (bool)values[2];

            // Example: a Bit address with isByte true falls through to the non-bit registers, the
            // same result as a Word address.
            if(addressType == AddressType.Bit && isByte == false)
            {
                return formulaRegisters.Where(t => t.AddressWidth == AddressWidthType.Bit);
            }

            return formulaRegisters.Where(t => t.AddressWidth != AddressWidthType.Bit);


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
