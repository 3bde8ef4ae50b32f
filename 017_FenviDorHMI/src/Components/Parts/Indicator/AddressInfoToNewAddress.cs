/*
 * Converts an indicator's IAddress into the new address model. The address is turned into an
 * AddressDto by AddressToNewAddressDto, wrapped in AddressData, and then loaded into a
 * NewAddressInfo resolved from the IoC container along with the device and label services. Both
 * AddressInfoToNewAddressInfo overloads end in the same Load call with DataTypeCase.Bool and two
 * true flags. They differ only in whether they start from an IAddress or from an AddressDto that
 * already exists. AddressInfoToNewAddressData stops after the wrapping step and returns the data
 * without involving any service.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// 状态指示按钮地址到新地址控制点转换
    /// </summary>
    public class AddressInfoToNewAddress
    {
        /// <summary>
        /// 状态指示按钮地址到新地址控制点转换
        /// </summary>
        /// <param name="addressInfo">变量控制点</param>
        /// <param name="deviceService">设备服务</param>
        /// <param name="addressLabelService">地址标签服务</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static NewAddressInfo AddressInfoToNewAddressInfo(
            [NotNull] IAddress addressInfo,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            // The arguments are all checked before any conversion or container lookup, so a
            // missing one throws with its parameter name and nothing is resolved or built.
            if (addressInfo == null)
            {
                throw new ArgumentNullException(nameof(addressInfo));
            }
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }
            // Converting to an AddressDto first lets this overload share the AddressData and Load
            // path with the DTO overload below.
            var dto = AddressToNewAddressDto.AddressInfoToAddressDto(addressInfo);
            var data = new AddressData(dto);
            // Each call resolves a new NewAddressInfo and returns whatever Load returns, with the
            // data type always fixed to Bool and the two flags set the same way in both overloads.
            return IoC.Resolve<NewAddressInfo>().Load(data, deviceService, addressLabelService, DataTypeCase.Bool, true, true);
        }

        /// <summary>
        /// 经过导入数据重新实例化到变量控制点
        /// </summary>
        /// <param name="dto">导入数据传输对象</param>
        /// <param name="deviceService"></param>
        /// <param name="addressLabelService"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static NewAddressInfo AddressInfoToNewAddressInfo(AddressDto dto,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            // Only the services are checked here, because the DTO is passed straight into
            // AddressData without a check of its own.
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }
            var data = new AddressData(dto);
            return IoC.Resolve<NewAddressInfo>().Load(data, deviceService, addressLabelService, DataTypeCase.Bool, true, true);
        }

        /// <summary>
        /// 状态指示按钮地址到新地址控制点数据转换
        /// </summary>
        /// <param name="addressInfo">变量控制点</param>
        /// <returns></returns>
        public static AddressData AddressInfoToNewAddressData([NotNull] IAddress addressInfo)
        {
            // Uses the same DTO-then-AddressData steps as the first overload, but has no Load, so
            // no services are needed.
            var dto = AddressToNewAddressDto.AddressInfoToAddressDto(addressInfo);
            return new AddressData(dto);
        }
    }
}
