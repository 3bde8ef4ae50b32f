using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑动图形信息
    /// </summary>
    [DataContract(Name = "SlidingGraphInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SlidingGraphInfoDto
    {
        #region 属性

        /// <summary>
        /// 是否使用滑动图形颜色
        /// </summary>
        [DataMember(Name = "UseSlidingGraph", EmitDefaultValue = false)]
        public bool UseSlidingGraph { get; set; }


        /// <summary>
        /// 滑块轨迹边框颜色
        /// </summary>
        [DataMember(Name = "SlidingBorderColor", EmitDefaultValue = false)]
        public string SlidingBorderColor { get; set; }


        /// <summary>
        /// 滑块轨迹边框颜色背景透明
        /// </summary>
        [DataMember(Name = "IsSlidingBorderLimpid", EmitDefaultValue = false)]
        public bool IsSlidingBorderLimpid { get; set; }


        /// <summary>
        /// 滑块轨迹背景颜色
        /// </summary>
        [DataMember(Name = "SlidingBgColor", EmitDefaultValue = false)]
        public string SlidingBgColor { get; set; }


        /// <summary>
        /// 滑块轨迹背景颜色背景透明
        /// </summary>
        [DataMember(Name = "IsSlidingBgLimpid", EmitDefaultValue = false)]
        public bool IsSlidingBgLimpid { get; set; }


        /// <summary>
        /// 滑块轨道颜色
        /// </summary>
        [DataMember(Name = "SlidingLocusColor", EmitDefaultValue = false)]
        public string SlidingLocusColor { get; set; }


        /// <summary>
        /// 滑块轨道颜色背景透明
        /// </summary>
        [DataMember(Name = "IsSlidingLocusLimpid", EmitDefaultValue = false)]
        public bool IsSlidingLocusLimpid { get; set; }


        /// <summary>
        /// 滑块颜色
        /// </summary>
        [DataMember(Name = "SlidingColor", EmitDefaultValue = false)]
        public string SlidingColor { get; set; }


        /// <summary>
        /// 滑块宽度
        /// </summary>
        [DataMember(Name = "SlidingWidth", EmitDefaultValue = false)]
        public uint SlidingWidth { get; set; }


        /// <summary>
        /// 滑块样式
        /// </summary>
        [DataMember(Name = "SlidingStyle", EmitDefaultValue = false)]
        public int SlidingStyle { get; set; }


        #endregion
    }
}
