/*
 * Launches and supervises two child processes, a server (FCS.exe) and a GUI (FSGUI.exe), both
 * started from the application's base directory. OpenGui starts the server first and then the GUI,
 * and subscribes to both Exited events so that when either process exits on its own the other is
 * closed too. Each process is reached through its tracked Process field while it is alive, or else
 * looked up by process name. CloseAll, Shutdown and an optional one-shot timer end both processes,
 * and the isClosing flag keeps the exit handlers from reacting while CloseAll runs.
 */
namespace GuiLauncher
{
    using Torvoto;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Timers;

    internal class GuiProcessManager : DisposableResource
    {
        /// <summary>
        /// Set by OpenGui, and cleared when the GUI exits on its own or is stopped.
        /// </summary>
        private Process guiProcess;
        private Process serverProcess;
        /// <summary>
        /// Created on first use by StartCloseTimer and reused after that.
        /// </summary>
        private Timer closeTimer;
        /// <summary>
        /// True only while CloseAll runs, so the exit handlers skip their cross-closing.
        /// </summary>
        private bool isClosing;

        private void StopGuiProcess()
        {
            // Throws when no single GUI can be found, and then nothing is stopped. Otherwise the
            // GUI is asked to close through its main window, killed if that message can't be sent,
            // and waited on until it has exited.
            Process process = this.FindGuiProcess();
            try
            {
                if (!process.CloseMainWindow())
                {
                    process.Kill();
                }
                process.WaitForExit();
            }
            finally
            {
                if (process != null)
                {
                    process.Dispose();
                }
            }
            guiProcess = null;
        }

        /// <summary>
        /// Prefers the tracked process while it is still running. Otherwise exactly one process
        /// named FSGUI must exist, so zero matches and several matches both throw.
        /// </summary>
        private Process FindGuiProcess()
        {
            if ((guiProcess != null) && !guiProcess.HasExited)
            {
                return guiProcess;
            }
            Process[] processesByName = Process.GetProcessesByName("FSGUI");
            if (processesByName.Length != 1)
            {
                throw new InvalidOperationException("Has more then one gui process.");
            }
            return processesByName[0];
        }

        /// <summary>
        /// Returns true when a GUI seems to be running: either the tracked process is alive or at
        /// least one FSGUI process exists. The processes found here are only released as handles,
        /// not stopped.
        /// </summary>
        public bool DisposeStaleGuiProcesses()
        {
            if ((guiProcess == null) || guiProcess.HasExited)
            {
                Process[] processes = Process.GetProcessesByName("FSGUI");
                bool flag = processes.Length > 0;
                foreach (Process process in processes)
                {
                    process.Dispose();
                }
                return flag;
            }
            return true;
        }

        public void OpenGui(string guiArguments, string serverArguments)
        {
            // Refuses to start a second GUI.
            if (this.DisposeStaleGuiProcesses())
            {
                throw new InvalidOperationException("Gui already opened.");
            }
            // The server starts before the GUI, and StartServer replaces any server that is
            // already running.
            this.StartServer(serverArguments);
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSGUI.exe"), guiArguments) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            guiProcess = Process.Start(startInfo);
            if (guiProcess == null)
            {
                return;
            }
            // With "TruePlc" in the server arguments, both processes are closed after 240 minutes,
            // which is 240 * 60 * 1000 = 14,400,000 ms. Otherwise any existing countdown is
            // cancelled.
            if (serverArguments.Contains("TruePlc"))
            {
                this.StartCloseTimer(240L);
            }
            else if (closeTimer != null)
            {
                closeTimer.Stop();
            }
            // Without this the Exited event would not be raised.
            guiProcess.EnableRaisingEvents = true;
            guiProcess.Exited += new EventHandler(this.OnGuiExited);
        }

        public void CloseAll()
        {
            isClosing = true;
            try
            {
                // If stopping the GUI throws, the server stop is skipped, but the finally block
                // still resets isClosing.
                this.StopGuiProcess();
                this.StopServerProcess();
            }
            finally
            {
                isClosing = false;
            }
        }

        private void OnGuiExited(object sender, EventArgs e)
        {
            if (guiProcess == null)
            {
                return;
            }
            if (isClosing)
            {
                return;
            }
            // The GUI ended by itself, so its handle is released and the server is closed as well.
            guiProcess.Dispose();
            guiProcess = null;
            this.CloseServer();
        }

