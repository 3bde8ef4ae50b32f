using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 子进程跟踪：本进程退出时结束登记的子进程
    /// </summary>
    public static class ChildProcessTracker
    {
        private static readonly List<Process> Processes = new List<Process>();

        static ChildProcessTracker()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                lock (Processes)
                {
                    foreach (var process in Processes)
                    {
                        try
                        {
                            if (!process.HasExited)
                                process.Kill();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceWarning($"{nameof(ChildProcessTracker)}: {ex.Message}");
                        }
                    }
                }
            };
        }

        public static void AddProcess(Process process)
        {
            lock (Processes)
                Processes.Add(process);
        }
    }
}
