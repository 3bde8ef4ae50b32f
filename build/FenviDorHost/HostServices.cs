// The host example's status bar and analytics monitor: the IDE host program hands the add-in its IStatusBarService
// and IAnalyticsMonitor (the add-in resolves them and implements them nowhere). The status bar keeps what the add-in
// shows there (the text and progress of the work under way, the designer's cursor position); no window draws it.
// The analytics monitor records nothing.
using System;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Progress;
using FenviDor.Services;
using FenviDor.Workbench;

namespace FenviDorHost
{
    sealed class HostStatusBarService : IStatusBarService
    {
        public string Text { get; private set; }

        public double Progress { get; private set; }

        /// <summary>"x, y" of the designer's cursor; null when it is off the design surface.</summary>
        public string CursorPosition { get; private set; }

        public IProgressMonitor CreateProgressMonitor(CancellationToken cancellationToken = default(CancellationToken))
        {
            var monitor = new ProgressMonitor();
            cancellationToken.Register(monitor.Cancel);
            monitor.Changed += (sender, e) =>
            {
                Text = monitor.TaskName;
                Progress = monitor.Progress;
            };
            monitor.Disposed += (sender, e) =>
            {
                Text = null;
                Progress = 0;
            };
            return monitor;
        }

        public void SetCursorPostion(double x, double y)
        {
            CursorPosition = x + ", " + y;
        }

        public void ClearCursorPostion()
        {
            CursorPosition = null;
        }
    }

    sealed class HostAnalyticsMonitor : IAnalyticsMonitor
    {
        public IAnalyticsMonitorTrackedFeature TrackFeature(string featureName, string activationMethod)
        {
            return new TrackedFeature();
        }

        public void TrackException(Exception exception)
        {
        }

        sealed class TrackedFeature : IAnalyticsMonitorTrackedFeature
        {
            public void EndTracking()
            {
            }
        }
    }
}
