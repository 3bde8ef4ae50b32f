/*
 * Caliburn WindowManager that wraps any view that is not a Window in an FsWindow sized to its
 * content and centred on an inferred owner. An IWindowManipulator model gets a chance to adjust
 * that window before binding. CreateWindow then binds the model, binds the title to DisplayName
 * when the view has no title binding, applies extra settings by reflection and attaches a
 * WindowConductor. The public static isOpenProject flag makes CreateWindow run the AvalonDock
 * ToggleAutoHide command for the "AutoProject" pane before and after building the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Caliburn.Micro;
using AvalonDock;
using Torvoto.Presentation;
using Torvoto.Annotations;
using FenviDor.Options;
using FenviDor.Services.Fs;
using WindowManager = Caliburn.Micro.WindowManager;

namespace FenviDor.View
{
    /// <summary>
    /// 窗口管理器
    /// <para>负责创建窗口，隐藏、禁用按钮</para>
    /// </summary>
    public partial class FsWindowManager : WindowManager
    {
        // 当前实例
        private readonly IFsOptions _fsOptions;
        ///直至最后一个项目窗口被创建且SizeToContent属性生效之后,将它置为false
        public static Boolean isOpenProject = false;
        /// <summary>
        /// 构造
        /// </summary>
        public FsWindowManager([NotNull]IFsOptions fsOptions)
        {
            // EnsureWindow passes these options to every FsWindow it creates, so null is rejected
            // here.
            if (fsOptions == null)
            {
                throw new ArgumentNullException("fsOptions");
            }

            _fsOptions = fsOptions;
        }

        /// <summary>
        /// 重写的创建窗口方法
        /// <para><seealso cref="WindowManager.CreateWindow"/></para>
        /// </summary>
        [SuppressMessage("Microsoft.Quality", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "")]
        protected override Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            // With the flag set, the same command with the same argument runs here and again after
            // the window is built.
            if (isOpenProject) {
            DockablePaneCommands.ToggleAutoHide.Execute("AutoProject", null);
                }

            // The view is found by Caliburn naming conventions for the model and context.
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var window = EnsureWindow(rootModel, view, isDialog);

            // Binding happens after EnsureWindow, so an IWindowManipulator has already seen the
            // window before it is bound.
            ViewModelBinder.Bind(rootModel, window, context);

            // A title binding made by the view itself is left as it is; otherwise the title
            // follows DisplayName both ways.
            if (rootModel is IHaveDisplayName && !ConventionManager.HasBinding(window, Window.TitleProperty))
            {
                var binding = new Binding("DisplayName") { Mode = BindingMode.TwoWay };
                window.SetBinding(Window.TitleProperty, binding);
            }

            // Settings run after binding, so a setting such as Title replaces the binding with a
            // fixed value. The conductor created next is stored nowhere; it stays reachable only
            // through the handlers it attaches to the window and the model.
            ApplySettings(window, settings);

            // IScreen 和 Model 之间的联系 Deactivate from window to viewmodel
            new WindowConductor(rootModel, window);

                if (isOpenProject) {
            DockablePaneCommands.ToggleAutoHide.Execute("AutoProject", null);
                }
            
            return window;
        }

        /// <summary>
        /// Each key must exactly match the name of a public property on the window; unknown keys
        /// are skipped, and a value of the wrong type makes SetValue throw. For example,
        /// {"Topmost": true} sets window.Topmost.
        /// </summary>
        private void ApplySettings(object target, IEnumerable<KeyValuePair<string, object>> settings)
        {
            if (settings != null)
            {
                var type = target.GetType();

                foreach (var pair in settings)
                {
                    var propertyInfo = type.GetProperty(pair.Key);

                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(target, pair.Value, null);
                    }
                }
            }
        }

        /// <summary>
        /// 隐藏窗口显示时分两步 这里进行第一步
        /// <para>图标 &amp; 模式 &amp; 窗口位置</para>
        /// <para><seealso cref="FsWindow.OnSourceInitialized"/></para>
        /// </summary>
        protected override Window EnsureWindow(object model, object view, bool isDialog)
        {
            // A view that is already a Window is used as it is, and only its owner may be set.
            Window window = view as Window;

            if (window == null)
            {
                window = new FsWindow(_fsOptions)
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight
                };

                // Marking the window as generated lets GetFirstNonGeneratedView skip it and return
                // the content view, which DialogScreenBase uses for its layout settings.
                window.SetValue(Caliburn.Micro.View.IsGeneratedProperty, true);

                // A generated window always gets an owner when one can be found, whether or not it
                // is a dialog; without an owner it is centred on the screen.
                var owner = InferOwnerOf(window);
                if (owner != null)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    window.Owner = owner;
                }
                else
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                var windowManipulator = model as IWindowManipulator;
                if (windowManipulator != null)
                {
                    // OnWindowPrepared is called only for generated windows, not for views that
                    // are already windows.
                    windowManipulator.OnWindowPrepared(window);
                }
            }
            else
            {
                var owner = InferOwnerOf(window);

                // A view-supplied window is given an owner only when it is shown as a dialog, and
                // its startup location is not changed.
                if (owner != null && isDialog)
                {
                    window.Owner = owner;
                }
            }

            return window;
        }

        /// <summary>
        /// 继承自 <see cref="WindowManager.InferOwnerOf" />
        /// </summary>
        protected override Window InferOwnerOf(Window window)
        {
            // Owner lookup is delegated to WindowHelper rather than the base WindowManager.
            return WindowHelper.InferOwnerOf(window);
        }
    }
}
