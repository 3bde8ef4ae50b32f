using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 邮件定位样表。
	/// </summary>
	public static class EmailConfigLocationTable
	{
		/// <summary>
		/// 发送状态位定位帧。
		/// </summary>
		public static IdentityLocationFrame SendStatus = new IdentityLocationFrame("SendStatus");
		
		/// <summary>
		/// 返回状态位定位帧。
		/// </summary>
		public static IdentityLocationFrame ReturnStatus = new IdentityLocationFrame("ReturnStatus");
	}
}
