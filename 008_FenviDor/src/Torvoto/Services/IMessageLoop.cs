namespace Torvoto.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    /// <summary>
    ///     The UI thread's message loop: runs work on that thread, now or later.
    /// </summary>
    public interface IMessageLoop
    {
        /// <summary>
        ///     The thread of the loop.
        /// </summary>
        Thread Thread { get; }

        Dispatcher Dispatcher { get; }

        /// <summary>
        ///     Runs the callback on the loop's thread later; the task ends when it has run.
        /// </summary>
        Task InvokeAsync(Action callback);

        Task<T> InvokeAsync<T>(Func<T> callback);

        /// <summary>
        ///     Runs the callback on the loop's thread later, without waiting for it.
        /// </summary>
        void InvokeAsyncAndForget(Action callback);

        /// <summary>
        ///     Runs the callback at once on the loop's thread: directly when called there, else waiting for the loop.
        /// </summary>
        T InvokeIfRequired<T>(Func<T> callback);

        void InvokeIfRequired(Action callback);
    }
}
