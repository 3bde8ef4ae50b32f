using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Torvoto.Infrastructure;
using FenviDor.Workbench;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the UI thread's message loop.
    /// </summary>
    public static class MessageLoop
    {
        private static IMessageLoop Service
        {
            get { return IoC.Resolve<IMessageLoop>(); }
        }

        public static Thread Thread
        {
            get { return Service.Thread; }
        }

        public static Task InvokeAsync(Action callback)
        {
            return Service.InvokeAsync(callback);
        }

        public static Task InvokeAsync(Action callback, DispatcherPriority priority)
        {
            return Service.InvokeAsync(callback, priority);
        }

        public static Task<T> InvokeAsync<T>(Func<T> callback)
        {
            return Service.InvokeAsync(callback);
        }

        public static void InvokeAsyncAndForget(Action callback)
        {
            Service.InvokeAsyncAndForget(callback);
        }
    }
}
