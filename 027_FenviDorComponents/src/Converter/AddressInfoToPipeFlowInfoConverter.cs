/*
 * Builds text that explains what one flow bit in a pipe's address means. The parameter picks bit
 * index 0, 1 or 2, and the result pairs that register's abbreviation with the meaning of its 0 and
 * 1 values.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 地址信息转换为管道的流动状态信息
    /// </summary>
    public class AddressInfoToPipeFlowInfoConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter
            , CultureInfo culture)
        {
            var address = value as AddressInfo;
            if (address == null)
            {
                return string.Empty;
            }

            // A null parameter throws here, and a negative or non-numeric one makes uint.Parse
            // throw.
            var flowIndex = uint.Parse(parameter.ToString());
            var regName = address.GetRegAbbreviation(flowIndex);
            var flowDesc = string.Empty;

            // Index 0 means run versus stop, 1 means normal versus reverse direction, and 2 means
            // slow versus fast. Any other index returns an empty string.
            switch (flowIndex)
            {
                case 0:
                    flowDesc = string.Format("{0}:为1时流动，为0时停止", regName);
                    break;

                case 1:
                    flowDesc = string.Format("{0}:为0时正常流动，为1时反向", regName);
                    break;

                case 2:
                    flowDesc = string.Format("{0}:为0时慢速，为1时快速", regName);
                    break;
            }

            return flowDesc;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
