using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace FenviDor.Tests.Programs
{
    /// <summary>Answers the message boxes a program shows in this process; starts Xvfb where no display is set.</summary>
    internal static class Dialogs
    {
        private static readonly object Gate = new object();
        private static Process xvfb;

        /// <summary>Runs the program, answering its first box with <paramref name="first"/> and any later one with OK; returns the boxes' captions.</summary>
        public static List<string> Answer(DialogResult first, Action run)
        {
            lock (Gate)
            {
                EnsureDisplay();
                var captions = new List<string>();
                var seen = new HashSet<Form>();
                var done = false;
                var watcher = new Thread(() =>
                {
                    while (!Volatile.Read(ref done))
                    {
                        try
                        {
                            foreach (Form form in Application.OpenForms)
                            {
                                if (!seen.Add(form))
                                    continue;
                                var answer = captions.Count == 0 ? first : DialogResult.OK;
                                lock (captions)
                                    captions.Add(form.Text);
                                form.BeginInvoke(new Action(() => form.DialogResult = answer));
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // the list of open forms changed while it was read
                        }
                        Thread.Sleep(50);
                    }
                }) { IsBackground = true };
                watcher.Start();
                try
                {
                    run();
                }
                finally
                {
                    Volatile.Write(ref done, true);
                    watcher.Join();
                }
                return captions;
            }
        }

        private static void EnsureDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            // Xvfb picks a free display and writes its number to the given file descriptor.
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            xvfb.ErrorDataReceived += (s, e) => { };
            xvfb.BeginErrorReadLine();
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
            EventHandler stop = (s, e) =>
            {
                if (!xvfb.HasExited)
                {
                    xvfb.Kill();
                    xvfb.WaitForExit(2000);
                }
            };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
        }
    }
}
