using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Workbench;

namespace FenviDor.Progress
{
    /// <summary>
    /// The wait dialog of long operations: a window with the task name and progress while the operation runs,
    /// with a cancel button where the operation allows it. Without a WPF application (no screen) the operation
    /// runs with no window.
    /// </summary>
    public class AsynchronousWaitDialogImpl : IAsynchronousWaitDialog
    {
        private static bool HasApplication
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework")
                       && ApplicationExists();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ApplicationExists()
        {
            return System.Windows.Application.Current != null;
        }

        /// <summary>
        /// Kept apart, so that only a program with WPF loads the window. Callers come from any thread (the build
        /// runs on pool threads): the window is made on the application's dispatcher.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowWindow(ProgressMonitor monitor, string titleName, bool allowCancel, bool topMost, bool modal, Task task)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => WaitWindow.ShowFor(monitor, titleName, allowCancel, topMost, modal, task));
        }

        private static int _openDialogs;

        /// <summary>
        /// Counts the dialog as open until its monitor is first disposed.
        /// </summary>
        private static ProgressMonitor Track(ProgressMonitor monitor)
        {
            Interlocked.Increment(ref _openDialogs);
            EventHandler closed = null;
            closed = (sender, e) =>
            {
                monitor.Disposed -= closed;
                Interlocked.Decrement(ref _openDialogs);
            };
            monitor.Disposed += closed;
            return monitor;
        }

        public int ShowDialogCount()
        {
            return Volatile.Read(ref _openDialogs);
        }

        /// <summary>
        /// The monitor of work that the caller does; the window closes when the caller disposes it.
        /// </summary>
        public IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false)
        {
            var monitor = Track(new ProgressMonitor { TaskName = titleName });
            if (HasApplication)
            {
                ShowWindow(monitor, titleName, allowCancel, topMost, false, null);
            }
            return monitor;
        }

        /// <summary>
        /// Runs the operation on a worker thread and waits for it; its exception is thrown here. The operation
        /// often only starts the work, which disposes the monitor when it ends: the modal dialog (and its Cancel)
        /// stays until then, or until the operation fails.
        /// </summary>
        public void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false)
        {
            ShowWaitDialogForAsyncOperation2(titleName, asyncOperation, allowCancel);
        }

        public IProgressMonitor ShowWaitDialogForAsyncOperation2(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false)
        {
            var monitor = Track(new ProgressMonitor { TaskName = titleName });
            var workEnded = new TaskCompletionSource<bool>();
            monitor.Disposed += (sender, e) => workEnded.TrySetResult(true);
            var task = Task.Run(() => asyncOperation(monitor));
            task.ContinueWith(t => workEnded.TrySetResult(false), TaskContinuationOptions.NotOnRanToCompletion);
            if (HasApplication)
            {
                ShowWindow(monitor, titleName, allowCancel, false, true, workEnded.Task);
            }
            task.GetAwaiter().GetResult();
            return monitor;
        }
    }
}
