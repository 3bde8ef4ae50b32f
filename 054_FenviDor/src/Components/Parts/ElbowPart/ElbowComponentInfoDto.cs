using System;
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.ElbowPart


{
    /// <summary>
    ///  肘箱部件信息
    /// </summary>
    [DataContract(Name = "ElbowComponentInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class ElbowComponentInfoDto : ComponentBaseDto
    {
        /// <summary>
        /// 图符属性
        /// </summary>
        [DataMember(Name = "GraphicsesProperty", EmitDefaultValue = false)]
        public GraphPropertyInfoDto GraphicsesProperty { get; set; }

        /// <summary>
        /// 显示设置信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }

        #region Extended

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
