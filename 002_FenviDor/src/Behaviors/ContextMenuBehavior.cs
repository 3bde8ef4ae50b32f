/*
 * Replaces a WPF element's own context menu with one built by MenuService from the Path dependency
 * property. OnAttached hooks ContextMenuOpening, and the handler passes the element as both owner
 * and parameter. OnDetaching removes the hook, so a detached behavior no longer reacts.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using ICSharpCode.Core.Presentation;

namespace FenviDor.Behaviors
{
    public class ContextMenuBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty PathProperty = DependencyProperty.Register("Path", typeof (String), typeof (ContextMenuBehavior), new FrameworkPropertyMetadata(null));

        public String Path
        {
            get { return (String)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.ContextMenuOpening += OnContextMenuOpening;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.ContextMenuOpening -= OnContextMenuOpening;
        }

        private void OnContextMenuOpening(Object sender, ContextMenuEventArgs e)
        {
            MenuService.ShowContextMenu(this.AssociatedObject, this.AssociatedObject, this.Path);
            // Marking the event handled stops WPF from also opening the element's own ContextMenu.
            e.Handled = true;
        }
    }
}
