/*
 * Adds an attached ItemMouseDoubleClicked routed event to Selector controls such as lists.
 * Registering a handler through AddItemMouseDoubleClickedHandler also hooks the control's
 * MouseDoubleClick. When a double click lands inside the container of the selected item, the event
 * is raised from that container and bubbles up to the handlers. Both add and remove ignore
 * elements that are not Selectors.
 */
namespace FenviDor.HMI.Resources.AlertAndEventResource
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls;

    public class ItemDC
    {
        /// <summary>
        /// 表示 ItemMouseDoubleClicked 路由事件。 此字段为只读。
        /// </summary>

        public static readonly RoutedEvent ItemMouseDoubleClickedEvent =
                EventManager.RegisterRoutedEvent("ItemMouseDoubleClicked",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ItemDC));

        /// <summary>
        /// 为 DependencyObject 添加路由事件的处理程序。 
        /// </summary>
        /// <param name="sender">路由事件添加到的元素。</param>
        /// <param name="handler">为路由事件提供处理实例方法。</param>
        public static void AddItemMouseDoubleClickedHandler(DependencyObject sender, RoutedEventHandler handler)
        {
            // The Add and Remove method names follow the WPF attached-event pattern, which lets
            // XAML attach a handler as ItemDC.ItemMouseDoubleClicked.
            Selector itemsCtrl = sender as Selector;
            if (null != itemsCtrl)
            {
                itemsCtrl.MouseDoubleClick += new MouseButtonEventHandler(itemsCtrl_MouseDoubleClick);
                itemsCtrl.AddHandler(ItemMouseDoubleClickedEvent, handler);
            }
        }

        /// <summary>
        /// 移除 DependencyObject 上的路由事件处理程序。 
        /// </summary>
        /// <param name="sender">路由事件添加到的元素。</param>
        /// <param name="handler">为路由事件提供处理实例方法。</param>
        public static void RemoveItemMouseDoubleClickedHandler(DependencyObject sender, RoutedEventHandler handler)
        {
            Selector itemsCtrl = sender as Selector;
            if (null != itemsCtrl)
            {
                itemsCtrl.MouseDoubleClick -= new MouseButtonEventHandler(itemsCtrl_MouseDoubleClick);
                itemsCtrl.RemoveHandler(ItemMouseDoubleClickedEvent, handler);
            }
        }

        private static void itemsCtrl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Selector itemsCtrl = sender as Selector;
            // With no selection there is no item to report, so the double click is dropped.
            if (itemsCtrl.SelectedIndex < 0)
                return;

            // The container can be null when none has been generated for the selected item, and
            // then nothing is raised.
            Control ctrl = itemsCtrl.ItemContainerGenerator.ContainerFromIndex(itemsCtrl.SelectedIndex) as Control;
            if (null == ctrl)
                return;

            //检测是否是选择的项触发了双击
            Point pt = e.GetPosition(ctrl);
            // Double clicks elsewhere in the control, such as on empty space below the items, are
            // ignored even while an item is selected.
            if (!PtInRect(new Rect(new Point(), ctrl.RenderSize), pt))
                return;

            // The event is raised on the item container so it bubbles from the item up to the
            // Selector where the handlers were added.
            ctrl.RaiseEvent(new RoutedEventArgs(ItemMouseDoubleClickedEvent));
        }

        private static bool PtInRect(Rect rect, Point pt)
        {
            // Edges are inclusive, so a point exactly on Right or Bottom still counts as inside.
            return pt.X >= rect.Left && pt.X <= rect.Right && pt.Y >= rect.Top && pt.Y <= rect.Bottom;
        }
    }
}
