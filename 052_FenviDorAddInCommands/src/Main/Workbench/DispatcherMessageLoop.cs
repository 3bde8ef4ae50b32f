using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using FenviDor.Workbench;

namespace FenviDor.Main.Workbench
{
    /// <summary>
    /// The message loop of the workbench's UI thread, over its dispatcher.
    /// </summary>
    public sealed class DispatcherMessageLoop : IMessageLoop
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherMessageLoop(Dispatcher dispatcher, SynchronizationContext synchronizationContext)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }
            _dispatcher = dispatcher;
            SynchronizationContext = synchronizationContext;
        }

        public Thread Thread
        {
            get { return _dispatcher.Thread; }
        }

        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        /// <summary>
        /// The synchronization context of the UI thread.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; private set; }

        public Task InvokeAsync(Action callback)
        {
            return InvokeAsync<object>(() =>
            {
                callback();
                return null;
            });
        }

        public Task InvokeAsync(Action callback, DispatcherPriority priority)
        {
            return InvokeAsync<object>(() =>
            {
                callback();
                return null;
            }, priority);
        }

        public Task<T> InvokeAsync<T>(Func<T> callback)
        {
            return InvokeAsync(callback, DispatcherPriority.Normal);
        }

        private Task<T> InvokeAsync<T>(Func<T> callback, DispatcherPriority priority)
        {
            var completion = new TaskCompletionSource<T>();
            _dispatcher.BeginInvoke(priority, new Action(() =>
            {
                try
                {
                    completion.SetResult(callback());
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            }));
            return completion.Task;
        }

        public void InvokeAsyncAndForget(Action callback)
        {
            _dispatcher.BeginInvoke(callback);
        }

        public T InvokeIfRequired<T>(Func<T> callback)
        {
            return _dispatcher.CheckAccess() ? callback() : _dispatcher.Invoke(callback);
        }

        public void InvokeIfRequired(Action callback)
        {
            if (_dispatcher.CheckAccess())
            {
                callback();
            }
            else
            {
                _dispatcher.Invoke(callback);
            }
        }
    }
}
