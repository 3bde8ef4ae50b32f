namespace FenviDor.Components.Parts.TouchSourcePart
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using FenviDor.Models.HMI;

	/// <summary>
	/// 触点占位图元常规设置
	/// </summary>
	[DataContract(Name="TouchSourceGenericInfo",Namespace=DataContractConstants.Namespace)]
	public class TouchSourceGenericInfoDto
	{
		/// <summary>
		/// 触发方式
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public TouchSimulationModesDto TouchSimulationMode{get; set;}

		/// <summary>
		/// 通道号地址
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public AddressInfoDto WordParam1{ get; set; }

		/// <summary>
		/// 手点数量地址
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public AddressInfoDto WordParam2{get; set;}


		#region 定时器触发		
		/// <summary>
		/// 触发方式
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public FenviDor.Components.Parts.TimerPart.TriggerConditionDto TriggerCondition{get;set;}

		/// <summary>
		/// 触发条件
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public FenviDor.Components.Parts.TimerPart.TriggerModeDto TriggerMode{get; set;}

		/// <summary>
		/// 自动复位
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public bool AutoReset{ get; set; }

		/// <summary>
		/// 触发地址
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public AddressInfoDto TriggerBitAddress { get; set; }

		/// <summary>
		/// 定时器地址
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public AddressInfoDto TriggerWordAddress { get; set; }

		/// <summary>
		/// 触发条件
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<GraphicsVisibilityConditionInfoDto> TriggerConditions { get; set; }
		#endregion
	}
}
