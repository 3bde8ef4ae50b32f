using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.AutoRecover
{
	/// <summary>
	/// 表示工程恢复错误的异常
	/// </summary>
	[Serializable]
	public class ProjectRecoverException : Exception
	{
		#region 构造函数
		/// <summary>
		/// 初始化<see cref="ProjectRecoverException"/>的新实例
		/// </summary>
		public ProjectRecoverException ()
		{
		}

		/// <summary>
		/// 初始化<see cref="ProjectRecoverException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		public ProjectRecoverException (string message)
			: base (message)
		{
		}

		/// <summary>
		/// 初始化<see cref="ProjectRecoverException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		/// <param name="inner">导致此异常的原因的异常</param>
		public ProjectRecoverException (string message, Exception inner)
			: base (message, inner)
		{
		}

		/// <summary>
		/// 初始化<see cref="ProjectRecoverException"/>的新实例
		/// </summary>
		/// <param name="info">表示有关引发的异常的序列化的对象数据</param>
		/// <param name="context">表示有关引发的异常的序列化的对象数据</param>
		protected ProjectRecoverException (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}
		#endregion
	}
}
