/*
 * Starts and links two child processes from the application's base directory: the server FCS.exe
 * and the GUI FSGUI.exe. OpenGui refuses to run while any FSGUI process exists, then starts the
 * server and then the GUI. When the server arguments contain "TruePlc", it arms a one-shot
 * 15-minute idle timer. Exited handlers make either process's exit close the other. During
 * ProcessIdleTimeout the isIdleShutdown flag is set, so those handlers return early and the idle
 * teardown does not run the cross-closing path.
 */
using Torvoto;
using System;
using System.IO;
using System.Timers;
using System.Diagnostics;
namespace ProcessWatchdog {
 internal class ProcessWatchdog2 : DisposableResource {
  Process guiProcess;
  Process serverProcess;
  Timer idleTimer;
  /// <summary>
  /// True only while ProcessIdleTimeout runs, so OnGuiExited and OnServerExited skip their disposal
  /// and partner-closing work.
  /// </summary>
  Boolean isIdleShutdown;

  /// <summary>
  /// Closes nothing. It returns true if the tracked GUI is alive or any FSGUI process exists, and
  /// disposes the found entries only to release their handles.
  /// </summary>
  public Boolean CloseStaleGuiProcesses() {
   if (guiProcess != null && !guiProcess.HasExited) {
    return true;
   }
   Process[] processes = Process.GetProcessesByName("FSGUI");
   Boolean isRunning = processes.Length != 0;
   for (Int32 index = 0; index < processes.Length; index++) {
    processes[index].Dispose();
   }
   return isRunning;
  }

  public void OpenGui(String guiArguments, String serverArguments) {
   if (CloseStaleGuiProcesses()) {
    throw new InvalidOperationException("Gui already opened.");
   }
   StartServer(serverArguments);
   ProcessStartInfo processStartInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSGUI.exe"), guiArguments);
   processStartInfo.UseShellExecute = false;
   processStartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
   guiProcess = Process.Start(processStartInfo);
   if (guiProcess != null) {
    if (serverArguments.Contains("TruePlc")) {
     // StartIdleTimer turns 15 into 15 * 60 * 1000 = 900000 ms.
     StartIdleTimer(15L);
    }
    // Exited is raised only when EnableRaisingEvents is true; without it, OnGuiExited would never
    // close the server.
    guiProcess.EnableRaisingEvents = true;
    guiProcess.Exited += OnGuiExited;
   }
  }

  public void Shutdown() {
   if (idleTimer != null) {
    idleTimer.Stop();
   }
   CloseServer();
   CloseGui();
  }

  void StartIdleTimer(Int64 minutes) {
   if (idleTimer == null) {
    // The timer is created only once, so later calls restart it with the first interval. AutoReset
    // false makes it fire once per start.
    idleTimer = new Timer(minutes * 60L * 1000L);
    idleTimer.Elapsed += OnIdleTimerElapsed;
    idleTimer.AutoReset = false;
    idleTimer.Enabled = true;
   }
   idleTimer.Start();
  }

  void OnIdleTimerElapsed(Object sender, ElapsedEventArgs e) {
   ProcessIdleTimeout();
   idleTimer.Stop();
  }

  void CloseGui() {
   Close(guiProcess);
  }

  void CloseServer() {
   Close(serverProcess);
  }

  static void Close(Process process) {
   if (process != null) {
    try {
     // CloseMainWindow returns false when there is no main window to signal, so the process is
     // killed instead. The catch absorbs the exception from a process that has already exited.
     if (!process.CloseMainWindow()) {
      process.Kill();
     }
     process.WaitForExit();
    } catch (InvalidOperationException) {
    }
   }
  }

  /// <summary>
  /// Terminates the GUI before the server. The finally clears the flag even if a lookup throws.
  /// </summary>
  public void ProcessIdleTimeout() {
   isIdleShutdown = true;
   try {
    TerminateGui();
    TerminateServer();
   } finally {
    isIdleShutdown = false;
   }
  }

  void TerminateGui() {
   // The process may be one found by name rather than the tracked one. Either way it is disposed
   // after the wait and the field is cleared.
   Process process = GetGuiProcess();
   try {
    if (!process.CloseMainWindow()) {
     process.Kill();
    }
    process.WaitForExit();
   } finally {
    if (process != null) {
     ((IDisposable)process).Dispose();
    }
   }
   guiProcess = null;
  }

  void TerminateServer() {
   Process process = GetServerProcess();
   try {
    if (!process.CloseMainWindow()) {
     process.Kill();
    }
    process.WaitForExit();
   } finally {
    if (process != null) {
     ((IDisposable)process).Dispose();
    }
   }
   serverProcess = null;
  }

  Process GetGuiProcess() {
   if (guiProcess != null && !guiProcess.HasExited) {
    return guiProcess;
   }
   Process[] processes = Process.GetProcessesByName("FSGUI");
   // Throws unless exactly one FSGUI process exists, so zero matches fail as well as several.
   if (processes.Length != 1) {
    throw new InvalidOperationException("Has more then one gui process.");
   }
   return processes[0];
  }

  Process GetServerProcess() {
   if (serverProcess != null && !serverProcess.HasExited) {
    return serverProcess;
   }
   Process[] processes = Process.GetProcessesByName("FCS");
   if (processes.Length != 1) {
    throw new InvalidOperationException("Has more then one server process.");
   }
   return processes[0];
  }

  void OnGuiExited(Object sender, EventArgs e) {
   // Returns early during idle teardown or when the field is already cleared. Otherwise the GUI's
   // exit stops the timer and takes the server down.
   if (guiProcess == null || isIdleShutdown) {
    return;
   }
   guiProcess.Dispose();
   guiProcess = null;
   if (idleTimer != null) {
    idleTimer.Stop();
   }
   CloseServer();
  }

  void StartServer(String arguments) {
   // Stops any running server before starting a new one; an FCS found only by name is stopped
   // through TerminateServer.
   if (IsServerRunning()) {
    if (serverProcess != null && !serverProcess.HasExited) {
     CloseServer();
    } else {
     TerminateServer();
    }
   }
   ProcessStartInfo processStartInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FCS.exe"), arguments);
   processStartInfo.UseShellExecute = false;
   processStartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
   serverProcess = Process.Start(processStartInfo);
   if (serverProcess != null) {
    serverProcess.EnableRaisingEvents = true;
    serverProcess.Exited += OnServerExited;
   }
  }

  void OnServerExited(Object sender, EventArgs e) {
   if (serverProcess == null || isIdleShutdown) {
    return;
   }
   serverProcess.Dispose();
   serverProcess = null;
   // Mirrors OnGuiExited: a server exit closes the GUI.
   CloseGui();
  }

  Boolean IsServerRunning() {
   if (serverProcess != null && !serverProcess.HasExited) {
    return true;
   }
   Process[] processes = Process.GetProcessesByName("FCS");
   Boolean isRunning = processes.Length != 0;
   for (Int32 index = 0; index < processes.Length; index++) {
    processes[index].Dispose();
   }
   return isRunning;
  }

  protected override void Dispose(Boolean disposing) {
   // Releases handles and the timer only; the child processes keep running.
   base.Dispose(disposing);
   if (disposing) {
    if (guiProcess != null) {
     guiProcess.Dispose();
     guiProcess = null;
    }
    if (serverProcess != null) {
     serverProcess.Dispose();
     serverProcess = null;
    }
    if (idleTimer != null) {
     idleTimer.Dispose();
     idleTimer = null;
    }
   }
  }
 }
}
