/*
 * Cleans up collected entries in WeakPropertyChangedEventManager after workbench views close.
 * Execute hooks the workbench's ViewClosed event, and each close calls ScheduleCleanup.
 * ScheduleCleanup queues CleanupOperation on the message loop dispatcher at ContextIdle priority.
 * A shared counter merges requests that arrive before that operation runs into one queued cleanup.
 */
using System;
using System.Windows.Threading;
using ContinuousLinq.WeakEvents;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop.Gui;
using IWorkbench = FenviDor.Workbench.IWorkbench;

namespace FenviDor.Main.ContinuousLinq {
    class ContinuousLinqTask : IWorkbenchInitializedTask {
        readonly ILoggingService _loggingService;

        readonly IMessageLoop _messageLoop;

        readonly IWorkbench _workbench;

        /// <summary>
        /// Counts requests since the last cleanup started; a nonzero value means an operation is
        /// already queued.
        /// </summary>
        int _cleanupRequests = 0;

        public ContinuousLinqTask([NotNull] ILoggingService loggingService, [NotNull] IMessageLoop messageLoop, [NotNull] IWorkbench workbench) {
            if (loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }

            if (messageLoop == null) {
                throw new ArgumentNullException("messageLoop");
            }

            if (workbench == null) {
                throw new ArgumentNullException("workbench");
            }

            _loggingService = loggingService;
            _messageLoop = messageLoop;
            _workbench = workbench;
        }

        public void Execute() {
            _workbench.ViewClosed += WorkbenchViewClosed;
        }

        void WorkbenchViewClosed(object sender, ViewContentEventArgs e) {
            ScheduleCleanup();
        }

        void GcNotificationGcDone(int generation) {
            // Only generation-2 collections lead to a cleanup.
            if (generation == 2) {
                ScheduleCleanup();
            }
        }

        void ScheduleCleanup() {
            _loggingService.Info("Start schedule cleanup WeakPropertyChangedEventManager.");
            // Only the step from 0 to 1 queues work; three closes before the dispatcher idles give
            // counts 1, 2, 3 and one queued CleanupOperation.
            if (System.Threading.Interlocked.Increment(ref _cleanupRequests) == 1) {
                _messageLoop.Dispatcher.BeginInvoke(
                    DispatcherPriority.ContextIdle,
                    (DispatcherOperationCallback) CleanupOperation,
                    null);
            }
        }

        object CleanupOperation(object arg) {
            try {
                // The counter is reset before cleaning, so a request arriving during the cleanup
                // queues a new run.
                System.Threading.Interlocked.Exchange(ref _cleanupRequests, 0);
                WeakPropertyChangedEventManager.RemoveCollectedEntries();
                _loggingService.Info("WeakPropertyChangedEventManager cleanuped.");
            } catch (Exception e) {
                // Errors are logged and not rethrown.
                _loggingService.Error(e.Message, e);
            }

            return null;
        }
    }
}
