using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torvoto.Controls
{
    /// <summary>
    /// The address browser's grid of register blocks: each item (a BlockInfo) is shown in an
    /// AddressBlock, and a click on a block raises SelectedBlockChanged with the block as source.
    /// </summary>
    public class AddressGridView : ItemsControl
    {
        public static readonly RoutedEvent SelectedBlockChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedBlockChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AddressGridView));

        public event RoutedEventHandler SelectedBlockChanged
        {
            add { AddHandler(SelectedBlockChangedEvent, value); }
            remove { RemoveHandler(SelectedBlockChangedEvent, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AddressBlock();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is AddressBlock;
        }
    }

    /// <summary>
    /// One block of the grid; its DataContext is the BlockInfo it shows.
    /// </summary>
    public class AddressBlock : ContentControl
    {
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            RaiseEvent(new RoutedEventArgs(AddressGridView.SelectedBlockChangedEvent, this));
        }
    }

    /// <summary>
    /// A block of the grid: the register unit (address number) it stands for.
    /// </summary>
    public class BlockInfo
    {
        public int Index { get; set; }
    }
}
