using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torvoto.Controls
{
    /// <summary>
    /// A tool-bar button for a group of operations: its drop-down (the ContextMenu, opened by the
    /// right button or by the caller) lists them; choosing one makes it the selected operation and
    /// shows its header (the item runs its own command, as a menu item does); a click on the button
    /// raises Click for the selected one (052's OperationPickerWrapper runs the selected item's command).
    /// </summary>
    public class OperationPicker : Button
    {
        public static readonly DependencyProperty SelectedMenuItemProperty =
            DependencyProperty.Register("SelectedMenuItem", typeof(MenuItem), typeof(OperationPicker),
                new FrameworkPropertyMetadata(null, OnSelectedMenuItemChanged));

        public OperationPicker()
        {
            ContextMenuOpening += (s, e) =>
            {
                if (ContextMenu != null)
                {
                    ContextMenu.PlacementTarget = this;
                    ContextMenu.Placement = PlacementMode.Bottom;
                }
            };
        }

        /// <summary>The operation a click runs: the item last chosen, or the first of the menu.</summary>
        public MenuItem SelectedMenuItem
        {
            get { return (MenuItem)GetValue(SelectedMenuItemProperty); }
            set { SetValue(SelectedMenuItemProperty, value); }
        }

        protected override void OnClick()
        {
            if (SelectedMenuItem == null && ContextMenu != null)
            {
                foreach (var item in ContextMenu.Items)
                {
                    if (item is MenuItem menuItem)
                    {
                        SelectedMenuItem = menuItem;
                        break;
                    }
                }
            }
            base.OnClick();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The menu is not in this control's tree, so the choices are followed on the menu itself.
            if (e.Property == ContextMenuProperty)
            {
                if (e.OldValue is ContextMenu oldMenu)
                {
                    oldMenu.RemoveHandler(MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClick));
                }
                if (e.NewValue is ContextMenu newMenu)
                {
                    newMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(OnMenuItemClick));
                }
                // A rebuilt menu holds new items: the selection follows the one of the same header.
                var selected = SelectedMenuItem;
                SelectedMenuItem = null;
                if (selected != null && e.NewValue is ContextMenu menu)
                {
                    foreach (var item in menu.Items)
                    {
                        if (item is MenuItem menuItem && Equals(menuItem.Header, selected.Header))
                        {
                            SelectedMenuItem = menuItem;
                            break;
                        }
                    }
                }
            }
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = e.OriginalSource as MenuItem;
            if (menuItem == null || menuItem.HasItems)
            {
                return;
            }
            e.Handled = true;
            SelectedMenuItem = menuItem;
        }

        private static void OnSelectedMenuItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (OperationPicker)d;
            var menuItem = e.NewValue as MenuItem;
            // A header that is an element already has its parent in the menu; only its text form is shown.
            picker.Content = menuItem == null || menuItem.Header is UIElement ? null : menuItem.Header;
            picker.ToolTip = menuItem == null ? null : menuItem.ToolTip;
        }
    }
}