        private void OnServerExited(object sender, EventArgs e)
        {
            if (isClosing)
            {
                return;
            }
            // Exchange hands over the server exactly once, so this handler and CloseServer never
            // both dispose the same object. A null here means the server was already taken.
            Process process = System.Threading.Interlocked.Exchange(ref serverProcess, null);
            if (process == null)
            {
                return;
            }
            process.Dispose();
            this.CloseGui();
        }

        /// <summary>
        /// Same lookup rule as FindGuiProcess, but for processes named FCS.
        /// </summary>
        private Process FindServerProcess()
        {
            if ((serverProcess != null) && !serverProcess.HasExited)
            {
                return serverProcess;
            }
            Process[] processesByName = Process.GetProcessesByName("FCS");
            if (processesByName.Length != 1)
            {
                throw new InvalidOperationException("Has more then one server process.");
            }
            return processesByName[0];
        }

        private void StopServerProcess()
        {
            Process process = this.FindServerProcess();
            try
            {
                if (!process.CloseMainWindow())
                {
                    process.Kill();
                }
                process.WaitForExit();
            }
            finally
            {
                if (process != null)
                {
                    process.Dispose();
                }
            }
            serverProcess = null;
        }

        public void Shutdown()
        {
            // CloseServer clears serverProcess before the server exits, so OnServerExited finds
            // null and does not close the GUI. That is why CloseGui is called here directly.
            this.CloseServer();
            this.CloseGui();
        }

        private void StartCloseTimer(long minutes)
        {
            // The interval is set only when the timer is first created, so later calls ignore
            // minutes and restart the countdown with the original interval.
            if (closeTimer == null)
            {
                closeTimer = new Timer(minutes * (60L * 1000));
                closeTimer.Elapsed += new ElapsedEventHandler(this.OnCloseTimerElapsed);
                // Fires once per start instead of repeating.
                closeTimer.AutoReset = false;
                closeTimer.Enabled = true;
            }
            // Stop followed by Start restarts the countdown from the full interval.
            closeTimer.Stop();
            closeTimer.Start();
        }

        private void OnCloseTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread and stops both processes.
            this.CloseAll();
            closeTimer.Stop();
        }

        private void StartServer(string arguments)
        {
            // An existing server, whether tracked or only found by name, is stopped before the new
            // one starts.
            if (this.IsServerRunning())
            {
                this.StopServerProcess();
            }
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FCS.exe"), arguments) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            serverProcess = Process.Start(startInfo);
            if (serverProcess == null)
            {
                return;
            }
            serverProcess.EnableRaisingEvents = true;
            serverProcess.Exited += new EventHandler(this.OnServerExited);
        }

        /// <summary>
        /// Same check as DisposeStaleGuiProcesses, but for FCS: matching processes are counted and
        /// their handles released, not stopped.
        /// </summary>
        private bool IsServerRunning()
        {
            if ((serverProcess != null) && !serverProcess.HasExited)
            {
                return true;
            }
            Process[] processesByName = Process.GetProcessesByName("FCS");
            bool flag = processesByName.Length > 0;
            foreach (Process process in processesByName)
            {
                process.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// Blocks until the server exits; a server without a main window is killed.
        /// </summary>
        private void CloseServer()
        {
            Process process = System.Threading.Interlocked.Exchange(ref serverProcess, null);
            if (process != null)
            {
                if (!process.CloseMainWindow())
                {
                    process.Kill();
                }
                process.WaitForExit();
                process.Dispose();
            }
        }

        private void CloseGui()
        {
            // guiProcess is left set here, so releasing and clearing it is left to OnGuiExited
            // once the process has exited.
            if (guiProcess != null)
            {
                if (!guiProcess.CloseMainWindow())
                {
                    guiProcess.Kill();
                }
                guiProcess.WaitForExit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases only the process handles and the timer. Running processes are not stopped
            // here.
            base.Dispose(disposing);
            if (disposing)
            {
                if (guiProcess != null)
                {
                    guiProcess.Dispose();
                }
                guiProcess = null;
                if (serverProcess != null)
                {
                    serverProcess.Dispose();
                }
                serverProcess = null;
                if (closeTimer != null)
                {
                    closeTimer.Dispose();
                }
                closeTimer = null;
            }
        }
    }
}
