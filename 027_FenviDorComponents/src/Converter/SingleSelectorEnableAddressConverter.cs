/*
 * Describes which bit of an enable-control address a single-selector option uses. The bound values
 * are an AddressInfo and a SingleSelectorStateInfoForShow whose Id serves as a bit number. The Id
 * is split by register width into a register offset and a bit within that register. The resulting
 * text joins the offset's abbreviation, a "：Bit" marker, the bit index, a localized index label,
 * the Id and a localized note. Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using System.Windows.Data;
    using FenviDor.Components.Parts.SingleSelectorPart;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Models.HMI;
    using ICSharpCode.Core;

    #endregion

    /// <summary>
    ///     单选框使能控制地址转换器
    /// </summary>
    public class SingleSelectorEnableAddressConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // The marker uses a full-width colon.
            string symbol = "：Bit";
            string index = StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddressIndex}");
            string note = StringParser.Parse(
                "${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddressComment}");

            // Both values are matched with "as"; when value[0] is not an AddressInfo, the
            // abbreviation stays null.
            var addressInfo = value[0] as AddressInfo;
            var info = value[1] as SingleSelectorStateInfoForShow;
            // Without option info, the Id counts as 0.
            int bindingValue = 0;
            if (info != null)
            {
                bindingValue = info.Id;
            }

            uint currentNumber = 0;
            uint currentIndex = 0;
            string currentAbbreviation = null;
            if (addressInfo != null && addressInfo.RegInfo != null)
            {
                if (addressInfo.RegInfo.AddressWidth == AddressWidthType.Word)
                {
                    // Word registers hold 16 bits, so Id 37 gives offset 2 and bit 5.
                    currentNumber = (uint)bindingValue / 16;
                    currentIndex = (uint)bindingValue % 16;
                    currentAbbreviation = addressInfo.GetRegAbbreviation(currentNumber, 13, false, 1);
                }

                if (addressInfo.RegInfo.AddressWidth == AddressWidthType.DWord)
                {
                    // Double-word registers hold 32 bits, so Id 37 gives offset 1 and bit 5. The
                    // last argument to GetRegAbbreviation is 2 here instead of 1.
                    currentNumber = (uint)bindingValue / 32;
                    currentIndex = (uint)bindingValue % 32;
                    currentAbbreviation = addressInfo.GetRegAbbreviation(currentNumber, 13, false, 2);
                }
            }

            // With no address, no register info or another width, the abbreviation formats as
            // empty and the bit index as 0.
            return string.Format("{0}{1}{2}{3}{4}{5}", currentAbbreviation, symbol, currentIndex, index, bindingValue, note);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
