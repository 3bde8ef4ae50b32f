// Stand-in for Caliburn.Micro's IWindowManager/WindowManager (WPF): shows a view model's view as a dialog, window or popup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
        void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        public virtual void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var popup = CreatePopup(rootModel, settings);
            var view = ViewLocator.LocateForModel(rootModel, popup, context);
            View.DetachFromParent(view);
            popup.Child = view;
            popup.SetValue(View.IsGeneratedProperty, true);
            ViewModelBinder.Bind(rootModel, popup, null);
            ScreenExtensions.TryActivate(rootModel);
            var deactivatable = rootModel as IDeactivate;
            if (deactivatable != null)
            {
                popup.Closed += (s, e) => deactivatable.Deactivate(true);
            }
            popup.IsOpen = true;
            popup.CaptureMouse();
        }

        protected virtual Popup CreatePopup(object rootModel, IDictionary<string, object> settings)
        {
            var popup = new Popup();
            if (!ApplySettings(popup, settings) || settings == null || !settings.ContainsKey("PlacementTarget"))
            {
                popup.Placement = PlacementMode.MousePoint;
            }
            return popup;
        }

        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = EnsureWindow(rootModel, ViewLocator.LocateForModel(rootModel, null, context), isDialog);
            ViewModelBinder.Bind(rootModel, view, context);
            if (rootModel is IHaveDisplayName && !ConventionManager.HasBinding(view, Window.TitleProperty))
            {
                view.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
            }
            ApplySettings(view, settings);
            new WindowConductor(rootModel, view);
            return view;
        }

        protected virtual Window EnsureWindow(object model, object view, bool isDialog)
        {
            var window = view as Window;
            if (window == null)
            {
                View.DetachFromParent(view);
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                window.SetValue(View.IsGeneratedProperty, true);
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
            }
            else
            {
                var owner = InferOwnerOf(window);
                if (owner != null && isDialog)
                {
                    window.Owner = owner;
                }
            }
            return window;
        }

        /// <summary>The application's active window (else its main window), unless that is the window itself.</summary>
        protected virtual Window InferOwnerOf(Window window)
        {
            var application = Application.Current;
            if (application == null)
            {
                return null;
            }
            var active = application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application.MainWindow;
            return active == window ? null : active;
        }

        private static bool ApplySettings(object target, IEnumerable<KeyValuePair<string, object>> settings)
        {
            if (settings == null)
            {
                return false;
            }
            var type = target.GetType();
            foreach (var pair in settings)
            {
                var property = type.GetProperty(pair.Key);
                if (property != null)
                {
                    property.SetValue(target, pair.Value, null);
                }
            }
            return true;
        }

        /// <summary>Keeps a view model's life cycle and its window in step: activation on show, deactivation on close, guard on closing.</summary>
        private class WindowConductor
        {
            private readonly object model;
            private readonly Window view;
            private bool deactivatingFromView;
            private bool deactivateFromViewModel;
            private bool actuallyClosing;

            public WindowConductor(object model, Window view)
            {
                this.model = model;
                this.view = view;
                ScreenExtensions.TryActivate(model);
                var deactivatable = model as IDeactivate;
                if (deactivatable != null)
                {
                    view.Closed += Closed;
                    deactivatable.Deactivated += Deactivated;
                }
                if (model is IGuardClose)
                {
                    view.Closing += Closing;
                }
            }

            private void Closed(object sender, EventArgs e)
            {
                view.Closed -= Closed;
                view.Closing -= Closing;
                if (deactivateFromViewModel)
                {
                    return;
                }
                deactivatingFromView = true;
                ((IDeactivate)model).Deactivate(true);
                deactivatingFromView = false;
            }

            private void Deactivated(object sender, DeactivationEventArgs e)
            {
                if (!e.WasClosed)
                {
                    return;
                }
                ((IDeactivate)model).Deactivated -= Deactivated;
                if (deactivatingFromView)
                {
                    return;
                }
                deactivateFromViewModel = true;
                actuallyClosing = true;
                view.Close();
                actuallyClosing = false;
                deactivateFromViewModel = false;
            }

            private void Closing(object sender, CancelEventArgs e)
            {
                if (e.Cancel)
                {
                    return;
                }
                if (actuallyClosing)
                {
                    actuallyClosing = false;
                    return;
                }
                var answered = false;
                var waiting = false;
                ((IGuardClose)model).CanClose(canClose =>
                {
                    if (waiting)
                    {
                        if (canClose)
                        {
                            actuallyClosing = true;
                            view.Close();
                        }
                    }
                    else
                    {
                        e.Cancel = !canClose;
                    }
                    answered = true;
                });
                if (!answered)
                {
                    waiting = e.Cancel = true;
                }
            }
        }
    }
}
