using System;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// 数组下标标签数据(GBD/TPDU)
    /// </summary>
    public class DeviceStructTagArrayItemData
    {
        public Int32 Id { get; set; }
        /// <summary>
        /// 标签名
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// 数组下标
        /// </summary>
        public Int32? Index { get; set; }
        public String Comments { get; set; }
    }
}
