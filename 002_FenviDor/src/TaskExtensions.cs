/*
 * Runs work on the thread pool under a chosen culture, and builds tasks that are already finished.
 * The Run overloads wrap Task.Run so the delegate sees the given culture and UI culture, which
 * default to those of Services.Fs.MessageLoop.Thread. Afterwards the pool thread gets its own
 * cultures back. FromResult returns either a completed task with no value or a faulted task that
 * carries an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;


using Thread = System.Threading.Thread;
using FenviDor.Services.Fs;

namespace FenviDor
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Reads both cultures now, on the calling thread, so changes made to the source thread
        /// after this call do not reach this work.
        /// </summary>
        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            return Run(function, Services.Fs.MessageLoop.Thread.CurrentCulture, Services.Fs.MessageLoop.Thread.CurrentUICulture);
        }

        public static Task<TResult> Run<TResult>(Func<TResult> function, System.Globalization.CultureInfo culture, System.Globalization.CultureInfo uiCulture)
        {
            return Task.Run(() =>
            {
                // Saves the pool thread's cultures first, and the finally block puts them back, so
                // later work on the same pool thread does not inherit this culture.
                var savedCulture = Thread.CurrentThread.CurrentCulture;
                var savedUICulture = Thread.CurrentThread.CurrentUICulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = uiCulture;

                    return function();
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = savedCulture;
                    Thread.CurrentThread.CurrentUICulture = savedUICulture;
                }
            });
        }

        /// <summary>
        /// Works like the generic form but for work with no result; here too the cultures are taken
        /// when Run is called.
        /// </summary>
        public static Task Run(Action action)
        {
            return Run(action, Services.Fs.MessageLoop.Thread.CurrentCulture, Services.Fs.MessageLoop.Thread.CurrentUICulture);
        }

        public static Task Run(Action action, System.Globalization.CultureInfo culture, System.Globalization.CultureInfo uiCulture)
        {
            return Task.Run(() =>
            {
                var savedCulture = Thread.CurrentThread.CurrentCulture;
                var savedUICulture = Thread.CurrentThread.CurrentUICulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = uiCulture;

                    action();
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = savedCulture;
                    Thread.CurrentThread.CurrentUICulture = savedUICulture;
                }
            });
        }

        [NotNull]
        public static Task FromResult()
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Gives a task already faulted with the exception, so awaiting it rethrows that exception;
        /// a null exception throws at once instead.
        /// </summary>
        [NotNull]
        public static Task FromResult([NotNull]this Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            var source = new TaskCompletionSource<object>();
            source.SetException(exception);
            return source.Task;
        }
    }
}
