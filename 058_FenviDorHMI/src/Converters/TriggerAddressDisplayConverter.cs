/*
 * Builds the device-and-abbreviation text shown for a control's address by picking one of three
 * sources in priority order. First is the first condition of a graphics trigger, then the
 * window-switch address for SwitchBasicWindow controls, and otherwise the main address. When the
 * chosen source is null, the result is an empty string. A binding with other than four values
 * throws NotImplementedException.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Device;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Address;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 已知需要显示数据的绑定： 监控 、图形触发、画面切换控件
    /// 特殊： PLC输出，掉电保持 需要监控 values[1]数据
    /// </summary>
    public class TriggerAddressDisplayConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 4)
            {
                // Values are cast directly, so values[0] must be a PLCControlType and the rest
                // must be AddressInfo, PLCTriggerConditionInfo and AddressInfo, or null.
                PLCControlType controlType = (PLCControlType)values[0];

                AddressInfo address = (AddressInfo)values[1];
                PLCTriggerConditionInfo triggerInfo = (PLCTriggerConditionInfo)values[2];
                // address1 为画面切换控件
                AddressInfo address1 = (AddressInfo)values[3];

                // 图形触发处理
                if (triggerInfo != null && triggerInfo.Condition == PLCTriggerConditionType.Condition && triggerInfo.ConditionControls.Count > 0)
                {
                    // Only the first condition control is shown, even when there are several. A
                    // condition trigger also takes priority over the control-type checks below.
                    var trigger = triggerInfo.ConditionControls[0];
                    switch (trigger.ConditionModel)
                    {
                        case AddressType.Bit:
                            if (trigger.BitAddressInfo != null)
                                return trigger.BitAddressInfo.DeviceAndAbbreviation;
                            break;
                        case AddressType.Word:
                            if (trigger.WordAddressInfo != null)
                                return trigger.WordAddressInfo.DeviceAndAbbreviation;
                            break;
                    }
                    // A condition model other than Bit or Word, or a missing address for it, gives
                    // an empty string without falling back to the other addresses.
                    return string.Empty;
                }
                else if (controlType == PLCControlType.SwitchBasicWindow)
                {
                    if (address1 != null)
                    {
                        // Both update calls run before DeviceAndAbbreviation is read, so the text
                        // is built from the address's current state.
                        address1.UpdateAbbreviation();
                        address1.UpdateDeviceAbbreviation();
                        return address1.DeviceAndAbbreviation;
                    }
                    return string.Empty;
                }

                if (address != null)
                {
                    address.UpdateAbbreviation();
                    address.UpdateDeviceAbbreviation();
                    return address.DeviceAndAbbreviation;
                }
                return string.Empty;

            }
            throw new NotImplementedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
