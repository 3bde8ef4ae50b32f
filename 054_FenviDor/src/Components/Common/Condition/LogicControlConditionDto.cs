using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 逻辑控制条件
	/// </summary>
	[DataContract(
			Name = "LogicControlCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class LogicControlConditionDto
	{
		/// <summary>
		/// 逻辑演算条件项目
		/// </summary>
		[DataMember(Name = "LogicConditionItems", EmitDefaultValue = false)]
		public List<LogicConditionItemDto> LogicConditionItems { get; set; }
	}
}
