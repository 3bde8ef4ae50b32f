using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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
            var number = 100 + Process.GetCurrentProcess().Id % 800;
            xvfb = Process.Start(new ProcessStartInfo("sh", $"-c \"exec Xvfb :{number} -nolisten tcp 2>/dev/null\"") { UseShellExecute = false });
            for (var i = 0; i < 100 && !File.Exists($"/tmp/.X11-unix/X{number}"); i++)
                Thread.Sleep(100);
            Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
            AppDomain.CurrentDomain.DomainUnload += (s, e) => xvfb.Kill();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => xvfb.Kill();
        }
    }
}
