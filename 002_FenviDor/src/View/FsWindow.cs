/*
 * Window created by FsWindowManager for views that are not windows. It takes an options object
 * that decides whether a real automation peer is created and whether the title-bar icon is
 * removed. A DisableCloseButton dependency property disables the close button through a Win32
 * helper. Both icon removal and button disabling happen in OnSourceInitialized, because they need
 * the native window handle.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using Torvoto.Annotations;
using Torvoto.Presentation.Interop.Win32;
using FenviDor.Options;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.View
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public class FsWindow : Window
    {
        /// <summary>
        /// Identifies the <see cref="DisableCloseButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisableCloseButtonProperty =
          DependencyProperty.Register("DisableCloseButton", typeof(bool), typeof(FsWindow),
          new FrameworkPropertyMetadata(Torvoto.Boxes.False));

        // 当前实例
        readonly IFsOptions _fsOptions;

        /// <summary>
        /// 禁用按钮
        /// </summary>
        public bool DisableCloseButton
        {
            // Backed by a dependency property that defaults to false; it is read only in
            // OnSourceInitialized, so it must be set before the window is first shown.
            get { return (bool)GetValue(DisableCloseButtonProperty); }
            set { SetValue(DisableCloseButtonProperty, value); }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public FsWindow([NotNull] IFsOptions fsOptions)
        {
            // The options are needed later by OnCreateAutomationPeer and OnSourceInitialized, so
            // null is rejected up front.
            if (fsOptions == null)
            {
                throw new ArgumentNullException("fsOptions");
            }

            _fsOptions = fsOptions;
            Icon = ProductInformation.DefaultIcon;
        }

        /// <summary>
        /// 快速创建自动化对等体
        /// </summary>
        /// <returns><see cref="AutomationPeer"/></returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // When automation testing is off, the peer reports no children, so automation never
            // walks the element tree.
            if (!_fsOptions.EnableAutomationTest)
            {
                return new DummyAutomationPeer(this);
            }

            return base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// 隐藏窗口显示时氛围两步 这里进行第二步 <see cref="FsWindowManager"/>
        /// <para>隐藏图标或禁用按钮</para>
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // OnSourceInitialized runs once the native handle exists, which the Win32 icon and
            // button helpers require.
            base.OnSourceInitialized(e);

            // 凡是走FsWindowManager实现的窗口基本步进来
            // 因为在 initializeComponent 中不容改变图标形状
            // Header titlebar icon
            if (_fsOptions.HideWindowIcon)
            {
                IconHelper.RemoveIcon(this);
            }

            // 禁用关闭按钮
            if (DisableCloseButton)
            {
                // Changing DisableCloseButton after this point has no effect, because it is not
                // checked again.
                DisableWindowCloseButtonApi.DisableCloseButton(this);
            }
        }
    }
}
