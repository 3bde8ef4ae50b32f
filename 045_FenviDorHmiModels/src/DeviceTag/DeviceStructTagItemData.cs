using System;
using FenviDor.Hmi.DeviceTag;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// 项目标签数据
    /// </summary>
    public class DeviceStructTagItemData : IDeviceStructTagItemData
    {
        /// <summary>
        /// Start and End are inclusive bounds; with Start 0 and End 9 the array has ten elements.
        /// </summary>
        public Int32 Id { get; set; }
        /// <summary>
        /// 标签名
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public String DataType { get; set; }
        /// <summary>
        /// 是否数组
        /// </summary>
        public Boolean IsArray { get; set; }
        /// <summary>
        /// 数组开始下标
        /// </summary>
        public Int32 Start { get; set; }
        /// <summary>
        /// 数组结束下标
        /// </summary>
        public Int32 End { get; set; }
        /// <summary>
        /// 数据最大值
        /// </summary>
        public Int32 Maxvalue { get; set; }
        /// <summary>
        /// 数据最小值
        /// </summary>
        public Int32 Minvalue { get; set; }
        /// <summary>
        /// 站号(目前只用于配置扫描项中的MODBUS-RTU设备)
        /// </summary>
        public Int32 StationNo { get; set; }
        public String Comments { get; set; }
    }
}
