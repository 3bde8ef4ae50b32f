using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑块一般信息数据传输对象
    /// </summary>
    [DataContract(Name = "SlidingGeneraInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SlidingGeneraInfoDto
    {
        #region 属性

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember(Name = "Type", EmitDefaultValue = false)]
        public SlidingTypeDto Type { get; set; }


        /// <summary>
        /// 滑动方向
        /// </summary>
        [DataMember(Name = "SlidingDirection", EmitDefaultValue = false)]
        public SlidingSlidingDirectionDto SlidingDirection { get; set; }


        /// <summary>
        /// 穿梭方向
        /// </summary>
        [DataMember(Name = "ShuttleDirection", EmitDefaultValue = false)]
        public SlidingShuttleDirectionDto ShuttleDirection { get; set; }


        /// <summary>
        /// 显示范围最小值
        /// </summary>
        [DataMember(Name = "Minimun", EmitDefaultValue = false)]
        public NumberInfoDto Minimun { get; set; }


        /// <summary>
        /// 显示范围最大值
        /// </summary>
        [DataMember(Name = "Maximun", EmitDefaultValue = false)]
        public NumberInfoDto Maximun { get; set; }


        /// <summary>
        /// 起点角度
        /// </summary>
        [DataMember(Name = "StartAngle", EmitDefaultValue = false)]
        public double StartAngle { get; set; }


        /// <summary>
        /// 是否指定进入自动轮转的顺序
        /// </summary>
        [DataMember(Name = "IsUseFocusOrder", EmitDefaultValue = false)]
        public bool IsUseFocusOrder { get; set; }


        /// <summary>
        /// 指定进入自动轮转的顺序
        /// </summary>
        [DataMember(Name = "Order", EmitDefaultValue = false)]
        public int Order { get; set; }


        /// <summary>
        /// 终点角度
        /// </summary>
        [DataMember(Name = "EndAngle", EmitDefaultValue = false)]
        public double EndAngle { get; set; }


        /// <summary>
        /// 缩放比
        /// </summary>
        [DataMember(Name = "Scale", EmitDefaultValue = false)]
        public double Scale { get; set; }


        /// <summary>
        /// 是否使用步距控制
        /// </summary>
        [DataMember(Name = "UseStep", EmitDefaultValue = false)]
        public bool UseStep { get; set; }


        /// <summary>
        /// 步距
        /// </summary>
        [DataMember(Name = "Step", EmitDefaultValue = false)]
        public double Step { get; set; }


        /// <summary>
        /// 是否实时改变尺标位置
        /// </summary>
        [DataMember(Name = "ChangeInRealTime", EmitDefaultValue = false)]
        public bool ChangeInRealTime { get; set; }


        /// <summary>
        /// 差值改变
        /// </summary>
        [DataMember(Name = "UseDiffBetweenTwo", EmitDefaultValue = false)]
        public bool UseDiffBetweenTwo { get; set; }


        /// <summary>
        /// 滑块读地址
        /// </summary>
        [DataMember(Name = "ReadAddress", EmitDefaultValue = false)]
        public AddressInfoDto ReadAddress { get; set; }


        /// <summary>
        /// 滑块控制地址
        /// </summary>
        [DataMember(Name = "WriteAddress", EmitDefaultValue = false)]
        public AddressInfoDto WriteAddress { get; set; }


        #endregion
    }
}
