using System;
using System.Runtime.Serialization;

using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.NotificationSettings
{
	/// <summary>
	/// 通知设置
	/// </summary>
	[DataContract(
			Name = "NotificationSettings",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class NotificationSettingsDto
	{
		/// <summary>
		/// 启用BIT
		/// </summary>
		[DataMember(Name = "IsTriggerBit", EmitDefaultValue = false)]
		public bool IsTriggerBit { get; set; }
		/// <summary>
		/// BIT通知设置
		/// </summary>
		[DataMember(Name = "BitNotification", EmitDefaultValue = false)]
		public BitNotificationDto BitNotification { get; set; }
		/// <summary>
		/// 启用字
		/// </summary>
		[DataMember(Name = "IsTriggerWord", EmitDefaultValue = false)]
		public bool IsTriggerWord { get; set; }
		/// <summary>
		/// 字通知设置
		/// </summary>
		[DataMember(Name = "WordNotification", EmitDefaultValue = false)]
		public WordNotificationDto WordNotification { get; set; }
		/// <summary>
		/// 启用宏
		/// </summary>
		[DataMember(Name = "IsTriggerMacro", EmitDefaultValue = false)]
		public bool IsTriggerMacro { get; set; }
		/// <summary>
		/// 宏的Id
		/// </summary>
		[DataMember(Name = "MacroId", EmitDefaultValue = false)]
		public Guid? MacroId { get; set; }
	}
}
