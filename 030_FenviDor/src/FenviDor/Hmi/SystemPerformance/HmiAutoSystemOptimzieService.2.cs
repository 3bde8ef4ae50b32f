/*
 * Watches this application's own private memory and offers ways to reduce it. After Attach, a
 * thread-pool timer samples the process's private working set every three minutes. Once the sample
 * exceeds 2000 MB, the check moves to the UI dispatcher, shows a tip window and restarts the timer
 * schedule. ClearMemory does the reduction that the caller selects by code and then forces garbage
 * collection. Start and Reset launch and stop an external monitor process, and while that process
 * runs the periodic sampling is skipped.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using Torvoto.Infrastructure;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AutoSystemOptimize;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using FenviDor.Options;
using FenviDor.Services;
using FenviDor.UndoRedo;
using FenviDor.Workbench;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Hmi.SystemPerformance {
    public class HmiAutoSystemOptimzieService : IHmiAutoSystemOptimzieService {
        #region field
        private System.Threading.Timer _timer;
        private readonly TimeSpan _interval = TimeSpan.FromMinutes(3);
        private readonly TimeSpan _dueTime = TimeSpan.FromMinutes(3);
        private SystemTipView _systemTipView;
        private Process _fsPerformanceMonitor;

        bool _isOpenSystemOptimize;
        #endregion

        #region properties
        public bool IsOpenSystemOptimize {
            get {
                return _isOpenSystemOptimize;
            }
            set {
                _isOpenSystemOptimize = value;
            }
        }
        #endregion

        #region api
        public HmiAutoSystemOptimzieService() {
        }

        public void Attach() {
            // The first sample comes after _dueTime and then every _interval. Callbacks run on
            // thread-pool threads, which is why Callback sends UI work through the dispatcher.
            _timer = new System.Threading.Timer(Callback, null, _dueTime, _interval);
        }

        public void GetMemoryTip() {
            Callback(null);
        }

        private void Callback(object state) {
            // While the external monitor process is alive, no sample is taken.
            if (_fsPerformanceMonitor != null && !_fsPerformanceMonitor.HasExited) {
                return;
            }

            // 进一步通过探头进行判定。以确认是否需要提示
            var counter = this.GetInstanceName(Process.GetCurrentProcess());

            if (counter == null) {
                return;
            }
            float sampleValue;
            try {
                // The counter reports bytes, so dividing twice by 1024 gives megabytes:
                // 2,202,009,600 bytes becomes 2100 MB, above the 2000 threshold. Any read failure
                // skips this round silently.
                sampleValue = counter.NextValue() / 1024 / 1024;
            } catch {
                return;
            }
            if (sampleValue > 2000) {
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    this.SecondWork();
                }));
            }
        }

        public PerformanceCounter GetInstanceName(Process p) {
            PerformanceCounter counter;
            try {
                // Instances are listed by name, so each instance's ID Process value is read and
                // compared with the process id, and the first match wins. The method returns null
                // when nothing matches or any counter call throws.
                foreach (var name in new PerformanceCounterCategory("Process").GetInstanceNames().OrderBy(t => t)) {
                    if (Convert.ToInt32(new PerformanceCounter("Process", "ID Process", name).NextValue()) == p.Id) {
                        counter = new PerformanceCounter("Process", "Working Set - Private", name);
                        return counter;
                    }
                }

                counter = null;
            } catch {
                counter = null;
            }

            return counter;
        }

        public void ShowTips() {
            // The field is cleared right after Show, so each call opens a new non-modal tip
            // window.
            if (_systemTipView == null) {
                _systemTipView = new SystemTipView();
                _systemTipView.Show();
                _systemTipView = null;
            }
        }

        public void Dettach() {
            // Copying to a local keeps the null check and Dispose on the same reference. Calling
            // again after detaching does nothing.
            var timer = _timer;

            if (timer == null) {
                return;
            }

            timer.Dispose();

            _timer = null;
        }

        /// <summary>
        /// Returns false without doing anything when two or more windows or any wait dialog are
        /// open, and true after cleanup. Values 2, 3, 6 and 7 clear the undo history, and 4, 5 and
        /// 7 close views that are not activated, so 7 does both. Any other value only collects
        /// garbage.
        /// </summary>
        public bool ClearMemory(int msg) {
            var num = Application.Current.Windows.Count;
            var asynchronousWaitDialog = FenviDor.Services.Fs.AsynchronousWaitDialog;
            int num2 = asynchronousWaitDialog.ShowDialogCount();
            if (num >= 2 || num2 > 0) {
                return false;
            }

            IProgressMonitor pProgressMonitor = asynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Build.ClearMemory}"));

            try {
                pProgressMonitor.Progress = double.NaN;
                if (msg == 2 || msg == 3 || msg == 6 || msg == 7) {
                    var currentSession = UndoRedoService.CurrentSession;
                    if (currentSession != null) {
                        currentSession.ClearEdits();
                    }
                }

                if (msg == 4 || msg == 5 || msg == 7) {
                    WorkbenchSingleton.Workbench.CloseUnActivatedViews();
                }

                ContinuousLinq.WeakEvents.WeakPropertyChangedEventManager.RemoveCollectedEntries();

                // Collect, wait for finalizers, then collect again: the second pass reclaims
                // objects whose finalizers ran during the wait.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                return true;
            } finally {
                // Disposed in finally so the progress monitor is released even if a cleanup step
                // throws.
                if (pProgressMonitor != null) {
                    pProgressMonitor.Dispose();
                }
            }
        }
        #endregion

        #region utils
        private void Start() {
            var projectName = HmiServices.ProjectService.CurrentProject.ProjectInformation.Name ?? string.Empty;
            // Escapes the name for a quoted command-line argument: backslashes before a quote are
            // doubled and the quote is escaped, so a"b becomes a\"b. Trailing backslashes are
            // doubled, so dir\ becomes dir\\ and cannot escape the closing quote.
            projectName = Regex.Replace(projectName, @"(\\*)""", @"$1$1\""");
            projectName = Regex.Replace(projectName, @"(\\+)$", @"$1$1");

            _fsPerformanceMonitor = new Process();

            var si = _fsPerformanceMonitor.StartInfo;

            si.FileName = System.IO.Path.Combine((string)PathManager.BaseDirectory, "FsPerformanceMonitor.exe");

            // The arguments are this process id, then 1 if the UI language code is zh and 0
            // otherwise, then the quoted project name.
            si.Arguments = Process.GetCurrentProcess().Id.ToString() + " " + (Torvoto.Infrastructure.IoC.Resolve<ICultureOptions>().CurrentLanguage.Code == "zh" ? "1" : "0") + " \"" + projectName + "\"";

            si.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

            _fsPerformanceMonitor.Start();
        }

        private void Reset() {
            if (_fsPerformanceMonitor == null || _fsPerformanceMonitor.HasExited) {
                return;
            }

            // Posts the given message to the monitor's first thread, waits half a second for it to
            // react, then kills the process.
            PostThreadMessage(this._fsPerformanceMonitor.Threads[0].Id, 33008u, new IntPtr(-1), IntPtr.Zero);
            System.Threading.Thread.Sleep(500);

            if (_fsPerformanceMonitor != null) {
                _fsPerformanceMonitor.Kill();
            }
        }

        [DllImport("user32.dll", EntryPoint = "PostThreadMessage", SetLastError = true)]
        public static extern bool PostThreadMessage(int threadId, uint msg, IntPtr wParam, IntPtr lParam);

        private void SecondWork() {
            // The tip is shown only when at most one window is open.
            if (Application.Current.Windows.Count < 2) {
                this.ShowTips();
            }

            if (this._timer != null) {
                // Restarting the timer moves the next sample a full interval away from this
                // warning.
                this._timer.Change(_dueTime, _interval);
            }
        }
        #endregion
    }
}
