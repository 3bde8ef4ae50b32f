using System.Runtime.Serialization;

using FenviDor.Components.Parts;
using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.NotificationSettings
{
	/// <summary>
	/// Bit通知
	/// </summary>
	[DataContract(
			Name = "BitNotification",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class BitNotificationDto
	{
		/// <summary>
		/// 对象地址(ON)
		/// </summary>
		[DataMember(Name = "Address", EmitDefaultValue = false)]
		public AddressDto Address { get; set; }
		/// <summary>
		/// 动作(ON/OFF/ON/OFF/否定)
		/// </summary>
		[DataMember(Name = "NotifyAction", EmitDefaultValue = false)]
		public BitNotifyActionTypeDto NotifyAction { get; set; }
		/// <summary>
		/// 脉宽时间
		/// </summary>
		[DataMember(Name = "PulseInterval", EmitDefaultValue = false)]
		public int PulseInterval { get; set; }
	}
}
