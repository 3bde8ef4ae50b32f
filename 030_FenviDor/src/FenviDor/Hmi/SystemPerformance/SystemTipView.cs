/*
 * Shows a WPF tip window that slides up into the bottom-right corner of the screen's work area
 * once loaded. It stays for about eight seconds, then slides back down and closes itself. Its
 * button opens a modal memory-clearing dialog through the IoC window manager. A flag on the
 * current project's optimize service stops a second click from opening another dialog while one is
 * open.
 */
namespace FenviDor.Hmi.SystemPerformance
{
	using Torvoto.Infrastructure;
	using FenviDor.Build.Views;
	using FenviDor.Hmi.Services;
	using FenviDor.View;
	using System;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;

    
   
    ///<summary>
    ///SystemTipView
    ///</summary>
    public partial class SystemTipView : Window
    {
        ///<summary>
        ///構造函数
        ///</summary>
        public SystemTipView()
        {
            this.InitializeComponent();
            // Positioning waits for Loaded because ActualWidth and ActualHeight are still zero
            // before the first layout pass.
            this.Loaded += this.OnSystemTipViewLoaded;
        }

        ///<summary>
        ///OnSystemTipViewLoaded
        ///</summary>
        private void OnSystemTipViewLoaded(object sender, RoutedEventArgs e)
        {
            var rect = SystemParameters.WorkArea;
            var endLeft = rect.Right - this.ActualWidth - 10;//左上角点的x坐标
            this.Left = endLeft;//设置弹窗左上角横坐标为开始的位置
            Window top = this;
            rect = SystemParameters.WorkArea;
            // Starting at the work area's bottom edge puts the window just below the visible area,
            // so the slide-up begins off-screen.
            top.Top = rect.Bottom;//弹出窗口的起始Y坐标仍为屏幕下边
            var self = sender as SystemTipView;
            if (self == null)
            {
                return;
            }
            // UpdateLayout makes ActualHeight current before it is used for the animation's end
            // position.
            self.UpdateLayout();
            rect = SystemParameters.WorkArea;
            var endTop = rect.Bottom;//屏幕底部的坐标
            var animationShow = new DoubleAnimation();//动画管理对象
            animationShow.From = endTop;//动画起始位置
            // For example, a work area bottom of 1040 and a height of 200 give an end Top of 830,
            // which leaves the same 10-pixel margin used on the right edge.
            animationShow.To = endTop - self.ActualHeight - 10;//动画结束位置
            animationShow.Duration = new Duration(TimeSpan.FromMilliseconds(50));//时间
            self.BeginAnimation(Window.TopProperty, animationShow);//开始动画
            // The eight-second wait runs on a background task so the UI thread is not blocked, and
            // only the Dispatcher.Invoke body touches the window.
            Task.Factory.StartNew(
                () =>
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(8));
                    this.Dispatcher.Invoke(
                        new Action<SystemTipView>(
                            hmiSystemTipView =>
                            {
                                var bottom = SystemParameters.WorkArea.Bottom;
                                var animationHide = new DoubleAnimation();
                                animationHide.To = bottom;
                                animationHide.From = bottom - hmiSystemTipView.ActualHeight - 10;
                                animationHide.Duration = new Duration(TimeSpan.FromMilliseconds(50));
                                // Closing in Completed lets the slide-down finish before the
                                // window disappears.
                                animationHide.Completed += (s, a) => hmiSystemTipView.Close();
                                hmiSystemTipView.BeginAnimation(Window.TopProperty, animationHide);
                            }),
                        new object[] { self });
                });
        }

        ///<summary>
        ///Ok_Click
        ///</summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var currentProject = HmiServices.ProjectService.CurrentProject;
            if (currentProject == null)
            {
                return;
            }
            var opptomizeService = currentProject.Services.AutoSystemOptimzieService;
            if (opptomizeService.IsOpenSystemOptimize)
            {
                return;
            }
            // The flag stays set for the whole dialog, because ShowDialog blocks until the dialog
            // is closed.
            opptomizeService.IsOpenSystemOptimize = true;
            Torvoto.Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(new ClearMemoryViewModel(), settings: WindowManagerSettings.GetMainShowDialogSettings());
            opptomizeService.IsOpenSystemOptimize = false;
        }
    }
}
