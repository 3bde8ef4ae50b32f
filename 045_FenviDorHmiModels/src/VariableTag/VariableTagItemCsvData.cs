using System;
using FenviDor.Hmi.DeviceTag;

namespace FenviDor.Hmi.Models.VariableTag
{
    /// <summary>
    /// 实用变量标签项集合。
    /// </summary>
    [Serializable]
    public class VariableTagItemCsvData : VariableTagItemData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int TagId { get; set; }
    }
}
