using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Progress
{
    /// <summary>
    /// The window of the wait dialog: task name, progress bar and, where allowed, a cancel button.
    /// </summary>
    internal sealed class WaitWindow : Window
    {
        private readonly TextBlock _taskName = new TextBlock { Margin = new Thickness(0, 0, 0, 8) };

        private readonly ProgressBar _progress = new ProgressBar { Height = 18, Minimum = 0, Maximum = 1 };

        private WaitWindow(ProgressMonitor monitor, string title, bool allowCancel, bool topMost)
        {
            Title = title;
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Topmost = topMost;
            Owner = Application.Current.MainWindow != this ? Application.Current.MainWindow : null;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_taskName);
            panel.Children.Add(_progress);
            if (allowCancel)
            {
                var cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 75, Margin = new Thickness(0, 8, 0, 0) };
                cancel.Click += (s, e) => monitor.Cancel();
                panel.Children.Add(cancel);
            }
            Content = panel;
            Update(monitor);
            monitor.Changed += (s, e) => Dispatcher.BeginInvoke(new Action(() => Update(monitor)));
        }

        private void Update(ProgressMonitor monitor)
        {
            _taskName.Text = monitor.TaskName;
            // NaN is a wait of unknown length (RangeBase refuses it as a value): the bar shows it as indeterminate.
            var progress = monitor.Progress;
            _progress.IsIndeterminate = double.IsNaN(progress);
            if (!_progress.IsIndeterminate)
                _progress.Value = progress;
        }

        /// <summary>
        /// Shows the window until the task ends (modal: the end of the work, the monitor's disposal), or until the
        /// monitor is disposed.
        /// </summary>
        public static void ShowFor(ProgressMonitor monitor, string title, bool allowCancel, bool topMost, bool modal, Task task = null)
        {
            var window = new WaitWindow(monitor, title, allowCancel, topMost);
            if (modal && task != null)
            {
                task.ContinueWith(t => window.Dispatcher.BeginInvoke(new Action(window.Close)));
                window.ShowDialog();
            }
            else
            {
                monitor.Disposed += (s, e) => window.Dispatcher.BeginInvoke(new Action(window.Close));
                window.Show();
            }
        }
    }
}
