/*
 * Describes a device that addresses can be chosen from, as a plain IDevice: its identity, type,
 * station number range and registers, with register lookup by id and address width. It has no
 * device configuration behind it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.Rules;
using ICSharpCode.Core;
using Torvoto.Annotations;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 地址可选择的地址站
    /// </summary>
    public class AddressDeviceInfo:IDevice
    {
        /// <summary>
        /// 设备实例标识
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// The interface's Id returns the same value as DeviceId.
        /// </summary>
        Guid IDevice.Id
        {
            get { return DeviceId; }
        }

        public string Name { get; set; }

        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// TryGetConfiguration always returns null and GetConfiguration always throws
        /// NotSupportedException, so this object never supplies a configuration.
        /// </summary>
        public IDeviceConfiguration TryGetConfiguration()
        {
            return null;
        }

        public IDeviceConfiguration GetConfiguration()
        {
            throw new NotSupportedException();
        }

        public bool IsLocalDevice { get; set; }

        /// <summary>
        /// 是否使用变量所在的站
        /// </summary>
        public bool UseAddressStation { get; set; }

        /// <summary>
        /// 使用变量所在的站
        /// </summary>
        public AddressInfo AddressStation { get; set; }

        /// <summary>
        /// 默认站号
        /// </summary>
        public int DefaultStation { get; set; }

        /// <summary>
        /// 最小站号
        /// </summary>
        public int MinStation { get; set; }

        /// <summary>
        /// 最大站号
        /// </summary>
        public int MaxStation { get; set; }

        /// <summary>
        /// 获取设备的寄存器集合
        /// </summary>
        public Collection<RegisterInfo> Registers { get;private set; }

        /// <summary>
        /// 初始化<see cref="AddressDeviceInfo"/>的新实例.
        /// </summary>
        public AddressDeviceInfo()
        {
            // The collection is created once here and has a private setter, so Registers is never
            // null and callers fill it in place.
            Registers = new Collection<RegisterInfo>();
        }

        /// <summary>
        /// 根据寄存器标识，获取寄存器.
        /// </summary>
        /// <param name="registerId">寄存器标识。</param>
        public IRegister GetRegister(uint registerId,AddressWidthType addressWidthType)
        {
            // Returns the first register, in collection order, whose RealId and AddressWidth both
            // match, or null when none does; any duplicates after the first are never reached.
            return  Registers.FirstOrDefault(t => t.RealId == registerId && t.AddressWidth == addressWidthType);
        }
    }
}
