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
        /// values[0] is the target device's register list and values[1] is the row's source register; the result is
        /// limited to registers of a compatible address width.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, 
        CultureInfo culture)
        {
            IEnumerable<IRegister> registes = values[0] as IEnumerable<IRegister>;
            IRegister regAddr = values[1] as IRegister;

            IEnumerable<IRegister> myregites = null;
            // A null current register or a null list throws. Any other width offers the registers
            // of that width.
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
                default:
                    myregites = registes.Where(t => t.AddressWidth == regAddr.AddressWidth);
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
