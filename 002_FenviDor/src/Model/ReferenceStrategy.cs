using System;

using Torvoto.Annotations;
using FenviDor.Reference;


namespace FenviDor.Model
{
	/// <summary>
	/// 引用策略
	/// </summary>
	internal class ReferenceStrategy : IReferenceStrategy
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="instance">实例</param>
		/// <exception cref="T:System.ArgumentNullException">instance不能为null</exception>
		public ReferenceStrategy([NotNull] Object instance)
		{
			#region Preconditions

			if (instance == null)
				throw new ArgumentNullException("instance");

			#endregion

			// The instance, not the strategy, is the sender of every event raised here.
			_instance = instance;
		}

		/// <summary>
		/// 实例
		/// </summary>
		private readonly Object _instance;

		#region Implementation of IReferenceStrategy

		/// <summary>
		/// 已通知引用
		/// </summary>
		public void NotifyReferencing()
		{
			// With no subscribers, each Notify method does nothing.
			if (Referencing != null)
				Referencing(_instance, EventArgs.Empty);
		}

		/// <summary>
		/// 已通知被引用
		/// </summary>
		/// <param name="args">事件参数</param>
		public void NotifyReferenced(ReferenceEventArgs args)
		{
			// Referencing and UnReferenced carry EventArgs.Empty; only Referenced and
			// UnReferencing pass caller args.
			if (Referenced != null)
				Referenced(_instance, args);
		}

		/// <summary>
		/// 已通知取消引用
		/// </summary>
		/// <param name="args">事件参数</param>
		public void NotifyUnReferencing(ReferenceEventArgs args)
		{
			if (UnReferencing != null)
				UnReferencing(_instance, args);
		}

		/// <summary>
		/// 已通知被取消引用
		/// </summary>
		public void NotifyUnReferenced()
		{
			if (UnReferenced != null)
				UnReferenced(_instance, EventArgs.Empty);
		}

		/// <summary>
		/// 发生引用时
		/// </summary>
		public event EventHandler Referencing;
		/// <summary>
		/// 已被引用时
		/// </summary>
		public event EventHandler<ReferenceEventArgs> Referenced;
		/// <summary>
		/// 发生取消引用时
		/// </summary>
		public event EventHandler<ReferenceEventArgs> UnReferencing;
		/// <summary>
		/// 已被取消引用时
		/// </summary>
		public event EventHandler UnReferenced;

		#endregion
	}
}
