/*
 * Shows a small tip window that slides up from the bottom-right corner of the desktop work area,
 * stays for eight seconds, then slides back down and closes itself. A button handler opens a modal
 * memory-clearing dialog, guarded by a flag on the current project's optimize service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using Torvoto.Infrastructure;
using FenviDor.Build.Views;
using FenviDor.Hmi.Services;
using FenviDor.View;
using IWindowManager = Caliburn.Micro.IWindowManager;

namespace FenviDor.Hmi.SystemPerformance
{
    using Window = System.Windows.Window;

    /// <summary>
    ///  SystemTipView.xaml 的交互逻辑
    /// </summary>
    public partial class SystemTipView : Window
    {
        public SystemTipView()
        {
            InitializeComponent();
        }

        #region methods

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var rect = SystemParameters.WorkArea;
            // Start just below the work area, 10 px in from its right edge, so the slide-in begins
            // off-screen.
            Left = rect.Right - ActualWidth - 10;
            Top = rect.Bottom;
            var self = sender as SystemTipView;
            if (self == null) return;
            // Forces layout so ActualHeight is measured before the slide-in target is computed.
            self.UpdateLayout();
            rect = SystemParameters.WorkArea;
            double top = rect.Bottom;
            var animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(50));
            animation.From = top;
            // With a work-area bottom of 1040 and a height of 200, Top moves from 1040 to 830 over
            // 50 ms.
            animation.To = top - self.ActualHeight - 10;
            self.BeginAnimation(Window.TopProperty, animation);
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(8));
                // The timer runs on a worker thread, so the slide-out is marshalled back to the
                // window's dispatcher thread.
                Dispatcher.Invoke(new Action<SystemTipView>(
                    view =>
                    {
                        ShowIconAnimation(view);
                    }), new object[] { self });
            });
        }

        private void ShowIconAnimation(SystemTipView view)
        {
            var rect = SystemParameters.WorkArea;
            double top = rect.Bottom;
            var animation = new DoubleAnimation();
            animation.From = top - view.ActualHeight - 10;
            animation.To = top;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(50));
            // Close only after the slide-down finishes, so the window leaves the screen before it
            // disappears.
            animation.Completed += (s, a) =>
            {
                view.Close();
            };
            view.BeginAnimation(Window.TopProperty, animation);
        }

        private void Reclear(object sender, RoutedEventArgs e)
        {
            if (HmiServices.ProjectService.CurrentProject == null) return;
            // Skips the dialog when the flag shows one is already open.
            if (HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize) return;
            HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = true;
            ClearMemoryViewModel view = new ClearMemoryViewModel();
            IoC.Resolve<IWindowManager>().ShowDialog(view, null, WindowManagerSettings.GetMainShowDialogSettings());
            // ShowDialog blocks until the dialog closes, so the flag is cleared only afterwards.
            HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = false;
        }

        #endregion
    }
}
