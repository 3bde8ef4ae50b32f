using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动条 数据传输对象
    /// </summary>
    [DataContractAttribute(Name = "SlidingInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SlidingInfoDto : ComponentBaseDto
    {
        #region 属性

        /// <summary>
        /// 滑动条的背景
        /// </summary>
        [DataMember(Name = "BackgroundGraph", EmitDefaultValue = false)]
        public GraphPropertyInfoDto BackgroundGraph { get; set; }


        /// <summary>
        /// 滑块图形
        /// </summary>
        [DataMember(Name = "SliderGraph", EmitDefaultValue = false)]
        public GraphPropertyInfoDto SliderGraph { get; set; }


        /// <summary>
        /// 滑块刻度信息
        /// </summary>
        [DataMember(Name = "SlidingScale", EmitDefaultValue = false)]
        public SlidingScaleInfoDto SlidingScale { get; set; }


        /// <summary>
        /// 显示控制信息
        /// </summary>
        [DataMember(Name = "DisplaySettings", EmitDefaultValue = false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings { get; set; }


        /// <summary>
        /// 滑块一般信息
        /// </summary>
        [DataMember(Name = "SlidingGenera", EmitDefaultValue = false)]
        public SlidingGeneraInfoDto SlidingGenera { get; set; }


        /// <summary>
        /// 控制设置属性
        /// </summary>
        [DataMember(Name = "ControlSettings", EmitDefaultValue = false)]
        public ControlSettingsPropertyInfoDto ControlSettings { get; set; }


        /// <summary>
        /// 版本号
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }


        /// <summary>
        /// 图形动态化
        /// </summary>
        [DataMember(Name = "DynamicGraphInfo", EmitDefaultValue = false, Order = 1)]
        public DynamicGraphInfoDto DynamicGraphInfo { get; set; }


        #endregion
    }
}
