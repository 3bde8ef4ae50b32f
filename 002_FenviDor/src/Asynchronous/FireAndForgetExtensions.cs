using System;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using Torvoto.Services;

namespace FenviDor.Asynchronous
{
    /// <summary>
    /// Starts work whose end nobody waits for: a fault of the task is written to the log instead of
    /// being left unobserved.
    /// </summary>
    public static class FireAndForgetExtensions
    {
        public static void FireAndForget(this Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            task.ContinueWith(t => IoC.Resolve<ILoggingService>().Error("A task that nobody waits for failed.", t.Exception),
                              TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
