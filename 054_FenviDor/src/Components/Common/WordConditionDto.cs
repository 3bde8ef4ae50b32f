using System.Runtime.Serialization;

namespace FenviDor.Components.Common
{
	/// <summary>
	/// 字条件 
	/// </summary>
	[DataContract(
			Name = "WordCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class WordConditionDto
	{
		/// <summary>
		/// 使用比较的对象
		/// </summary>
		[DataMember(Name = "ComparatorA", EmitDefaultValue = false)]
		public FenviDor.Models.HMI.ComparatorTypeDto ComparatorA { get; set; }
		/// <summary>
		/// 作为比较而使用对象
		/// </summary>
		[DataMember(Name = "ComparatorB", EmitDefaultValue = false)]
		public FenviDor.Models.HMI.ComparatorTypeDto ComparatorB { get; set; }
		/// <summary>
		/// 关系
		/// </summary>
		[DataMember(Name = "Relationship", EmitDefaultValue = false)]
		public FenviDor.Models.HMI.RelationshipTypeDto Relationship { get; set; }
		/// <summary>
		/// 变数 A
		/// </summary>
		[DataMember(Name = "VariableA", EmitDefaultValue = false)]
		public VariableDto VariableA { get; set; }
		/// <summary>
		/// 变数 B
		/// </summary>
		[DataMember(Name = "VariableB", EmitDefaultValue = false)]
		public VariableDto VariableB { get; set; }
	}
}
