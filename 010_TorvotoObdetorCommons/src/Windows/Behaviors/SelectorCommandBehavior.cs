/*
 * Runs commands from mouse activity on a Selector such as a ListBox or DataGrid. Each of three
 * command attached properties subscribes its handler to the matching event (PreviewMouseDown,
 * MouseUp, MouseDoubleClick) when set to a command, and unsubscribes it when cleared. The handlers
 * read the command and its parameter from the control and pass them to FireCommand. When no
 * parameter is set, FireCommand uses the data item of the container under the mouse, and it runs
 * the command only if CanExecute allows it.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     鼠标选中Selecter组件条目后自动触发命令
    /// </summary>
    public static class SelectorCommandBehavior
    {
        /// <summary>
        /// Optional fixed parameter for the double-click command; when it is null, the clicked item
        /// is passed instead.
        /// </summary>
        public static readonly DependencyProperty MouseDoubleClickCommandParameterProperty =
            DependencyProperty.RegisterAttached("MouseDoubleClickCommandParameter", typeof(object), typeof(SelectorCommandBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// Wired to PreviewMouseDown, so the command runs before the selector processes the press
        /// and changes its selection.
        /// </summary>
        public static readonly DependencyProperty MouseDownCommandProperty =
            DependencyProperty.RegisterAttached("MouseDownCommand", typeof(ICommand), typeof(SelectorCommandBehavior), new PropertyMetadata(null, OnMouseDownCommandChanged));

        public static readonly DependencyProperty MouseDownCommandParameterProperty =
            DependencyProperty.RegisterAttached("MouseDownCommandParameter", typeof(object), typeof(SelectorCommandBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty MouseUpCommandProperty =
            DependencyProperty.RegisterAttached("MouseUpCommand", typeof(ICommand), typeof(SelectorCommandBehavior), new FrameworkPropertyMetadata(null, OnMouseUpCommandPropertyChanged));

        public static readonly DependencyProperty MouseUpCommandParameterProperty =
            DependencyProperty.RegisterAttached("MouseUpCommandParameter", typeof(object), typeof(SelectorCommandBehavior), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty MouseDoubleClickCommandProperty =
            DependencyProperty.RegisterAttached("MouseDoubleClickCommand", typeof(ICommand), typeof(SelectorCommandBehavior), new FrameworkPropertyMetadata(null, OnMouseDoubleClickCommandChanged));

        public static object GetMouseDoubleClickCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(MouseDoubleClickCommandParameterProperty);
        }

        public static void SetMouseDoubleClickCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(MouseDoubleClickCommandParameterProperty, value);
        }

        public static ICommand GetMouseDownCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(MouseDownCommandProperty);
        }

        public static void SetMouseDownCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(MouseDownCommandProperty, value);
        }

        /// <summary>
        /// Only Selector targets are wired. Removing before adding keeps a single subscription when
        /// one command replaces another, because the callback fires on every change of value.
        /// </summary>
        private static void OnMouseDownCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var selector = d as Selector;
            if (selector != null)
            {
                if (dependencyPropertyChangedEventArgs.NewValue != null)
                {
                    selector.PreviewMouseDown -= OnMouseDown;
                    selector.PreviewMouseDown += OnMouseDown;
                }
                else
                {
                    selector.PreviewMouseDown -= OnMouseDown;
                }
            }
        }

        /// <summary>
        /// The command is read when the event occurs, so replacing it later takes effect without
        /// resubscribing. The last argument leaves the event unhandled.
        /// </summary>
        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            object commandParameter = GetMouseDownCommandParameter((DependencyObject)sender);
            var command = (ICommand)((DependencyObject)sender).GetValue(MouseDownCommandProperty);
            FireCommand((ItemsControl)sender, e, command, commandParameter, false);
        }

        public static object GetMouseDownCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(MouseDownCommandParameterProperty);
        }

        public static void SetMouseDownCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(MouseDownCommandParameterProperty, value);
        }

        public static ICommand GetMouseUpCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(MouseUpCommandProperty);
        }

        public static void SetMouseUpCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(MouseUpCommandProperty, value);
        }

        private static void OnMouseUpCommandPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var selector = sender as Selector;
            if (selector != null)
            {
                // Same pattern as the mouse-down case: removing first means a second non-null
                // command does not add a second handler.
                if (e.NewValue != null)
                {
                    selector.MouseUp -= OnMouseUp;
                    selector.MouseUp += OnMouseUp;
                }
                else
                {
                    selector.MouseUp -= OnMouseUp;
                }
            }
        }

        private static void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            object commandParameter = GetMouseUpCommandParameter((DependencyObject)sender);
            var command = (ICommand)((DependencyObject)sender).GetValue(MouseUpCommandProperty);
            FireCommand((ItemsControl)sender, e, command, commandParameter, false);
        }

        public static object GetMouseUpCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(MouseUpCommandParameterProperty);
        }

        public static void SetMouseUpCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(MouseUpCommandParameterProperty, value);
        }

        private static void OnMouseDoubleClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selector = d as Selector;
            if (selector != null)
            {
                if (e.NewValue != null)
                {
                    selector.MouseDoubleClick -= OnMouseDoubleClick;
                    selector.MouseDoubleClick += OnMouseDoubleClick;
                }
                else
                {
                    selector.MouseDoubleClick -= OnMouseDoubleClick;
                }
            }
        }

        public static ICommand GetMouseDoubleClickCommand(DependencyObject d)
        {
            return (ICommand)d.GetValue(MouseDoubleClickCommandProperty);
        }

        public static void SetMouseDoubleClickCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(MouseDoubleClickCommandProperty, value);
        }

        /// <summary>
        /// Passes true, so a double-click that runs a command is marked handled and stops routing
        /// there.
        /// </summary>
        private static void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object commandParameter = GetMouseDoubleClickCommandParameter((DependencyObject)sender);
            var command = (ICommand)((DependencyObject)sender).GetValue(MouseDoubleClickCommandProperty);
            FireCommand((ItemsControl)sender, e, command, commandParameter, true);
        }

        /// <summary>
        /// Resolves the parameter and runs the command. Example: a double-click on text inside a
        /// list item, with no parameter set, finds that item's container and passes the item. A
        /// double-click on empty space finds no container and does nothing.
        /// </summary>
        private static void FireCommand(ItemsControl sender, RoutedEventArgs e, ICommand command, object commandParameter, bool handled)
        {
            if (commandParameter == null)
            {
                ItemsControl lb = sender;
                var clickedElement = e.OriginalSource as DependencyObject;
                if ((lb == null) || (clickedElement == null))
                {
                    return;
                }

                // ContainerFromElement walks up from the element that was actually hit to the item
                // container of this control.
                DependencyObject container = ItemsControl.ContainerFromElement(sender, (DependencyObject)e.OriginalSource);
                if ((container == null) || (container == DependencyProperty.UnsetValue))
                {
                    return;
                }
                commandParameter = lb.ItemContainerGenerator.ItemFromContainer(container);
            }
            // Handled is written only when the command executes. Down and up write false, so the
            // selector's own handling of the press still runs.
            if (commandParameter != null && command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
                e.Handled = handled;
            }
        }
    }

    /// <summary>
    /// Holds a double-clicked item together with the mouse event that produced it.
    /// </summary>
    internal class DoubleClickData
    {
        public DoubleClickData(object doubleClickedItem, MouseButtonEventArgs doubleClickedEventArgs)
        {
            DoubleClickedItem = doubleClickedItem;
            DoubleClickedEventArgs = doubleClickedEventArgs;
        }

        public object DoubleClickedItem { get; set; }

        public MouseButtonEventArgs DoubleClickedEventArgs { get; set; }
    }
}
