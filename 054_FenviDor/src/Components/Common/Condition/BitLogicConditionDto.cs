using System.Runtime.Serialization;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// Bit逻辑演算条件
	/// </summary>
	[DataContract(
			Name = "BitLogicCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class BitLogicConditionDto
	{
		/// <summary>
		/// Bit
		/// </summary>
		[DataMember(Name = "Address", EmitDefaultValue = false)]
		public AddressDto Address { get; set; }
		/// <summary>
		/// Bit逻辑演算条件
		/// </summary>
		[DataMember(Name = "BitStatus", EmitDefaultValue = false)]
		public BitStatusTypeDto BitStatus { get; set; }
	}
}
