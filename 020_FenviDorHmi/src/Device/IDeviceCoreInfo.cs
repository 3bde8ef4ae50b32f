using System;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// 设备核心信息.
    /// </summary>
    public interface IDeviceCoreInfo
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        Guid Id { get; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// 类型
        /// </summary>
        int DeviceId { get; }
        /// <summary>
        /// 类型
        /// </summary>
        DeviceType DeviceType { get; }
        /// <summary>
        /// Additional name for the device, separate from Name.
        /// </summary>
        string DeviceAlias { get; }
    }
}
