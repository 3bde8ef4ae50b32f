/*
 * Launches and supervises two child executables, FSGUI.exe and FCS.exe, from the application's
 * base directory, and keeps the started Process objects in fields typed as object. OpenGui refuses
 * to run while a GUI is tracked or found by name. It starts the server first and then the GUI, and
 * hooks Exited events so that the exit of either process closes the other. When the server
 * arguments contain "TruePlc", a one-shot 15-minute timer calls CheckProcesses, which ends both
 * processes by asking their main windows to close and killing them if that request fails. Shutdown
 * closes the server and then the GUI, and the static helpers are thin casts over Process,
 * ProcessStartInfo, Timer and Path calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Timers;
using Torvoto;

namespace GuiLauncher
{
    internal partial class ProcessHost : DisposableResource
    {
        /// <summary>
        /// Holds the started GUI Process, or null once its exit has been handled; every use casts
        /// it back through a helper.
        /// </summary>
        private object guiProcess;
        /// <summary>
        /// Holds the server Process; CloseServer and OnServerExited both swap it to null with
        /// Interlocked.Exchange, so of those two only the caller that receives the non-null value
        /// closes and disposes it.
        /// </summary>
        private object serverProcess;
        /// <summary>
        /// System.Timers.Timer created lazily by StartCheckTimer and reused for later launches; it
        /// stays null until the first GUI launch whose server arguments contain TruePlc.
        /// </summary>
        private object checkTimer;
        private bool isChecking;

        /// <summary>
        /// Returns true at once for a tracked GUI that has not exited. Otherwise it counts
        /// processes named FSGUI and disposes each returned Process, since only the count is
        /// needed; for example, no tracked GUI and two FSGUI instances gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsGuiRunning()
        {
            bool running;
            Process[] processes;
            int index;
            if (guiProcess != null && !HasProcessExited(guiProcess))
            {
                return true;
            }
            // Names are matched without the .exe extension, so this also finds FSGUI instances
            // that this class did not start.
            processes = (Process[]) GetProcessesByName("FSGUI");
            running = processes.Length != 0;
            for (index = 0; index < processes.Length; index++)
            {
                DisposeComponent(processes[index]);
            }
            return running;
        }

        /// <summary>
        /// Throws InvalidOperationException when a GUI is already running; the server is started
        /// before the GUI, and if Process.Start returns null for the GUI, no timer change or event
        /// wiring happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenGui(string guiArguments, string serverArguments)
        {
            if (IsGuiRunning())
            {
                throw new
                    InvalidOperationException("Gui already opened.");
            }
            StartServer(serverArguments);
            ProcessStartInfo startInfo = new ProcessStartInfo(
                (string) CombinePath(GetBaseDirectory(GetCurrentDomain()),
                                     "FSGUI.exe"), guiArguments);
            SetUseShellExecute(startInfo, false);
            SetWorkingDirectory(startInfo, GetBaseDirectory(GetCurrentDomain()));
            guiProcess = StartProcess(startInfo);
            if (guiProcess != null)
            {
                // Arguments without TruePlc stop an existing timer, so a pending check from an
                // earlier launch does not fire for this one.
                if (StringContains(serverArguments, "TruePlc"))
                {
                    StartCheckTimer(15L);
                }
                else if (checkTimer != null)
                {
                    StopTimer(checkTimer);
                }
                // Without EnableRaisingEvents the Exited event is not raised, and OnGuiExited
                // would never close the server.
                SetEnableRaisingEvents(guiProcess, true);
                AddExitedHandler(guiProcess, new EventHandler(OnGuiExited));
            }
        }

        /// <summary>
        /// Because CloseServer swaps serverProcess to null before closing it, OnServerExited finds
        /// null and returns, so the GUI is closed here rather than from that handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Shutdown()
        {
            CloseServer();
            CloseGui();
        }

        /// <summary>
        /// AutoReset is false, so each start fires once; Stop followed by Start restarts the
        /// countdown, so a second launch within the interval pushes the check back by the full
        /// interval.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartCheckTimer(long minutes)
        {
            if (checkTimer == null)
            {
                // Interval is in milliseconds: 15 minutes gives 15 * 60 * 1000 = 900000.
                checkTimer = new Timer(minutes*60*1000);
                AddElapsedHandler(checkTimer, new ElapsedEventHandler(OnCheckTimerElapsed));
                SetAutoReset(checkTimer, false);
                SetEnabled(checkTimer, true);
            }
            StopTimer(checkTimer);
            StartTimer(checkTimer);
        }

        /// <summary>
        /// If CheckProcesses throws, for example because no single FSGUI process is found,
        /// StopTimer is not reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckTimerElapsed(object sender, ElapsedEventArgs e)
        {
            CheckProcesses();
            StopTimer(checkTimer);
        }

        /// <summary>
        /// Asks the GUI's main window to close and blocks until it exits, without killing or
        /// disposing it; the field stays set for OnGuiExited to dispose and clear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseGui()
        {
            if (guiProcess != null)
            {
                CloseMainWindow2(guiProcess);
                WaitForProcessExit(guiProcess);
            }
        }

        /// <summary>
        /// Taking the field before closing makes OnServerExited's own exchange see null, so the
        /// process is disposed here once and the GUI is not closed as a side effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseServer()
        {
            object process = System.Threading.Interlocked.Exchange(ref serverProcess, null);
            if (process != null)
            {
                CloseMainWindow2(process);
                WaitForProcessExit(process);
                DisposeObject(process);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckProcesses()
        {
            // While this flag is set, OnGuiExited and OnServerExited return at once. That keeps
            // them from disposing a process or waiting on it while the terminate methods still
            // hold it. The flag is reset even if either terminate call throws.
            isChecking = true;
            try
            {
                // The GUI is ended before the server; an exception from TerminateGui skips
                // TerminateServer.
                TerminateGui();
                TerminateServer();
            }
            finally
            {
                isChecking = false;
            }
        }

        /// <summary>
        /// Falls back to Kill when CloseMainWindow returns false, then waits for exit and disposes
        /// the Process; guiProcess is cleared only when none of these steps threw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TerminateGui()
        {
            Process process = FindGuiProcess();
            try
            {
                if (!CloseMainWindow2(process))
                {
                    KillProcess(process);
                }
                WaitForProcessExit(process);
            }
            finally
            {
                if (process != null) DisposeObject(process);
            }
            guiProcess = null;
        }

        /// <summary>
        /// Follows the same sequence as TerminateGui for the server; here the field is cleared by a
        /// plain assignment rather than the exchange used in CloseServer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TerminateServer()
        {
            Process process = FindServerProcess();
            try
            {
                if (!CloseMainWindow2(process))
                {
                    KillProcess(process);
                }
                WaitForProcessExit(process);
            }
            finally
            {
                if (process != null) DisposeObject(process);
            }
            serverProcess = null;
        }

        /// <summary>
        /// Prefers the tracked GUI while it is running; otherwise the count of FSGUI processes must
        /// be exactly one, so zero matches throw as well as several. For example, a tracked GUI
        /// that has exited plus two FSGUI processes throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Process FindGuiProcess()
        {
            if (guiProcess != null && !HasProcessExited(guiProcess))
            {
                return (Process) guiProcess;
            }
            object processes = GetProcessesByName("FSGUI");
            if (((Array) processes).Length != 1)
            {
                throw new InvalidOperationException("Has more then one gui process.");
            }
            // Process[] converts to object[] through array covariance, so this cast succeeds.
            return (Process) ((object[]) processes)[0];
        }

        /// <summary>
        /// Applies the same rule as FindGuiProcess to processes named FCS.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Process FindServerProcess()
        {
            if (serverProcess != null && !HasProcessExited(serverProcess))
            {
                return (Process) serverProcess;
            }
            object processes = GetProcessesByName("FCS");
            if (((Array) processes).Length != 1)
            {
                throw new InvalidOperationException("Has more then one server process.");
            }
            return (Process) ((object[]) processes)[0];
        }

        /// <summary>
        /// Does nothing when the field is already null or CheckProcesses is running; otherwise it
        /// disposes the GUI Process, clears the field, and closes the server together with the GUI.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGuiExited(object sender, EventArgs e)
        {
            if (guiProcess == null || isChecking)
            {
                return;
            }
            DisposeComponent(guiProcess);
            guiProcess = null;
            CloseServer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartServer(string arguments)
        {
            // An existing server, tracked or found by name, is closed, and its exit is awaited,
            // before a new one starts.
            if (IsServerRunning())
            {
                TerminateServer();
            }
            ProcessStartInfo startInfo = new ProcessStartInfo(
                (string) CombinePath(GetBaseDirectory(GetCurrentDomain()),
                                     "FCS.exe"), arguments);
            SetUseShellExecute(startInfo, false);
            SetWorkingDirectory(startInfo, GetBaseDirectory(GetCurrentDomain()));
            // Process.Start may return null, which leaves no server tracked and no Exited handler
            // attached.
            serverProcess = StartProcess(startInfo);
            if (serverProcess != null)
            {
                SetEnableRaisingEvents(serverProcess, true);
                AddExitedHandler(serverProcess, new EventHandler(OnServerExited));
            }
        }

        /// <summary>
        /// When CloseServer claimed the process first, the exchange yields null and the GUI is left
        /// alone. Otherwise the server is disposed and CloseGui blocks this handler until the GUI
        /// exits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnServerExited(object sender, EventArgs e)
        {
            if (isChecking)
            {
                return;
            }
            object process = System.Threading.Interlocked.Exchange(ref serverProcess, null);
            if (process == null)
            {
                return;
            }
            DisposeComponent(process);
            CloseGui();
        }

        /// <summary>
        /// Mirrors IsGuiRunning for the FCS name; StartServer uses it to decide whether an earlier
        /// server must be terminated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsServerRunning()
        {
            bool running;
            Process[] processes;
            int index;
            if (serverProcess != null && !HasProcessExited(serverProcess))
            {
                return true;
            }
            processes = (Process[]) GetProcessesByName("FCS");
            running = processes.Length != 0;
            for (index = 0; index < processes.Length; index++)
            {
                DisposeComponent(processes[index]);
            }
            return running;
        }

        /// <summary>
        /// Runs the base disposal first, then, only for explicit disposal, releases the Process
        /// objects and the timer. The child processes themselves are not closed or killed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
            {
                return;
            }
            if (guiProcess != null)
            {
                DisposeComponent(guiProcess);
                guiProcess = null;
            }
            if (serverProcess != null)
            {
                DisposeComponent(serverProcess);
                serverProcess = null;
            }
            if (checkTimer != null)
            {
                DisposeComponent(checkTimer);
                checkTimer = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProcessHost()
        {
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool HasProcessExited(object process)
        {
            return ((Process) process).HasExited;
        }

        /// <summary>
        /// Returns a Process[] boxed as object; callers cast it back to Process[], Array or
        /// object[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static object GetProcessesByName(object name)
        {
            return Process.GetProcessesByName((string) name);
        }

        /// <summary>
        /// Throws for null or for a value that is not IDisposable; DisposeObject behaves the same
        /// way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void DisposeComponent(object component)
        {
            ((IDisposable) component).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain) domain).BaseDirectory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object path1, object path2)
        {
            return Path.Combine((string) path1, (string) path2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseShellExecute(object startInfo, bool value)
        {
            ((ProcessStartInfo) startInfo).UseShellExecute = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWorkingDirectory(object startInfo, object directory)
        {
            ((ProcessStartInfo) startInfo).WorkingDirectory = (string) directory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartProcess(object startInfo)
        {
            // Callers test the result for null before wiring events.
            return Process.Start((ProcessStartInfo) startInfo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object text, object value)
        {
            return ((string) text).Contains((string) value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableRaisingEvents(object process, bool value)
        {
            ((Process) process).EnableRaisingEvents = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddExitedHandler(object process, object handler)
        {
            ((Process) process).Exited += (EventHandler) handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddElapsedHandler(object timer, object handler)
        {
            ((Timer) timer).Elapsed += (ElapsedEventHandler) handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]internal static void SetAutoReset(object timer, bool value)
        {
            ((Timer) timer).AutoReset = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnabled(object timer, bool value)
        {
            ((Timer) timer).Enabled = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTimer(object timer)
        {
            ((Timer) timer).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopTimer(object timer)
        {
            ((Timer) timer).Stop();
        }

        /// <summary>
        /// Returns false when the process has no main window or that window is disabled; true only
        /// means the close message was sent, which is why WaitForExit follows each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static bool CloseMainWindow2(object process)
        {
            return ((Process) process).CloseMainWindow();
        }

        /// <summary>
        /// Waits with no timeout, so the caller blocks until the process ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void WaitForProcessExit(object process)
        {
            ((Process) process).WaitForExit();
        }

        /// <summary>
        /// Ends the process at once, without giving it a close request to handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void KillProcess(object process)
        {
            ((Process) process).Kill();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value)
        {
            ((IDisposable) value).Dispose();
        }
    }
}
