/*
 * Launches and supervises two executables from the application's base directory: FCS.exe as the
 * server and FSGUI.exe as the panel. StartGui starts the server first, replacing any running one,
 * then starts the panel and subscribes to both processes' Exited events. When either process ends
 * on its own, its handler releases the handle and closes the other process. Shutdown closes both.
 * RefreshProcessState stops both with isStopping set, so the handlers stand down, and a one-shot
 * timer can call it after a fixed delay.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Timers;

namespace ProcessSupervision
{
    internal class GuiServerHost : Torvoto.DisposableResource
    {
        private Process guiProcess;
        private Process serverProcess;
        /// <summary>
        /// Created on first use and reused afterwards. It is stopped on Shutdown and when the panel
        /// exits on its own.
        /// </summary>
        private Timer shutdownTimer;
        /// <summary>
        /// True only while RefreshProcessState runs, so both Exited handlers return early instead
        /// of closing the other process.
        /// </summary>
        private bool isStopping;

        public bool IsGuiRunning()
        {
            if (guiProcess != null && !guiProcess.HasExited)
                return true;

            // Any process named FSGUI on the machine counts, so a panel not started here also
            // blocks StartGui. The looked-up handles are disposed at once because only their count
            // is used.
            Process[] processes = Process.GetProcessesByName("FSGUI");
            bool running = processes.Length != 0;
            foreach (Process process in processes)
                process.Dispose();
            return running;
        }

        public void StartGui(string guiArguments, string serverArguments)
        {
            if (IsGuiRunning())
                throw new InvalidOperationException("Gui already opened.");

            // The server starts before the panel. If a panel was already running, the exception
            // above leaves the server untouched.
            StartServer(serverArguments);

            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSGUI.exe"), guiArguments);
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

            guiProcess = Process.Start(startInfo);
            if (guiProcess == null)
                return;

            // Only when the server arguments contain this marker is a 15-minute timer armed, after
            // which both processes are stopped.
            if (serverArguments.Contains("TruePlc"))
                StartShutdownTimer(15L);

            // Without EnableRaisingEvents the Exited handler never runs, and the server would not
            // be closed when the panel ends.
            guiProcess.EnableRaisingEvents = true;
            guiProcess.Exited += OnGuiExited;
        }

        public void Shutdown()
        {
            // The server is closed first, then the panel; a process without a main window is killed.
            if (shutdownTimer != null)
                shutdownTimer.Stop();
            // Closing the server raises its Exited handler while isStopping is false, and that
            // handler may clear serverProcess and close the panel itself.
            CloseServer();
            CloseGui();
        }

        public void RefreshProcessState()
        {
            // If the panel lookup throws, the exception propagates, StopServer is not reached, and
            // finally still clears the flag.
            isStopping = true;
            try
            {
                StopGui();
                StopServer();
            }
            finally
            {
                isStopping = false;
            }
        }

        private void StartShutdownTimer(long minutes)
        {
            // A later call reuses the existing timer with its first interval, so the minutes
            // argument then has no effect.
            if (shutdownTimer == null)
            {
                // Minutes are converted to milliseconds, so 15 minutes gives 15 * 60 * 1000 =
                // 900000 ms; the product is formed in long before it becomes a double.
                shutdownTimer = new Timer(minutes * 60L * 1000L);
                shutdownTimer.Elapsed += OnShutdownTimerElapsed;
                // AutoReset false makes Elapsed fire once, and it is raised on a thread-pool
                // thread rather than the caller's.
                shutdownTimer.AutoReset = false;
                shutdownTimer.Enabled = true;
            }
            shutdownTimer.Start();
        }

        private void OnShutdownTimerElapsed(object sender, ElapsedEventArgs e)
        {
            RefreshProcessState();
            shutdownTimer.Stop();
        }

        private void CloseGui()
        {
            Close(guiProcess);
        }

        private void CloseServer()
        {
            Close(serverProcess);
        }

        private static void Close(Process process)
        {
            // The field is read once by the caller: the other process's exit handler may clear or
            // dispose it meanwhile, which throws InvalidOperationException here.
            if (process == null)
                return;
            try
            {
                if (!process.CloseMainWindow())
                    process.Kill();
                // WaitForExit has no timeout, so this blocks until the process has ended.
                process.WaitForExit();
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void StopGui()
        {
            // Uses the tracked panel or the single FSGUI process found by name. The handle is
            // disposed either way, and the field is cleared only if no exception escapes.
            Process process = GetGuiProcess();
            try
            {
                if (!process.CloseMainWindow())
                    process.Kill();
                process.WaitForExit();
            }
            finally
            {
                if (process != null)
                    ((IDisposable)process).Dispose();
            }
            guiProcess = null;
        }

        private void StopServer()
        {
            Process process = GetServerProcess();
            try
            {
                if (!process.CloseMainWindow())
                    process.Kill();
                process.WaitForExit();
            }
            finally
            {
                if (process != null)
                    ((IDisposable)process).Dispose();
            }
            serverProcess = null;
        }

        private Process GetGuiProcess()
        {
            if (guiProcess != null && !guiProcess.HasExited)
                return guiProcess;

            Process[] processes = Process.GetProcessesByName("FSGUI");
            // Both zero and several matches throw, so exactly one running process with this name
            // is required.
            if (processes.Length != 1)
                throw new InvalidOperationException("Has more then one gui process.");
            return processes[0];
        }

        private Process GetServerProcess()
        {
            if (serverProcess != null && !serverProcess.HasExited)
                return serverProcess;

            Process[] processes = Process.GetProcessesByName("FCS");
            if (processes.Length != 1)
                throw new InvalidOperationException("Has more then one server process.");
            return processes[0];
        }

        private void OnGuiExited(object sender, EventArgs e)
        {
            // The null check skips an exit that arrives after the field was cleared by the server
            // handler or Dispose.
            if (guiProcess == null)
                return;
            if (isStopping)
                return;

            guiProcess.Dispose();
            guiProcess = null;
            if (shutdownTimer != null)
                shutdownTimer.Stop();
            // The server's own handler stays active, and it then calls CloseGui on the already
            // cleared field, which returns at once.
            CloseServer();
        }

        private void StartServer(string serverArguments)
        {
            if (IsServerRunning())
            {
                // A tracked live server is closed through Close. An untracked one is found by name
                // and stopped, which throws unless exactly one FCS process exists.
                if (serverProcess != null && !serverProcess.HasExited)
                    CloseServer();
                else
                    StopServer();
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FCS.exe"), serverArguments);
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

            serverProcess = Process.Start(startInfo);
            if (serverProcess == null)
                return;

            serverProcess.EnableRaisingEvents = true;
            serverProcess.Exited += OnServerExited;
        }

        private void OnServerExited(object sender, EventArgs e)
        {
            if (serverProcess == null)
                return;
            if (isStopping)
                return;

            // Mirrors the panel handler, so a server that ends on its own takes the panel with it.
            serverProcess.Dispose();
            serverProcess = null;
            CloseGui();
        }

        private bool IsServerRunning()
        {
            if (serverProcess != null && !serverProcess.HasExited)
                return true;

            Process[] processes = Process.GetProcessesByName("FCS");
            bool running = processes.Length != 0;
            foreach (Process process in processes)
                process.Dispose();
            return running;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the process handles and the timer are released, and running processes are left
            // alone. Nothing is released when disposing is false.
            base.Dispose(disposing);
            if (!disposing)
                return;

            if (guiProcess != null)
            {
                guiProcess.Dispose();
                guiProcess = null;
            }
            if (serverProcess != null)
            {
                serverProcess.Dispose();
                serverProcess = null;
            }
            if (shutdownTimer != null)
            {
                shutdownTimer.Dispose();
                shutdownTimer = null;
            }
        }
    }
}
