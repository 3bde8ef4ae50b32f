using System.Runtime.Serialization;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Common.NotificationSettings
{
	/// <summary>
	/// Word通知
	/// </summary>
	[DataContract(
			Name = "WordNotification",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class WordNotificationDto
	{
		/// <summary>
		/// 对象地址
		/// </summary>
		[DataMember(Name = "Address", EmitDefaultValue = false)]
		public AddressDto Address { get; set; }
		/// <summary>
		/// 字值
		/// </summary>
		[DataMember(Name = "WordValue", EmitDefaultValue = false)]
		public object WordValue { get; set; }
	}
}
