using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑块刻度信息数据传输对象
    /// </summary>
    [DataContract(Name = "SlidingScaleInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SlidingScaleInfoDto
    {
        #region 属性

        /// <summary>
        /// 缩放刻度属性
        /// </summary>
        [DataMember(Name = "ScalePropertyInfo", EmitDefaultValue = false)]
        public ScalePropertyInfoDto ScalePropertyInfo { get; set; }


        #endregion
    }
}
