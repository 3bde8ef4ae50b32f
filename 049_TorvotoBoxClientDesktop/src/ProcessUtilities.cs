/*
 * Starts, watches and ends external processes for the desktop client. KillProcessTree takes a
 * snapshot of all running processes, rebuilds the root's descendant tree by looking up each
 * process's parent id through WMI, and kills the entries the caller selects. Both start helpers
 * launch a hidden process with redirected standard output and tie a cancellation token to a
 * close-input-then-kill step. One blocks and returns the exit code together with the collected
 * output. The other runs the process on a background task, streams its lines to a callback and
 * returns a handle whose disposal ends the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Threading;

namespace Torvoto.Box.Client.Desktop
{
    class ProcessUtilities
    {
        /// <summary>
        /// The list is built children-first, so descendants are killed before their parents.
        /// shouldKill filters that list, and the current process is skipped even if it appears in
        /// the tree. A process that cannot be killed, for example one that has already exited, is
        /// logged as a warning and the loop continues. A null root does nothing.
        /// </summary>
        public static void KillProcessTree(Process root, Func<Process, bool> shouldKill)
        {
            if (root != null)
            {
                var procs = new List<Process>();
                GetProcessAndChildren(Process.GetProcesses(), root, procs, 1);

                foreach (var p in procs.Where(shouldKill))
                {
                    if (p.Id != Process.GetCurrentProcess().Id)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceWarning(string.Format("Cannnot kill child proc {0} {1}", p, ex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks WMI for the Win32_Process entry whose handle is the process id and reads its
        /// ParentProcessId. Any failure, such as the process exiting between the snapshot and the
        /// query, yields 0. Such a process can then match only a parent whose id is 0.
        /// </summary>
        static int GetParentProcessId(Process p)
        {
            int parentId = 0;

            try
            {

                System.Management.ManagementObject mo = new System.Management.ManagementObject("win32_process.handle='" + p.Id.ToString() + "'");

                mo.Get();
                parentId = Convert.ToInt32(mo["ParentProcessId"]);

            }
            catch (Exception pException)
            {
                Console.WriteLine(pException.ToString());
                parentId = 0;
            }

            return parentId;
        }

        /// <summary>
        /// Walks the same snapshot depth-first. For each process whose parent id equals parent.Id
        /// it recurses, and it adds parent only after all of its children. With root 10, child 20
        /// and grandchild 30, the output is [30, 20, 10]. Each level queries the parent id of every
        /// process in the snapshot again.
        /// </summary>
        static void GetProcessAndChildren(Process[] plist, Process parent, List<Process> output, int indent)
        {
            foreach (var p in plist)
            {
                if (GetParentProcessId(p) == parent.Id)
                {
                    GetProcessAndChildren(plist, p, output, indent + 1);
                }
            }
            output.Add(parent);
        }

        public static Tuple<int, string> StartProcessCapturingStdOutAndWaitForExit(string fileName,
                                                                       string arguments = null,
                                                                       string workingDir = null,
                                                                       IDictionary<string, string> envs = null,
                                                                       CancellationToken ct = new CancellationToken())
        {
            // UseShellExecute must be false for output redirection and for the
            // EnvironmentVariables entries below to take effect.
            var info = new ProcessStartInfo(fileName)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };
            if (arguments != null) {
                info.Arguments = arguments;
            }
            if (envs != null) {
                foreach (var pair in envs) {
                    // Assigning through the indexer overwrites an inherited variable of the same
                    // name instead of failing on a duplicate key.
                    info.EnvironmentVariables [pair.Key] = pair.Value;
                }
            }
            if (workingDir != null) {
                info.WorkingDirectory = workingDir;
            }
            using (var proc = new Process { StartInfo = info, EnableRaisingEvents = true })
            {
                var stdoutBuilder = new StringBuilder();

                // Runs on a pool thread once per line. The end of the stream arrives as null Data,
                // which appends only a line break.
                proc.OutputDataReceived += (sender, args) =>
                {
                    stdoutBuilder.AppendLine(args.Data);
                };

                proc.Start();
                proc.BeginOutputReadLine();

                // On cancellation, closing input and killing are each attempted with errors
                // ignored, and the kill makes WaitForExit return. A token that is already
                // cancelled runs this at once. Disposing the registration after the wait keeps a
                // later cancel from touching the disposed process.
                using (ct.Register(p =>
                {
                    try {
                        ((Process)p).StandardInput.Close();
                    } catch {}
                    try
                    {
                        ((Process)p).Kill();
                    }
                    catch { }
                }, proc))
                {
                    try
                    {
                        // The parameterless wait also waits for redirected output to be fully
                        // read, so the builder is complete once it returns.
                        proc.WaitForExit();
                    }
                    catch { }
                }
                try {
                    proc.CancelOutputRead ();
                } catch {
                }
                // -1 is returned when the exit code cannot be read.
                var exitCode = -1;
                try {
                    exitCode = proc.ExitCode;
                }
                catch {}
                return Tuple.Create (exitCode, stdoutBuilder.ToString());
            }
        }

        /// <summary>
        /// Returns as soon as the background task is queued. The process is started, read and
        /// disposed inside that task, and its exit code becomes the task's result. Cancelling ct or
        /// disposing the returned wrapper ends the process.
        /// </summary>
        public static IDisposable StartProcessCapturingStdOutAndWaitForExit(Action<string> onStdOut,
                                                                       string fileName,
                                                                       string arguments = null,
                                                                       string workingDir = null,
                                                                       IDictionary<string, string> envs = null,
                                                                       CancellationToken ct = new CancellationToken())
        {
	        var info = new ProcessStartInfo(fileName)
            {
		        UseShellExecute = false,
		        RedirectStandardOutput = true,
		        WindowStyle = ProcessWindowStyle.Hidden,
		        CreateNoWindow = true
	        };
	        if (arguments != null) {
		        info.Arguments = arguments;
	        }
	        if (envs != null) {
		        foreach (var pair in envs) {
			        info.EnvironmentVariables [pair.Key] = pair.Value;
		        }
	        }
	        if (workingDir != null) {
		        info.WorkingDirectory = workingDir;
	        }
	        var proc = new Process { StartInfo = info, EnableRaisingEvents = true };
            Task.Factory.StartNew(() =>
	        {
		        using (proc)
                {
			        proc.OutputDataReceived += (sender, args) =>
                    {
				        // Each line goes straight to the caller's callback on a pool thread, with
				        // a final null at the end of the stream.
				        onStdOut.Invoke(args.Data);
			        };

			        proc.Start();
			        proc.BeginOutputReadLine();

			        using (ct.Register(p =>
                    {
				        try {
					        ((Process)p).StandardInput.Close();
				        } catch {}
					    // Gives the process a short chance to exit on its own after its input is
					    // closed, before it is killed.
					    Thread.Sleep(200);
				        try
                        {
					        ((Process)p).Kill();
				        }
                        catch { }
			        }, proc))
                    {
				        try
                        {
					        proc.WaitForExit();
				        }
                        catch { }
			        }
			        try {
				        proc.CancelOutputRead ();
			        } catch {
			        }
			        var exitCode = -1;
			        try {
				        exitCode = proc.ExitCode;
			        }
			        catch {}
			        return exitCode;
		        }
            });
	        // Registration with ChildProcessTracker is best effort: a failure only logs a warning,
	        // and the process keeps running.
	        try {
		        ChildProcessTracker.AddProcess(proc);
            } catch (Exception ex) {
		        Trace.TraceWarning("Add process as child failed: " + ex.Message);
	        }
            return new CloseProcDisposableWrapper(proc);
        }

        /// <summary>
        /// Ends a process started by the callback overload when it is disposed.
        /// </summary>
        public class CloseProcDisposableWrapper : IDisposable
        {
            private readonly Process _proc;

            public CloseProcDisposableWrapper(Process proc)
            {
                _proc = proc;
            }

            /// <summary>
            /// Uses the same sequence as cancellation: close input, pause 200 ms, then kill only if
            /// the process has not exited. Every exception is swallowed, so Dispose never throws.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    try
                    {
                        _proc.StandardInput.Close();
                    }
                    catch
                    {
                    }
                    Thread.Sleep(200);
                    if (!_proc.HasExited) {                        
                        _proc.Kill();   
                    }
                }
                catch
                {
                }

            }

        }
    }
}
