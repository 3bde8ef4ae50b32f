/*
 * The top-level data contract for a touch-source placeholder element. It extends ComponentBaseDto
 * with its general trigger settings and with a position that serves as its display settings, and
 * null members are left out.
 */
namespace FenviDor.Components.Parts.TouchSourcePart
{
	using System.Runtime.Serialization;
	using FenviDor.Components.Graphicses;
	using FenviDor.Models.HMI;
	using FenviDor.GraphicsDesign;

	/// <summary>
	/// 触点占位图元的基本信息
	/// </summary>
	[DataContract(Name="TouchSourceInfo",Namespace=DataContractConstants.Namespace)]
	public class TouchSourceInfoDto:ComponentBaseDto
	{
		/// <summary>
		/// 常规设置
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public TouchSourceGenericInfoDto GenericSettings{ get; set; }

		/// <summary>
		/// 显示设置
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public GraphicsPositionDto DisplaySettings{ get; set; }

		/// <summary>
		/// It is serialized after the members without an Order, and 0 is not written.
		/// </summary>
		[DataMember(Order = 1, EmitDefaultValue = false)]
		public int Version { get; set; }

		/// <summary>
		/// It is in the Order 1 group and is written alphabetically before Version. Null is
		/// omitted.
		/// </summary>
		[DataMember(Order = 1, EmitDefaultValue = false)]
		public DynamicGraphInfoDto DynamicGraphInfo { get; set; }
	}
}
