/*
 * Converts an AddressInfo into its station label. The label is the station number as text, or the
 * referenced station's abbreviation when UseStationReference is set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;


namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 地址的站号转换为显示文本的转换器
    /// </summary>
    public class AddressStationNOToLabelTableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var address = value as AddressInfo;
            if (address != null)
            {
                if (!address.UseStationReference)
                    return address.StationNO.ToString();
                else
                 return address.StationAddress.Abbreviation;
            }
            // Any value that is not an AddressInfo, including null, gives an empty label rather
            // than null.
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
