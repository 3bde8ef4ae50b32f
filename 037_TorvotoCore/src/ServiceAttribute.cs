using System;

namespace Torvoto.Core
{
	/// <summary>
	/// 声明服务的Attribute。
	/// </summary>
	[AttributeUsage(AttributeTargets.Method,AllowMultiple=false,Inherited=false)]
	public class ServiceAttribute:Attribute
	{
		string serviceName;
		
		/// <summary>
		/// 创建一个指定服务名的ServiceAttribute.
		/// </summary>
		public ServiceAttribute(string name)
		{
			// The name is stored as given; null, empty or duplicate names are not checked here.
			serviceName=name;
		}
		
		/// <summary>
		/// 服务名
		/// </summary>
		public string ServiceName{get{return serviceName;}}
	}
}
