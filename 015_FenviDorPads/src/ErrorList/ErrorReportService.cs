/*
 * Takes error reports under a lock and publishes them to an observable collection on the UI
 * dispatcher in batches. The first change since the last refresh queues a refresh: it seeds a
 * private working list with the currently published items and schedules one background-priority
 * dispatcher call. Later changes edit only that list. The refresh replaces the published contents
 * only when the item multiset differs, then empties the working list. A thread-local mute flag,
 * set and cleared by disposable tokens, marks items added while it is on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using ICSharpCode.SharpDevelop;
using FenviDor.Services;
using ExtensionMethods = ICSharpCode.SharpDevelop.ExtensionMethods;

namespace FenviDor.Pads.ErrorList {
    public class ErrorReportService:IErrorReportService {
        /// <summary>
        /// Holds the pending batch between a queued refresh and its run; it is empty whenever no
        /// refresh is queued.
        /// </summary>
        private readonly List<ErrorInfo> _internalList = new List<ErrorInfo>();
        private bool _isQueued;

        public ObservableCollection<ErrorInfo> Errors { get; private set; }

        public ErrorReportService() {
            Errors=new ObservableCollection<ErrorInfo>();
        }
        /// <summary>
        /// QueueRefresh must come first so the seeded copy of the published items precedes the new
        /// item; with two errors shown, the list becomes those two plus this one.
        /// </summary>
        public void AddError(ErrorInfo item) {
            lock (this) {
                QueueRefresh();
                if (_mute.Value)
                {
                    item.Mute = true;
                }
                _internalList.Add(item);
            }
        }

        private void QueueRefresh() {
            if (!_isQueued)
            {
                _isQueued = true;
                _internalList.AddRange(Errors);
                Application.Current.Dispatcher.BeginInvoke(new Action(RefreshErrorList), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Multiset comparison by default equality of T. For [a,a,b] against [b,a,a], the counts
        /// a:2, b:1 end at zero, so the result is true; for [a,b] against [a,a], a ends at -1, so
        /// it is false. An item found only in list2 returns false at once.
        /// </summary>
        public static bool ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2) {
            var cnt = new Dictionary<T, int>();
            foreach (T s in list1) {
                if (cnt.ContainsKey(s)) {
                    cnt[s]++;
                } else {
                    cnt.Add(s, 1);
                }
            }
            foreach (T s in list2) {
                if (cnt.ContainsKey(s)) {
                    cnt[s]--;
                } else {
                    return false;
                }
            }
            return cnt.Values.All(c => c == 0);
        }

        /// <summary>
        /// Runs on the dispatcher thread; the finally block resets the batch even if updating
        /// Errors throws, so the next change queues a new refresh.
        /// </summary>
        private void RefreshErrorList() {
            lock (this) {
                try {
                    if (!ScrambledEquals(_internalList, Errors)) {
                        Errors.Clear();
                        ExtensionMethods.AddRange(Errors, _internalList);
                    }
                } finally {
                    _internalList.Clear();
                    _isQueued = false;
                }
            }
        }

        public int RemoveErrors(Func<ErrorInfo, bool> predicate) {
            lock (this) {
                QueueRefresh();
                // ToArray snapshots the matches before removal so the list is not changed while
                // being enumerated; the result counts the removals that succeeded.
                return _internalList.Where(predicate).ToArray().Count(errorInfo => _internalList.Remove(errorInfo));
            }
        }

        /// <summary>
        /// Seeding happens before the clear, so both the copied published items and pending
        /// additions are dropped and the refresh empties Errors.
        /// </summary>
        public void ClearErrors() {
            lock (this) {
                QueueRefresh();
                _internalList.Clear();
            }
        }

        /// <summary>
        /// Per-thread, so muting on one thread leaves reports added from other threads unmuted.
        /// </summary>
        private readonly ThreadLocal<bool> _mute=new ThreadLocal<bool>();

        public IDisposable Mute {
            get { return new MuteErrorObject(this); }
        }

        /// <summary>
        /// Turns the creating thread's mute flag on and turns it off on Dispose, clearing the flag
        /// of whichever thread disposes; a second Dispose does nothing because instance is cleared.
        /// </summary>
        public class MuteErrorObject : IDisposable {
            private ErrorReportService instance;
            public MuteErrorObject(ErrorReportService instance) {
                this.instance = instance;
                if (instance == null) return;
                lock (instance) this.instance._mute.Value = true;
            }

            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected void Dispose(bool dispose) {
                if (instance == null) return;
                lock (instance)
                {
                    instance._mute.Value = false;
                }
                instance = null;
            }
        }
  
    }
}
