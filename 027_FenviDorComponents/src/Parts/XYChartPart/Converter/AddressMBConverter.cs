/*
 * Returns one of two AddressInfo binding values, chosen by an int. It expects exactly three
 * values: an int, then two AddressInfo. Any other input gives null, and converting back is not
 * supported.
 */
using System;
using System.Linq;
using FenviDor.Models.HMI;
using System.Windows.Data;

namespace FenviDor.Components.Parts.XYChartPart.Converter
{
    public class AddressMBConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            AddressInfo retAddress = null;
            if (( values != null ) && (values.Count() == 3) &&
                (values[0] is int) && (values[1] is AddressInfo) && (values[2] is AddressInfo))
            {
                // A selector of 0 picks values[1] and any other int picks values[2]. For example,
                // 0 gives the first address and 1 or -3 gives the second.
                retAddress =((int)values[0])==0? values[1] as AddressInfo : values[2] as AddressInfo;
            }

            return retAddress;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
