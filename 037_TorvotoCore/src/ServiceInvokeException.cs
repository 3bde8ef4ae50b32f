/*
 * Carries the failed service's name and its call arguments along with the message and inner
 * exception. Each public constructor stores both values, and GetObjectData and the serialization
 * constructor carry them under the keys ServiceName and Parameters.
 */
using System;
using System.Runtime.Serialization;

using ICSharpCode.Core;

namespace Torvoto.Core
{
	/// <summary>
	/// 服务调用异常类，当调用服务出现异常或
	/// 服务对象出现不可预料错误时，抛出此异常。
	/// </summary>
	[Serializable]
	public class ServiceInvokeException:Exception
	{
		string serviceName;
		object[] parameters;
		
		/// <summary>
		/// The private setters keep these values fixed after construction; in this class only the
		/// serialization constructor goes through them.
		/// </summary>
		public string ServiceName
		{
			get{return serviceName;}
			private set{serviceName=value;}
		}
		
		public object[] Parameters
		{
			get{return parameters;}
			private set{parameters=value;}
		}
		
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceInvokeException(string serviceName,object[] parameters):base()
		{
			this.serviceName=serviceName;
			this.parameters=parameters;
		}
		
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceInvokeException(string serviceName,object[] parameters,string message):base(message)
		{
			this.serviceName=serviceName;
			this.parameters=parameters;
		}
		
		/// <summary>
		/// 实现默认方法。
		/// </summary>
		public ServiceInvokeException(string serviceName,object[] parameters,string message,Exception inner):base(message,inner)
		{
			this.serviceName=serviceName;
			this.parameters=parameters;
		}
		
		/// <summary>
		/// 实现默认方法,此时缺省的消息由资源
		///	${res:Torvoto.Core.AppService.ServiceInvokeFail}与serviceName格式化得到。
		/// </summary>
		public ServiceInvokeException(string serviceName,object[] parameters,Exception inner):base(string.Format(StringParser.Parse("${res:Torvoto.Core.AppService.ServiceInvokeFail}"),serviceName),inner)
		{
			// The resource text is formatted with serviceName as argument 0; the parameters do not
			// appear in the message.
			this.serviceName=serviceName;
			this.parameters=parameters;
		}
		
		/// <summary>
		/// 实现基类中对应的虚方法。
		/// </summary>
		protected ServiceInvokeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.ServiceName=info.GetString("ServiceName");
			// The cast restores the array that GetObjectData wrote under the same key; a missing
			// key makes GetValue throw.
			this.Parameters=(object[])info.GetValue("Parameters",typeof(object[]));
		}
		
		/// <summary>
		/// 实现基类中对应的虚方法。
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ServiceName", this.ServiceName);
			info.AddValue("Parameters",this.Parameters);
			// Calling the base also stores the message, the inner exception and the stack data.
			base.GetObjectData(info,context);
		}
	}
}
