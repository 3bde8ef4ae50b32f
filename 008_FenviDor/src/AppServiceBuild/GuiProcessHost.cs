/*
 * Launches a GUI executable and a server executable from the application's base directory and
 * keeps them paired: when either exits on its own, its Exited handler stops the other. OpenGui
 * starts the server before the GUI, and when the server arguments contain "TruePlc" it arms a
 * one-shot timer that later calls StopMonitoring. StopMonitoring closes the GUI and then the
 * server, finding each through the held Process or by process name. The two process fields are
 * shared between the caller's thread, the exit handlers and the timer callback.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Timers;
using Torvoto;

namespace AppServiceBuild
{
	internal class GuiProcessHost : DisposableResource
	{
		/// <summary>
		/// Set by OpenGui; cleared by OnGuiExited, CloseGuiProcess and Dispose, and left null when
		/// Process.Start returns null.
		/// </summary>
		private Process guiProcess;
		private Process serverProcess;
		private Timer stopTimer;
		/// <summary>
		/// True only while StopMonitoring runs, so the exit handlers ignore the exits it causes
		/// instead of stopping the other process a second time.
		/// </summary>
		private bool isStopping;

		/// <summary>
		/// The held process is checked first; otherwise any running process with that name counts,
		/// and the looked-up Process objects are disposed once counted.
		/// </summary>
		public bool IsGuiOpen()
		{
			if (guiProcess != null && !guiProcess.HasExited)
			{
				return true;
			}
			Process[] processes = Process.GetProcessesByName("FSGUI");
			bool isOpen = processes.Length != 0;
			for (int i = 0; i < processes.Length; i++)
			{
				processes[i].Dispose();
			}
			return isOpen;
		}

		public void OpenGui(string guiArguments, string serverArguments)
		{
			if (IsGuiOpen())
			{
				throw new InvalidOperationException("Gui already opened.");
			}
			StartServer(serverArguments);
			string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(baseDirectory, "FSGUI.exe"), guiArguments);
			startInfo.UseShellExecute = false;
			startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			guiProcess = Process.Start(startInfo);
			if (guiProcess == null)
			{
				return;
			}
			// The substring check is ordinal and case-sensitive; any other arguments open the GUI
			// with no time limit.
			if (serverArguments.Contains("TruePlc"))
			{
				StartStopTimer(240L);
			}
			// Exited is raised only when EnableRaisingEvents is true, so the GUI-to-server stop
			// link exists only after this line.
			guiProcess.EnableRaisingEvents = true;
			guiProcess.Exited += OnGuiExited;
		}

		public void StopAll()
		{
			StopServer();
			StopGui();
		}

		/// <summary>
		/// For 240 minutes the interval is 240 × 60 × 1000 = 14,400,000 ms. The timer is created
		/// once, so later calls restart it with its first interval whatever value they pass.
		/// </summary>
		private void StartStopTimer(long minutes)
		{
			if (stopTimer == null)
			{
				stopTimer = new Timer(minutes * 60L * 1000L);
				stopTimer.Elapsed += OnStopTimerElapsed;
				stopTimer.AutoReset = false;
				stopTimer.Enabled = true;
			}
			stopTimer.Start();
		}

		/// <summary>
		/// System.Timers raises Elapsed on a thread-pool thread, so this stop runs alongside the
		/// caller's thread.
		/// </summary>
		private void OnStopTimerElapsed(object sender, ElapsedEventArgs e)
		{
			StopMonitoring();
			stopTimer.Stop();
		}

		/// <summary>
		/// StopGui and StopServer block until the process exits: one without a main window is killed,
		/// but a window that ignores the close request hangs the caller. A process that has exited is left alone, as is one that the other
		/// process's exit handler, running at the same time, has cleared or disposed (which throws
		/// "No process is associated with this object"); the field is read once, as Stop's argument, for that reason.
		/// </summary>
		private void StopGui()
		{
			Stop(guiProcess);
		}

		private void StopServer()
		{
			Stop(serverProcess);
		}

		private static void Stop(Process process)
		{
			try
			{
				if (process == null || process.HasExited)
				{
					return;
				}
				if (!process.CloseMainWindow())
				{
					process.Kill();
				}
				process.WaitForExit();
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// The nested finally blocks try the server close even if the GUI close throws, and reset
		/// isStopping even if both throw; the exceptions still reach the caller.
		/// </summary>
		public void StopMonitoring()
		{
			isStopping = true;
			if (stopTimer != null)
			{
				stopTimer.Stop();
			}
			try
			{
				CloseGuiProcess();
			}
			finally
			{
				try
				{
					CloseServerProcess();
				}
				finally
				{
					isStopping = false;
				}
			}
		}

		private void CloseGuiProcess()
		{
			// FindGuiProcess throws unless the held process is alive or exactly one process has
			// the name, so this also throws when none is running.
			Process process = FindGuiProcess();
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
			// The finally above disposes the held process too when it was the one found, so the
			// field must not be used afterwards.
			guiProcess = null;
		}

		private void CloseServerProcess()
		{
			Process process = FindServerProcess();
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

		private Process FindGuiProcess()
		{
			if (guiProcess != null && !guiProcess.HasExited)
			{
				return guiProcess;
			}
			Process[] processes = Process.GetProcessesByName("FSGUI");
			if (processes.Length != 1)
			{
				throw new InvalidOperationException("Has more then one gui process.");
			}
			return processes[0];
		}

		private Process FindServerProcess()
		{
			if (serverProcess != null && !serverProcess.HasExited)
			{
				return serverProcess;
			}
			Process[] processes = Process.GetProcessesByName("FCS");
			if (processes.Length != 1)
			{
				throw new InvalidOperationException("Has more then one server process.");
			}
			return processes[0];
		}

		/// <summary>
		/// The timed stop is cancelled because the GUI is already gone; then the paired server is
		/// stopped.
		/// </summary>
		private void OnGuiExited(object sender, EventArgs e)
		{
			if (guiProcess == null || isStopping)
			{
				return;
			}
			if (stopTimer != null)
			{
				stopTimer.Stop();
			}
			guiProcess.Dispose();
			guiProcess = null;
			StopServer();
		}

		/// <summary>
		/// A server already running, held or found by name, is closed first so only the newly
		/// started one is held.
		/// </summary>
		private void StartServer(string serverArguments)
		{
			if (IsServerRunning())
			{
				CloseServerProcess();
			}
			string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
			ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(baseDirectory, "FCS.exe"), serverArguments);
			startInfo.UseShellExecute = false;
			startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			serverProcess = Process.Start(startInfo);
			if (serverProcess == null)
			{
				return;
			}
			serverProcess.EnableRaisingEvents = true;
			serverProcess.Exited += OnServerExited;
		}

		private void OnServerExited(object sender, EventArgs e)
		{
			if (serverProcess == null || isStopping)
			{
				return;
			}
			serverProcess.Dispose();
			serverProcess = null;
			StopGui();
		}

		private bool IsServerRunning()
		{
			if (serverProcess != null && !serverProcess.HasExited)
			{
				return true;
			}
			Process[] processes = Process.GetProcessesByName("FCS");
			bool isRunning = processes.Length != 0;
			for (int i = 0; i < processes.Length; i++)
			{
				processes[i].Dispose();
			}
			return isRunning;
		}

		/// <summary>
		/// Only handles and the timer are released; running processes are not stopped.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposing)
			{
				return;
			}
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
			if (stopTimer != null)
			{
				stopTimer.Dispose();
				stopTimer = null;
			}
		}
	}
}
