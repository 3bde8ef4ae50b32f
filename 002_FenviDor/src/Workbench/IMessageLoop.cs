using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace FenviDor.Workbench
{
    /// <summary>
    /// The UI thread's message loop: work handed to it runs on that thread, in order.
    /// </summary>
    public interface IMessageLoop
    {
        /// <summary>
        /// The UI thread; its cultures are the ones background work takes over.
        /// </summary>
        Thread Thread { get; }

        Dispatcher Dispatcher { get; }

        /// <summary>
        /// Queues the action on the UI thread; the task ends when it has run (or faults with its exception).
        /// </summary>
        Task InvokeAsync(Action callback);

        Task InvokeAsync(Action callback, DispatcherPriority priority);

        Task<T> InvokeAsync<T>(Func<T> callback);

        /// <summary>
        /// Queues the action on the UI thread and does not wait for it.
        /// </summary>
        void InvokeAsyncAndForget(Action callback);

        /// <summary>
        /// Runs the function at once on the UI thread, from the UI thread directly and from any
        /// other thread by waiting for it there.
        /// </summary>
        T InvokeIfRequired<T>(Func<T> callback);

        void InvokeIfRequired(Action callback);
    }
}
