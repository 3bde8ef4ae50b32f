/*
 * Checks the private working set of the current process on a timer and, when it is above about
 * 2000 MB, shows a tip window on the UI thread; it also frees memory on request by clearing undo
 * edits, closing views and forcing garbage collection. Attach starts a thread-pool timer that
 * first fires after three minutes and then every three minutes. Each tick, Method skips the check
 * while the helper process from StartProgess is running, finds this process's counter by matching
 * process IDs, and marshals to the dispatcher. TryShowTips then restarts the timer's countdown.
 */
#pragma warning disable 1591

namespace FenviDor.Hmi.SystemPerformance
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using AutoSystemOptimize;
    using ContinuousLinq.WeakEvents;
    using Torvoto;
    using Torvoto.Infrastructure;
    using FenviDor;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Options;
    using FenviDor.Services;
    using FenviDor.UndoRedo;
    using ICSharpCode.SharpDevelop;
    using ICSharpCode.SharpDevelop.Gui;
    using Reversible;
    using IProgressMonitor = FenviDor.Asynchronous.IProgressMonitor;

    public class HmiAutoSystemOptimzieService : IHmiAutoSystemOptimzieService
    {
        /// <summary>
        /// Created by Attach, disposed and cleared by Dettach, and rescheduled by TryShowTips.
        /// </summary>
        private Timer _actionTimer;

        private readonly TimeSpan _startTime;

        private readonly TimeSpan _gapTime;

        private SystemTipView _systemTipView;

        private Process _process;

        public bool IsOpenSystemOptimize { get; set; }

        public HmiAutoSystemOptimzieService()
        {
            _startTime = TimeSpan.FromMinutes(3);
            _gapTime = TimeSpan.FromMinutes(3);
        }

        public void Attach()
        {
            // The callback runs on a thread-pool thread, which is why Method goes through the
            // dispatcher before touching any window.
            _actionTimer = new Timer(Method, null, _startTime, _gapTime);
        }

        public void GetMemoryTip()
        {
            // Runs the same check at once on the caller's thread; Method ignores its argument.
            Method(null);
        }

        private void Method(object a)
        {
            PerformanceCounter counter = null;
            // While the helper process started by StartProgess is still running, no check is made.
            if (_process != null && !_process.HasExited)
            {
                return;
            }

            counter = GetInstanceName(System.Diagnostics.Process.GetCurrentProcess());
            if (counter != null)
            {
                float f;
                try
                {
                    // The counter reports bytes, and two divisions give megabytes; for example,
                    // 2,200,000,000 bytes is about 2098 MB, which is above 2000, so the tip is
                    // shown.
                    f = (counter.NextValue() / 1024) / 1024;
                }
                catch
                {
                    // Any failure to read the counter skips this tick without a tip.
                    return;
                }

                if (f > 2000)
                {
                    // Invoke blocks the timer thread until TryShowTips finishes on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(TryShowTips), new object[0]);
                }
            }
        }

        public PerformanceCounter GetInstanceName(Process p)
        {
            PerformanceCounter instancePerfCounter;
            try
            {
                var category = new PerformanceCounterCategory("Process");
                // Instance names are not tied to process IDs, so each instance's "ID Process"
                // value is read and compared with p.Id. The first match in sorted order wins.
                foreach (string instanceName in category.GetInstanceNames().OrderBy(t => t))
                {
                    var counter = new PerformanceCounter("Process", "ID Process", instanceName);
                    int result = Convert.ToInt32(counter.NextValue());
                    if (result == p.Id)
                    {
                        instancePerfCounter = new PerformanceCounter("Process", "Working Set - Private", instanceName);
                        return instancePerfCounter;
                    }
                }

                return null;
            }
            catch
            {
                // A missing category or a failed read gives null, which Method treats as "no
                // check".
                return null;
            }
        }

        public void ShowTips()
        {
            if (_systemTipView != null)
            {
                return;
            }

            _systemTipView = new SystemTipView();
            _systemTipView.Show();
            _systemTipView = null;
        }

        public void Dettach()
        {
            Timer timer = _actionTimer;
            if (timer != null)
            {
                // Disposing stops further callbacks. The field is cleared so TryShowTips no longer
                // reschedules a disposed timer.
                timer.Dispose();
            }

            _actionTimer = null;
        }

        public bool ClearMemory(int msg)
        {
            const string Mess = "${res:FenviDor.Build.ClearMemory}";
            int windowCount = Application.Current.Windows.Count;
            int dialogCount = Fs.AsynchronousWaitDialog.ShowDialogCount();
            // Does nothing and returns false while a second window or any wait dialog is open.
            if (windowCount >= 2 || dialogCount > 0)
            {
                return false;
            }

            IProgressMonitor status = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse(Mess));
            try
            {
                status.Progress = double.NaN;

                // msg selects the extra work: 2, 3, 6 and 7 clear undo edits, and 4, 5 and 7 close
                // views that are not activated. For example, 7 does both and 1 does neither, but
                // every accepted call still purges weak entries and collects.
                if (msg == 2 || msg == 3 || msg == 6 || msg == 7)
                {
                    object state = UndoRedoService.CurrentSession;
                    if (state != null)
                    {
                        ((UndoRedoSession)state).ClearEdits();
                    }
                }

                if (msg == 4 || msg == 5 || msg == 7)
                {
                    WorkbenchSingleton.Workbench.CloseUnActivatedViews();
                }

                WeakPropertyChangedEventManager.RemoveCollectedEntries();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The second collection reclaims objects whose finalizers ran during the wait.
                GC.Collect();
                return true;
            }
            finally
            {
                if (status != null)
                {
                    // Closes the wait dialog even when a cleanup step throws.
                    status.Dispose();
                }
            }
        }

        private void StartProgess()
        {
            string path = HmiServices.ProjectService.CurrentProject.ProjectInformation.Name;
            _process = new Process();
#pragma warning disable SA1118 // Parameter must not span multiple lines
            _process.StartInfo.FileName = System.IO.Path.Combine((string)PathManager.BaseDirectory, "FsPerformanceMonitor.exe");
            // The arguments are this process's ID, "1" for a Chinese UI and "0" otherwise, and the
            // project name in quotes so a name with spaces stays one argument.
            _process.StartInfo.Arguments = Process.GetCurrentProcess().Id
                                           + " "
                                           + (IoC.Resolve<ICultureOptions>().CurrentLanguage.Code == "zh" ? "1" : "0")
                                           + " \""
                                           + path
#pragma warning restore SA1118 // Parameter must not span multiple lines
                                           + "\"";
            _process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            _process.Start();
        }

        private void ExitProgess()
        {
            if (_process == null || _process.HasExited)
            {
                return;
            }

            // Posts a message to the helper's first thread, waits half a second, then kills the
            // process.
            PostThreadMessage(_process.Threads[0].Id, 33008, new IntPtr(-1), IntPtr.Zero);
            Thread.Sleep(500);
            if (_process != null)
            {
                _process.Kill();
            }
        }

        private void TryShowTips()
        {
            Timer timer;
            // The tip is shown only when one window at most is open.
            if (Application.Current.Windows.Count < 2)
            {
                ShowTips();
            }

            timer = _actionTimer;
            if (timer != null)
            {
                // Restarts the countdown, so the next check comes a full three minutes after this
                // one.
                timer.Change(_startTime, _gapTime);
            }
        }

        #region DllImport

        [DllImport("user32.dll", EntryPoint = "PostThreadMessage", SetLastError = true)]
        public static extern bool PostThreadMessage(int threadId, uint msg, IntPtr wParam, IntPtr lParam);

        #endregion  
    }
}

#pragma warning restore 1591
