using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 使用者层次条件
	/// </summary>
	[DataContract(
			Name = "UserLevelCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class UserLevelConditionDto
	{
		/// <summary>
		/// 层次
		/// </summary>
		[DataMember(Name = "Level", EmitDefaultValue = false)]
		public int? MinLevel { get; set; }
	}
}
