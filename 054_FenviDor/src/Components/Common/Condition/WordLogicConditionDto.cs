using System.Runtime.Serialization;

using FenviDor.Components.Common;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// Word逻辑演算条件
	/// </summary>
	[DataContract(
			Name = "WordLogicCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class WordLogicConditionDto
	{
		/// <summary>
		/// Word
		/// </summary>
		[DataMember(Name = "Address", EmitDefaultValue = false)]
		public AddressDto Address { get; set; }
		/// <summary>
		/// Word逻辑演算条件
		/// </summary>
		[DataMember(Name = "WordCondition", EmitDefaultValue = false)]
		public WordConditionDto WordCondition { get; set; }
	}
}
