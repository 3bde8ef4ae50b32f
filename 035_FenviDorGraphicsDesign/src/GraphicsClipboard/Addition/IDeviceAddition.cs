using System;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
    /// <summary>
    /// 系统配置的附加数据接口.
    /// </summary>
    public interface IDeviceAddition
    {
        /// <summary>
        /// 按id获取设备类型.
        /// </summary>
        /// <param name="deviceId">
        /// 要获取的设备id,如果是全局变量的id,则总是返回<see cref="DeviceType.Siemens"/>.
        /// </param>
        DeviceType GetDeviceType(Guid deviceId);

        /// <summary>
        /// 按id获取PlcId.
        /// </summary>
        /// <param name="deviceId">
        /// 要获取的设备id,如果是全局变量的id,则总是返回0.
        /// </param>
        int GetPlcId(Guid deviceId);
    }
}
