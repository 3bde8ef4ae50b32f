using System;
using System.Runtime.Serialization;

namespace Torvoto.Core
{
	/// <summary>
	/// 服务配置异常类
	/// </summary>
	[Serializable]
	public class ServiceConfigException:Exception
	{
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceConfigException():base()
		{
		}
		
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceConfigException(string message):base(message)
		{
		}
		
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceConfigException(string message,Exception inner):base(message,inner)
		{
		}
		
		/// <summary>
		/// 实现基类中对应的虚方法。
		/// </summary>
		protected ServiceConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
