using System;
using System.Diagnostics;

using ContinuousLinq.Reactive;


namespace FenviDor.Model
{
	/// <summary>
	/// 用于观察者对象的可Dispose的ReactiveObject的基类
	/// </summary>
	public abstract class DisposableReactiveObject : ReactiveObject
	{
		#region De/Constructors

		/// <summary>
		/// .ctor
		/// </summary>
		protected DisposableReactiveObject() { }

		/// <summary>
		/// Finalizer
		/// </summary>
		~DisposableReactiveObject()
		{
			// The finalizer passes false, so DisposeCore never runs on the finalizer thread.
			Dispose(false);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Disposed状态
		/// </summary>
		private bool _disposed = false;

		#endregion
		#region IDisposable Members

		/// <summary>
		/// 释放资源
		/// </summary>
		[DebuggerStepThrough]
		public void Dispose()
		{
			Dispose(true);
			// Finalization is skipped after an explicit dispose.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Overridable IDisposable implementation
		/// </summary>
		/// <param name="disposing">是否释放托管资源</param>
		protected virtual void Dispose(bool disposing)
		{
			// Guards against repeat calls, so DisposeCore runs at most once.
			if (this._disposed)
				return;

			if (disposing)
			{
				this.DisposeCore();
			}
			this._disposed = true;
		}

		/// <summary>
		/// 释放核心，主要用于取消对一些没有生命周期短于该对象的事件的注册
		/// </summary>
		protected virtual void DisposeCore() { }

		#endregion
	}
}
