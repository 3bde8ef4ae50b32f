namespace FenviDor.Components.Parts.BarPart
{
    using System.Runtime.Serialization;
    
    /// <summary>
    /// 扇形柱状图的角度设置
    /// </summary>
    [DataContract(Name = "BarSecterAngle", Namespace = DataContractConstants.Namespace)]
    public class BarSecterAngleDto
    {
        /// <summary>
        /// 扇形柱状图的半径与内径的比值
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double Scale { get; set; }

        /// <summary>
        /// 起始角度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double StartAngle { get; set; }

        /// <summary>
        /// 结束角度
        /// </summary>    
        [DataMember(EmitDefaultValue = false)]
        public double EndAngle { get; set; }
    }
}
