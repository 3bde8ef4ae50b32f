/*
 * Redirects the Help command into the content of a TabControl's selected tab. On attach it
 * registers CanExecute and Executed handlers on an ancestor flagged with the IsCommandHandler
 * attached property, or else on the tab control itself. When a Help event reaches that element
 * from somewhere other than the selected content, the handlers re-raise the command on that
 * content, adopt its result and mark the outer event handled. Two flags stop the re-raised event
 * from being redirected again as it bubbles back up.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using System.Windows.Input;

namespace Torvoto.Presentation.Behaviors
{
    public class TabControlHelpCommandFacilityBehavior : BehaviorBase<TabControlHelpCommandFacilityBehavior, TabControl>
    {
        /// <summary>
        /// Set to true on an element above the tab control to register the handlers there. Help
        /// events raised anywhere beneath that element, not only inside the tab control, are then
        /// caught and forwarded.
        /// </summary>
        public static readonly DependencyProperty IsCommandHandlerProperty = DependencyProperty.RegisterAttached(
            "IsCommandHandler", typeof(bool), typeof(TabControlHelpCommandFacilityBehavior), new PropertyMetadata(false));

        public static bool GetIsCommandHandler(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsCommandHandlerProperty);
        }

        public static void SetIsCommandHandler(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCommandHandlerProperty, value);
        }

        /// <summary>
        /// These flags are true while the command is being re-raised on the tab content. The inner
        /// routed event bubbles back up through the handler element, and without these flags it
        /// would be redirected again, recursing without end.
        /// </summary>
        private bool _nestingExecuted;
        private bool _nestingCanExecute;

        /// <summary>
        /// The element the command handlers are registered on, kept so that OnDetaching removes
        /// them from the same element.
        /// </summary>
        private FrameworkElement _commandHandler;

        protected override void OnAttached()
        {
            base.OnAttached();

            // FindAncestor is given GetIsCommandHandler as its test. When no ancestor passes, the
            // handlers go on the tab control.
            _commandHandler = AssociatedObject.FindAncestor(GetIsCommandHandler) as FrameworkElement ?? AssociatedObject;

            CommandManager.AddCanExecuteHandler(_commandHandler, OnCanExecute);
            CommandManager.AddExecutedHandler(_commandHandler, OnExecuted);
        }

        void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Events already handled elsewhere, and every command other than Help, pass through
            // unchanged.
            if (!e.Handled && e.Command == ApplicationCommands.Help && !_nestingExecuted)
            {
                var command = (RoutedCommand) e.Command;
                var selected = GetSelectedTabContent();
                // An event that already started at the selected content has reached its target, so
                // it is left to continue normally rather than being re-raised.
                if (selected != null && e.OriginalSource != selected)
                {
                    try
                    {
                        _nestingExecuted = true;
                        command.Execute(e.Parameter, selected);
                    }
                    finally
                    {
                        _nestingExecuted = false;
                    }
                    // The event is marked handled only after the inner execution, so the outer
                    // Help event goes no further up the tree.
                    e.Handled = true;
                }
            }
        }

        void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!e.Handled && e.Command == ApplicationCommands.Help && !_nestingCanExecute)
            {
                var command = (RoutedCommand) e.Command;
                var selected = GetSelectedTabContent();
                if (selected != null && e.OriginalSource != selected)
                {
                    try
                    {
                        _nestingCanExecute = true;
                        // The outer query takes the selected content's answer as its own.
                        e.CanExecute = command.CanExecute(e.Parameter, selected);
                    }
                    finally
                    {
                        _nestingCanExecute = false;
                    }
                    e.Handled = true;
                }
            }
        }


        protected override void OnDetaching()
        {
            base.OnDetaching();
            CommandManager.RemoveCanExecuteHandler(_commandHandler, OnCanExecute);
            CommandManager.RemoveExecutedHandler(_commandHandler, OnExecuted);
        }

        /// <summary>
        /// Walks the tab control's template to the root of the selected tab's content:
        /// PART_SelectedContentHost, then its first visual child. If that child is a
        /// ContentControl, the walk goes to its first child, and if that is a ContentPresenter, to
        /// the presenter's first child. If the walk stops at a ContentControl with no usable
        /// presenter child, the host itself is returned. Any exception, such as a missing template
        /// or a host that is not a FrameworkElement, yields null.
        /// </summary>
        FrameworkElement GetSelectedTabContent()
        {
            // http://stackoverflow.com/q/5238424 says it's not possible to access TabItem's content template otherwise
            // apparently it is possible if you're feeling hacky
            try
            {
                var host = (FrameworkElement) AssociatedObject.Template.FindName("PART_SelectedContentHost", AssociatedObject);
                if (host == null)
                {
                    return null;
                }
                if (VisualTreeHelper.GetChildrenCount(host) <= 0)
                {
                    return null;
                }
                var child = VisualTreeHelper.GetChild(host, 0);
                if (child is ContentControl)
                {
                    if (VisualTreeHelper.GetChildrenCount(child) <= 0)
                    {
                        return null;
                    }
                    var grandChild = VisualTreeHelper.GetChild(child, 0);
                    if (grandChild is ContentPresenter)
                    {
                        if (VisualTreeHelper.GetChildrenCount(grandChild) <= 0)
                        {
                            return null;
                        }
                        var presenter = grandChild as ContentPresenter;
                        var originalSource = VisualTreeHelper.GetChild(presenter, 0) as FrameworkElement;
                        if (originalSource != null)
                        {
                            host = originalSource;
                        }
                    }
                }
                else
                {
                    host = child as FrameworkElement;
                }
                return host;
            }
            catch
            {
                return null;
            }
        }
    }
}
