using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Workbench;

namespace FenviDor.Asynchronous
{
    /// <summary>
    /// A long operation as a sequence of the errors it reports: it goes on after each error, and the
    /// sequence ends when the operation ends (or fails with the exception that stopped it).
    /// </summary>
    public static class ReactiveExtensions
    {
        /// <summary>
        /// The operation starts on subscription with the monitor and a callback for its errors; when
        /// its task ends the monitor is disposed (closing the wait dialog that shows it).
        /// </summary>
        public static IObservable<T> CreateObservable<T>(this Func<IProgressMonitor, Action<T>, Task> operation, IProgressMonitor monitor)
        {
            if (operation == null) throw new ArgumentNullException("operation");

            return new Observable<T>(observer =>
            {
                Task task;
                try
                {
                    task = operation(monitor, observer.OnNext);
                }
                catch (Exception exception)
                {
                    task = Task.FromException(exception);
                }

                task.ContinueWith(t =>
                {
                    if (monitor != null) monitor.Dispose();
                    if (t.IsFaulted) observer.OnError(t.Exception.GetBaseException());
                    else if (t.IsCanceled) observer.OnError(new OperationCanceledException());
                    else observer.OnCompleted();
                }, TaskScheduler.Default);
            });
        }

        /// <summary>
        /// The same for an operation that takes a cancellation token instead of a monitor: it runs
        /// with no wait dialog and nothing to cancel it.
        /// </summary>
        public static IObservable<T> CreateObservable<T>(this Func<CancellationToken, Action<T>, Task> operation)
        {
            if (operation == null) throw new ArgumentNullException("operation");

            return CreateObservable<T>((monitor, callback) => operation(CancellationToken.None, callback), null);
        }

        /// <summary>
        /// Hands each notification to the UI thread's message loop, in order.
        /// </summary>
        public static IObservable<T> ObserveOnUiThread<T>(this IObservable<T> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return new Observable<T>(observer =>
            {
                var messageLoop = IoC.Resolve<IMessageLoop>();
                source.Subscribe(new Observer<T>(
                    value => messageLoop.InvokeAsyncAndForget(() => observer.OnNext(value)),
                    exception => messageLoop.InvokeAsyncAndForget(() => observer.OnError(exception)),
                    () => messageLoop.InvokeAsyncAndForget(observer.OnCompleted)));
            });
        }

        /// <summary>
        /// Shows each reported error, and the exception that stopped the operation, through the
        /// message service; then (in both endings) runs onCompleted.
        /// </summary>
        public static IDisposable Subscribe(this IObservable<Error> source, IMessageService messageService, Action onCompleted)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (messageService == null) throw new ArgumentNullException("messageService");

            return source.Subscribe(new Observer<Error>(
                error => messageService.ShowError(error.ToString()),
                exception =>
                {
                    messageService.ShowHandledException(exception);
                    if (onCompleted != null) onCompleted();
                },
                () =>
                {
                    if (onCompleted != null) onCompleted();
                }));
        }

        /// <summary>
        /// Subscribes with a handler for each value, for the exception that stops the sequence and
        /// for its end.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            if (source == null) throw new ArgumentNullException("source");

            return source.Subscribe(new Observer<T>(onNext, onError, onCompleted));
        }

        private sealed class Observable<T> : IObservable<T>
        {
            private readonly Action<IObserver<T>> subscribe;

            public Observable(Action<IObserver<T>> subscribe)
            {
                this.subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                subscribe(observer);
                return new Subscription();
            }
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            private readonly Action<Exception> onError;
            private readonly Action onCompleted;

            public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value) { onNext(value); }

            public void OnError(Exception error) { onError(error); }

            public void OnCompleted() { onCompleted(); }
        }

        /// <summary>
        /// The operation runs to its end once started; ending the subscription stops nothing.
        /// </summary>
        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
