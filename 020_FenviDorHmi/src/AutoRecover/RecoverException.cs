using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.AutoRecover
{
	/// <summary>
	/// 表示自动恢复数据时发生错误所产生的异常
	/// </summary>
	[Serializable]
	public class RecoverException : Exception
	{
		#region 构建函数
		/// <summary>
		/// 初始化<see cref="RecoverException"/>的新实例
		/// </summary>
		public RecoverException ()
		{
		}

		/// <summary>
		/// 初始化<see cref="RecoverException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		public RecoverException (string message)
			: base (message)
		{
		}

		/// <summary>
		/// 初始化<see cref="RecoverException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		/// <param name="inner">导致此异常的原因的异常</param>
		public RecoverException (string message, Exception inner)
			: base (message, inner)
		{
		}

		/// <summary>
		/// 初始化<see cref="RecoverException"/>的新实例
		/// </summary>
		/// <param name="info">表示有关引发的异常的序列化的对象数据</param>
		/// <param name="context">表示有关引发的异常的序列化的对象数据</param>
		protected RecoverException (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}
		#endregion
	}
}
