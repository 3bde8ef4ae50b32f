/*
 * Entry point for both the CEF browser process and its subprocesses, because BrowserSubprocessPath
 * points back at this executable. It suppresses Windows error dialogs, loads the CEF runtime,
 * optionally adds a per-process trace log file, and picks RendererCefApp or OtherCefApp from the
 * --type argument. A subprocess exits with the code CefRuntime.ExecuteProcess returns. Otherwise
 * the process initializes CEF, runs the message loop on this thread, then shuts down. Failures
 * before the loop map to exit codes 1 to 4.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xilium.CefGlue;

// ReSharper disable InconsistentNaming

namespace Torvoto.Cef.Worker
{
    [Flags]
    internal enum ErrorModes : uint
    {
        SYSTEM_DEFAULT = 0x0,
        SEM_FAILCRITICALERRORS = 0x0001,
        SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
        SEM_NOGPFAULTERRORBOX = 0x0002,
        SEM_NOOPENFILEERRORBOX = 0x8000
    }

    internal static class Program
    {
        /// <summary>
        /// Captures the value after a --type switch, letters, digits, underscores and hyphens only,
        /// so "--type = gpu-process" yields "gpu-process".
        /// </summary>
        private static readonly Regex ProcTypeRegex = new Regex(
            @"--type\s*=\s*(?<type>[\w-]+)");

        [DllImport("kernel32.dll")]
        private static extern ErrorModes SetErrorMode(ErrorModes uMode);

        [STAThread]
        private static int Main(string[] args)
        {
            // The combined flags equal 0x0007, and SEM_NOOPENFILEERRORBOX is left out. The
            // previous mode returned by the call is discarded.
            var newMode = ErrorModes.SEM_FAILCRITICALERRORS | ErrorModes.SEM_NOALIGNMENTFAULTEXCEPT
                          | ErrorModes.SEM_NOGPFAULTERRORBOX;
            SetErrorMode(newMode);

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            try
            {
                // Must succeed before any other CefRuntime call, so each failure kind shows a
                // dialog and returns its own exit code.
                CefRuntime.Load();
            }
            catch (DllNotFoundException ex)
            {
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            catch (CefRuntimeException ex)
            {
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 3;
            }

            var mainArgs = new CefMainArgs(args);

            // Flushes every trace write straight away, so the log file stays current even if the
            // process dies abruptly.
            Trace.AutoFlush = true;
            // "--trace-log-prefix=" is 19 characters, so the rest is the prefix. Prefix "log_" and
            // process id 42 give "log_42.log". No file listener is added if the argument is absent.
            var logPrefix = args.Where(x => x.StartsWith("--trace-log-prefix"))
                .Select(x => x.Substring(19)).FirstOrDefault();
            if (logPrefix != null)
            {
                Trace.Listeners.Add(new TextWriterTraceListener(logPrefix + Process.GetCurrentProcess().Id + ".log")
                                    {
                                        TraceOutputOptions = TraceOptions.Timestamp | TraceOptions.DateTime
                                    });
            }

            Trace.TraceInformation("CefWorker started. " + string.Join(";", args));

            // The first matching argument wins. Without any --type argument procType is null,
            // which is the browser process, and it gets OtherCefApp.
            var procType = args.Select(x => ProcTypeRegex.Match(x)).Where(x => x.Success).Select(
                x => x.Groups["type"].Value).FirstOrDefault();

            CefApp app;
            if (procType == "renderer")
            {
                app = new RendererCefApp();
            }
            else
            {
                app = new OtherCefApp();
            }

            Trace.TraceInformation("Process type is {0}", procType);

            // Returns a negative value in the browser process, which then continues below. A
            // subprocess does its work inside this call and exits with the returned code.
            int result = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);
            if (result >= 0)
            {
                Trace.TraceInformation("Subproc returned with {0}", result);
                return result;
            }

            // Subprocesses are started from this same executable and come back through Main with a
            // --type argument. Because MultiThreadedMessageLoop is false, RunMessageLoop below
            // must drive CEF on this thread.
            var settings = new CefSettings
                           {
                               BrowserSubprocessPath = Application.ExecutablePath,
                               SingleProcess = false,
                               MultiThreadedMessageLoop = false,
                               NoSandbox = true,
                           };
            try
            {
                CefRuntime.Initialize(mainArgs, settings, app, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Trace.TraceError("{0}.{1}: {2}", nameof(CefRuntime), nameof(CefRuntime.Initialize), ex);
                return 4;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Blocks until CEF quits the loop, and Shutdown follows on the same thread once it
            // returns.
            CefRuntime.RunMessageLoop();
            Trace.TraceInformation("cef messasge loop exited.");

            CefRuntime.Shutdown();
            Trace.TraceInformation("cef runtime has been shut down.");

            return 0;
        }

        /// <summary>
        /// Writes the exception to every trace listener, including the log file when one was added,
        /// before showing it in a message box.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.WriteLine($"AppDomain unhandled exception: {e.ExceptionObject}");
            MessageBox.Show($"{e.ExceptionObject}");
        }
    }
}
