using System.Runtime.Serialization;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// CSV导出位置类型
    /// </summary>
    [DataContract(Name = "CSVExportLocationType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum CSVExportLocationTypeDto
    {
        /// <summary>
        /// 导出位置
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "ExportLocation")]
        ExportLocation,
        /// <summary>
        /// 寄存器指定位置
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "RegisterLocation")]
        RegisterLocation,
    }
}
