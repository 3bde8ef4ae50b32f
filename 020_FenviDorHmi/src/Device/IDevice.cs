using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// 设置设备.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// The identifier.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        DeviceType DeviceType { get; }

        /// <summary>
        /// 获取配置对象
        /// </summary>
        [CanBeNull]
        IDeviceConfiguration  TryGetConfiguration();


        /// <summary>
        /// 获取配置对象
        /// </summary>
        [NotNull]
        IDeviceConfiguration GetConfiguration();

    }
}
