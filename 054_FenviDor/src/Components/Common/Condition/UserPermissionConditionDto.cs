using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Condition
{
	/// <summary>
	/// 使用者权限条件
	/// </summary>
	[DataContract(
			Name = "UserPermissionCondition",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class UserPermissionConditionDto
	{
		/// <summary>
		/// 使用者权限
		/// </summary>
		[DataMember(Name = "PermissionId", EmitDefaultValue = false)]
		public int? PermissionId { get; set; }
	}
}
