/*
 * Converts an AddressInfo into the value returned by GetRegAbbreviation(1). Any value that is not
 * an AddressInfo, null included, throws ArgumentNullException. Only the forward direction is
 * provided.
 */
using System;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.XYChartPart.Converter
{
	public class XAddressToAutoYAddressConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter,
				System.Globalization.CultureInfo culture)
		{

			AddressInfo XAdress = value as AddressInfo;
			if (!(value is AddressInfo))
                throw new ArgumentNullException("XAddress is Null Reference");

            return XAdress.GetRegAbbreviation(1);
		}

		public object ConvertBack(object value, Type targetType,
								object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
