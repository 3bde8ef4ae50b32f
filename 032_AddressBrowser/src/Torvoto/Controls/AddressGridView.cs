using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenviDor.AddressBrowser;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;

namespace Torvoto.Controls
{
    /// <summary>
    /// The address browser's grid of register blocks: one BlockInfo a unit of the range MinValue..MaxValue (every
    /// unit when IsListAll, else those an address of Addresses occupies; none without Addresses), numbered in
    /// HexType, each shown in an AddressBlock; a click on a block raises SelectedBlockChanged with the block as source.
    /// </summary>
    public class AddressGridView : ItemsControl
    {
        public static readonly RoutedEvent SelectedBlockChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedBlockChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AddressGridView));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(uint), typeof(AddressGridView), new PropertyMetadata(0u, OnBlocksChanged));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(uint), typeof(AddressGridView), new PropertyMetadata(0u, OnBlocksChanged));
        public static readonly DependencyProperty HexTypeProperty = DependencyProperty.Register("HexType", typeof(HexType), typeof(AddressGridView), new PropertyMetadata(HexType.Dec, OnBlocksChanged));
        public static readonly DependencyProperty AddressesProperty = DependencyProperty.Register("Addresses", typeof(IEnumerable<AddressInfo>), typeof(AddressGridView), new PropertyMetadata(null, OnBlocksChanged));
        public static readonly DependencyProperty IsListAllProperty = DependencyProperty.Register("IsListAll", typeof(bool), typeof(AddressGridView), new PropertyMetadata(false, OnBlocksChanged));

        public uint MinValue { get { return (uint)GetValue(MinValueProperty); } set { SetValue(MinValueProperty, value); } }
        public uint MaxValue { get { return (uint)GetValue(MaxValueProperty); } set { SetValue(MaxValueProperty, value); } }
        public HexType HexType { get { return (HexType)GetValue(HexTypeProperty); } set { SetValue(HexTypeProperty, value); } }
        public IEnumerable<AddressInfo> Addresses { get { return (IEnumerable<AddressInfo>)GetValue(AddressesProperty); } set { SetValue(AddressesProperty, value); } }
        public bool IsListAll { get { return (bool)GetValue(IsListAllProperty); } set { SetValue(IsListAllProperty, value); } }

        public event RoutedEventHandler SelectedBlockChanged
        {
            add { AddHandler(SelectedBlockChangedEvent, value); }
            remove { RemoveHandler(SelectedBlockChangedEvent, value); }
        }

        private static void OnBlocksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AddressGridView)d).ItemsSource = ((AddressGridView)d).CreateBlocks();
        }

        private List<BlockInfo> CreateBlocks()
        {
            if (Addresses == null)
                return null;
            var used = new HashSet<uint>();
            foreach (var position in Addresses.Select(address => address.GetPosition()))
            {
                for (uint i = 0; i < position.Count; i++)
                    used.Add(position.Start + i);
            }
            var indexes = IsListAll
                ? Enumerable.Range(0, MaxValue < MinValue ? 0 : (int)Math.Min(MaxValue - MinValue + 1L, int.MaxValue)).Select(i => MinValue + (uint)i)
                : used.Where(i => i >= MinValue && i <= MaxValue).OrderBy(i => i);
            return indexes.Select(i => new BlockInfo
            {
                Index = (int)i,
                Name = HexType == HexType.Oct ? Convert.ToString(i, 8) : HexType == HexType.Hex ? i.ToString("X") : i.ToString(),
                IsUsed = used.Contains(i)
            }).ToList();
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
    /// A block of the grid: the register unit (address number) it stands for, that number as the register writes
    /// it, and whether an address occupies it.
    /// </summary>
    public class BlockInfo
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public bool IsUsed { get; set; }
    }
}
