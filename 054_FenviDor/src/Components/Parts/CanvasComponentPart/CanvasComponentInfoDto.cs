using System;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    ///  画布组件信息
    /// </summary>
    [DataContract(Name = "CanvasComponentInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class CanvasComponentInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 通用属性信息
        /// </summary>
        [DataMember(Name = "NormalInfo", EmitDefaultValue = false)]
        public CanvasComponentNormalInfoDto NormalInfo { get; set; }

        #region Extended

        /// <summary>
        /// 显示设置
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", Order = 1, EmitDefaultValue = false)]
        public int Version { get; set; }

        /// <summary>
        /// 动态图符
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", Order = 1, EmitDefaultValue = false)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }

        #endregion Extended
    }
}
