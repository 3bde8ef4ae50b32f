/*
 * Lets toggle buttons inside a container act as groups in which at most one button per group name
 * is checked. Setting AtMostOne on the container hooks the Checked event that bubbles up from its
 * buttons. When a button is checked, the other direct logical children that are toggle buttons
 * with the same GroupName are unchecked. Any other mode removes the handler.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public static class ToggleButtonGroupBehavior
    {
        public static readonly DependencyProperty ToggleButtonGroupModeProperty =
            DependencyProperty.RegisterAttached(
            "ToggleButtonGroupBehavior", 
            typeof(ToggleButtonGroupMode),
            typeof(ToggleButtonGroupBehavior), 
            new UIPropertyMetadata(ToggleButtonGroupMode.None, OnToggleButtonGroupModeChanged));

        public static ToggleButtonGroupMode GetToggleButtonGroupMode(DependencyObject obj)
        {
            return (ToggleButtonGroupMode) obj.GetValue(ToggleButtonGroupModeProperty);
        }

        public static void SetToggleButtonGroupMode(DependencyObject obj, ToggleButtonGroupMode value)
        {
            obj.SetValue(ToggleButtonGroupModeProperty, value);
        }


        private static void OnToggleButtonGroupModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as UIElement;
            if (sender != null)
            {
                if (ToggleButtonGroupMode.AtMostOne.Equals(e.NewValue))
                {
                    // Registered on the container, so Checked events raised by buttons inside it
                    // bubble up to this handler.
                    sender.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(OnGroupedButtonChecked));
                }
                else
                {
                    // Delegates to the same static method compare equal, so this new instance
                    // removes the one added earlier.
                    sender.RemoveHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(OnGroupedButtonChecked));
                }
            }
        }

        private static void OnGroupedButtonChecked(object sender, RoutedEventArgs e)
        {
            var senderDependencyObject = sender as DependencyObject;
            if (senderDependencyObject != null)
            {
                // The sender is the container; OriginalSource is the button that was actually
                // checked.
                var sourceButton = e.OriginalSource as ToggleButton;
                if (sourceButton != null)
                {
                    UpdateButtonGroupMembers(senderDependencyObject, sourceButton, GetGroupName(sourceButton));
                }
            }
        }

        private static void UpdateButtonGroupMembers(DependencyObject sender, ToggleButton sourceButton, string sourceGroupName)
        {
            // Uncheck all toggle buttons other than the source one, in the same group
            foreach (var child in LogicalTreeHelper.GetChildren(sender))
            {
                var groupedButton = child as ToggleButton;
                if (groupedButton != null && !ReferenceEquals(groupedButton, sourceButton))
                {
                    // Buttons with no GroupName have null names, which compare equal, so all
                    // ungrouped buttons form one group.
                    if (GetGroupName(groupedButton) == sourceGroupName)
                    {
                        // Unchecking raises Unchecked rather than Checked, so this does not call
                        // the handler again; SetCurrentValue keeps any binding on IsChecked.
                        groupedButton.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
                    }
                }
            }
        }


        /// <summary>
        /// Name that decides which sibling buttons are unchecked together.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.RegisterAttached(
            "GroupName",
            typeof(string),
            typeof(ToggleButtonGroupBehavior),
            new UIPropertyMetadata(null));

        public static string GetGroupName(DependencyObject obj)
        {
            return (string)obj.GetValue(GroupNameProperty);
        }

        public static void SetGroupName(DependencyObject obj, string value)
        {
            obj.SetValue(GroupNameProperty, value);
        }
    }
}
