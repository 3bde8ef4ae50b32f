using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    /// 数据块取值范围最小值最大值类型
    /// </summary>
    [DataContract(Name = "DataBlockScaleMinMaxType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum DataBlockScaleMinMaxTypeDto
    {
        /// <summary>
        /// 采用已存在的
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "UseExist")]
        UseExist,
        /// <summary>
        /// 自定义设定 
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "CustomSet")]
        CustomSet,
    }
}
