using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.HMISetting.Converter
{
    public class TargetRegistersConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        /// <summary>
        /// values[0] is the full register list and values[1] is the current register; the result is
        /// limited to registers of a compatible address width.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, 
        CultureInfo culture)
        {
            List<RegisterInfo> registes = values[0] as List<RegisterInfo>;
            RegisterInfo regAddr = values[1] as RegisterInfo;

            IEnumerable<RegisterInfo> myregites = null;
            // A null current register or a null list throws. A width with no case returns null,
            // which leaves the list empty.
            switch (regAddr.AddressWidth)
            {
                case AddressWidthType.Word:
                    myregites = registes.Where(t => t.AddressWidth == AddressWidthType.Word);
                    break;
                case AddressWidthType.DWord:
                // The two 32-bit orders are interchangeable here, so either one offers both.
                case AddressWidthType.Address32rev:
                    myregites = registes.Where(t => t.AddressWidth == AddressWidthType.DWord || t.AddressWidth == AddressWidthType.Address32rev);
                    break;
            }
            return myregites;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, 	CultureInfo culture) 
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
