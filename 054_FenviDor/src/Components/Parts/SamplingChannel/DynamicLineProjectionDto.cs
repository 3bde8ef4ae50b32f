using System.Runtime.Serialization;

using FenviDor.Components.Common.LineMarkSetting;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 投影动态线
    /// </summary>
     [DataContract(Name = "DynamicLineProjection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class DynamicLineProjectionDto
    {
         /// <summary>
         /// 使用动态颜色
         /// </summary>
         [DataMember(Name = "UseDynamicLineColor", EmitDefaultValue = false)]
        public bool UseDynamicLineColor { get; set; }

         /// <summary>
         /// 动态颜色地址
         /// </summary>
         [DataMember(Name = "DynamicLineColorAddress", EmitDefaultValue = false)]
        public FenviDor.Hmi.Address.AddressDto DynamicLineColorAddress { get; set; }

         /// <summary>
         /// 使用X轴投影
         /// </summary>
         [DataMember(Name = "IsXAxisProjection", EmitDefaultValue = false)]
        public bool IsXAxisProjection { get; set; }

         /// <summary>
         /// 标记线设置
         /// </summary>
         [DataMember(Name = "LineMarkSetting", EmitDefaultValue = false)]
        public LineMarkSettingDto LineMarkSetting { get; set; }
    }
}
