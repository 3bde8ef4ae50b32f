/*
 * Holds the general settings of a bar graph element as a data contract: its shape and type, the
 * direction for the clavate or sector form, the zero split point and sector angles, the address
 * the value is read from, and its minimum and maximum. BarInfoDto holds one as Generic. Every
 * member has EmitDefaultValue = false, so nulls, zeros and false are left out of the serialized
 * form and read back as those defaults.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System.Runtime.Serialization;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 柱状图元的常规设置
    /// </summary>
    [DataContract(Name="BarGenericInfo",Namespace=DataContractConstants.Namespace)]
    public class BarGenericInfoDto
    {
        /// <summary>
        /// 通用柱状图形状信息查看器
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarShapeDto BarShape { get; set; }

        /// <summary>
        /// 柱状图类型信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarTypeDto BarType { get; set; }

        /// <summary>
        /// 棒状柱状图方向信息
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarClavateDirectionDto ClavateDirection { get; set; }

        /// <summary>
        /// 扇形柱状图通用朝向
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public BarSectorDirectionDto SectorDirection { get; set; }

        /// <summary>
        /// 零位分割
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public double Origin { get; set; }

        /// <summary>
        /// 扇形柱状图的角度设置
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public BarSecterAngleDto Angle { get; set; }

        /// <summary>
        /// 读取地址
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public AddressInfoDto ReadAddress { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Minimun { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public NumberInfoDto Maximun { get; set; }

        /// <summary>
        /// 标记区域
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
		public bool MarkingBlock { get; set; }

        /// <summary>
        /// Order = 1 places this member after every member without an Order in the serialized
        /// sequence, so older members keep their positions, and a null value is not written at all.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public NumberInfoDto OriginVariable { get; set; }

        /// <summary>
        /// This is also in the Order 1 group, and members with equal Order are written
        /// alphabetically, so it comes after OriginVariable. A version of 0 is omitted and reads
        /// back as 0.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
		public int Version { get; set; }
    }
}
