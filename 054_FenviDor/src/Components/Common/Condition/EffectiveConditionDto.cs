using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 非表示/输入不可/使用者层次条件
	/// </summary>
	[DataContract(
			Name = "EffectiveCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class EffectiveConditionDto
	{
		/// <summary>
		/// 使用者层次条件
		/// </summary>
		[DataMember(Name = "IsUserLevel", EmitDefaultValue = false)]
		public bool IsUserLevel { get; set; }
		/// <summary>
		/// 使用者层次条件
		/// </summary>
		[DataMember(Name = "UserLevelCondition", EmitDefaultValue = false)]
		public UserLevelConditionDto UserLevelCondition { get; set; }
		/// <summary>
		/// 使用者权限允许条件
		/// </summary>
		[DataMember(Name = "IsUserPermission", EmitDefaultValue = false)]
		public bool IsUserPermission { get; set; }
		/// <summary>
		/// 使用者权限允许条件
		/// </summary>
		[DataMember(Name = "UserPermissionCondition", EmitDefaultValue = false)]
		public UserPermissionConditionDto UserPermissionCondition { get; set; }
		/// <summary>
		/// 逻辑控制条件
		/// </summary>
		[DataMember(Name = "IsLogicControl", EmitDefaultValue = false)]
		public bool IsLogicControl { get; set; }
		/// <summary>
		/// 逻辑控制条件
		/// </summary>
		[DataMember(Name = "LogicControlCondition", EmitDefaultValue = false)]
		public LogicControlConditionDto LogicControlCondition { get; set; }
	}
	
}
