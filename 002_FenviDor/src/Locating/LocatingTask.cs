using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;


namespace FenviDor.Locating
{
	/// <summary>
	/// 定位任务
	/// </summary>
	public class LocatingTask
	{
		/// <summary>
		/// locating context
		/// </summary>
		private readonly LocatingContext _locatingContext;

		/// <summary>
		///   error回调
		/// </summary>
		private readonly Action<Error> _errorCallback;

		/// <summary>
		///   task
		/// </summary>
		private TaskCompletionSource<object> _taskCompletionSource;

		/// <summary>
		///   获取task
		/// </summary>
		[NotNull]
		public Task Task
		{
			// Callers await this task; it completes only through the completion source, which the
			// constructor creates fresh for each instance.
			get { return _taskCompletionSource.Task; }
		}

		/// <summary>
		///   构造函数
		/// </summary>
		/// <param name="locatingContext">locatingcontext</param>
		/// <param name="token">cancellation token</param>
		/// <param name="errorCallback">error回调</param>
		public LocatingTask(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{


		    _locatingContext = locatingContext;
			_errorCallback = errorCallback;
			// Created here so Task is never null once the object exists.
			_taskCompletionSource = new TaskCompletionSource<object>();
			token.Register(() => _taskCompletionSource.TrySetCanceled());
		}
	}
}
