using System.Runtime.Serialization;

using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 逻辑演算条件项目
	/// </summary>
	[DataContract(
			Name = "LogicConditionItem",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LogicConditionItemDto
	{
		/// <summary>
		/// 逻辑演算条件类型( 开头,AND,OR )
		/// </summary>
		[DataMember(Name = "LogicRelation", EmitDefaultValue = false)]
		public RelationshipTypeDto LogicRelation { get; set; }
		/// <summary>
		/// 逻辑演算条件类型( bit, word )
		/// </summary>
		[DataMember(Name = "LogicCondition", EmitDefaultValue = false)]
		public LogicConditionTypeDto LogicCondition { get; set; }
		/// <summary>
		/// Bit逻辑演算条件
		/// </summary>
		[DataMember(Name = "BitLogic", EmitDefaultValue = false)]
		public BitLogicConditionDto BitLogic { get; set; }
		/// <summary>
		/// Word逻辑演算条件
		/// </summary>
		[DataMember(Name = "WordLogic", EmitDefaultValue = false)]
		public WordLogicConditionDto WordLogic { get; set; }
	}
}
