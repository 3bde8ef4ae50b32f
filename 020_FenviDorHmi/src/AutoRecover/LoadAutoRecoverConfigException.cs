using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.AutoRecover
{
	/// <summary>
	/// 表示读取自动恢复的配置时发生错误的信息
	/// </summary>
	[Serializable]
	public class LoadAutoRecoverConfigException : Exception
	{
		#region 构造函数
		/// <summary>
		/// 初始化<see cref="LoadAutoRecoverConfigException"/>的新实例
		/// </summary>
		public LoadAutoRecoverConfigException ()
		{
		}

		/// <summary>
		/// 初始化<see cref="LoadAutoRecoverConfigException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		public LoadAutoRecoverConfigException (string message)
			: base (message)
		{
		}

		/// <summary>
		/// 初始化<see cref="LoadAutoRecoverConfigException"/>的新实例
		/// </summary>
		/// <param name="message">描述此异常原因的消息</param>
		/// <param name="inner">导致此异常的原因的异常</param>
		public LoadAutoRecoverConfigException (string message, Exception inner)
			: base (message, inner)
		{
		}

		/// <summary>
		/// 初始化<see cref="LoadAutoRecoverConfigException"/>的新实例
		/// </summary>
		/// <param name="info">表示有关引发的异常的序列化的对象数据</param>
		/// <param name="context">表示有关引发的异常的序列化的对象数据</param>
		protected LoadAutoRecoverConfigException (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}
		#endregion
	}
}
