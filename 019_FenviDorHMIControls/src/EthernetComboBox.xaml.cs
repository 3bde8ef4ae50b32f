/*
 * Wraps an inner combo box that lists one entry per Ethernet port and mirrors its selection into a
 * bindable SelectedValue. Setting EthernetNum rebuilds the entry list, and FLink switches the
 * inner combo box on or off. SelectedValue and the inner selection are kept in step in both
 * directions. Two flags stop each direction of that sync from echoing back through the other.
 */
#region

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace FenviDor.HMI.Controls
{
    /// <summary>
    ///     Interaction logic for EthernetComboBox.xaml
    /// </summary>
    public partial class EthernetComboBox : UserControl
    {
        public static readonly DependencyProperty EthernetNumProperty =
            DependencyProperty.Register("EthernetNum", typeof (int),
                typeof (EthernetComboBox));

        public static readonly DependencyProperty FLinkProperty =
            DependencyProperty.Register("FLink", typeof (int), typeof (EthernetComboBox));

        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof (int), typeof (EthernetComboBox));

        /// <summary>
        /// While false, a SelectedValue change is not pushed to the inner combo box, because that
        /// change came from it.
        /// </summary>
        private bool triggerPropertyChangedEvent;
        /// <summary>
        /// While false, the inner selection change is not copied back, because it was caused by
        /// SelectedValue.
        /// </summary>
        private bool triggerSelectionChangedEvent;

        public EthernetComboBox()
        {
            InitializeComponent();
            triggerSelectionChangedEvent = true;
            triggerPropertyChangedEvent = true;

            Items = new List<KeyValuePair<int, string>>();
            // Removing the handler before adding it keeps it attached exactly once.
            EthernetItems.SelectionChanged -= EthernetItems_SelectionChanged;
            EthernetItems.SelectionChanged += EthernetItems_SelectionChanged;
        }

        public int EthernetNum
        {
            get { return (int) GetValue(EthernetNumProperty); }
            set { SetValue(EthernetNumProperty, value); }
        }

        public int FLink
        {
            get { return (int) GetValue(FLinkProperty); }
            set { SetValue(FLinkProperty, value); }
        }

        public int SelectedValue
        {
            get { return (int) GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public List<KeyValuePair<int, string>> Items { get; private set; }

        private void EthernetItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check skips moments with nothing selected, such as when the list is
            // cleared.
            if (triggerSelectionChangedEvent && EthernetItems.SelectedValue != null)
            {
                triggerPropertyChangedEvent = false;
                SelectedValue = (int) EthernetItems.SelectedValue;
                triggerPropertyChangedEvent = true;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == EthernetNumProperty.Name)
                RefreshItems();
            else if (e.Property.Name == FLinkProperty.Name)
            {
                // The list is usable only when FLink is 0, so FLink 1 locks the current choice.
                EthernetItems.IsEnabled = FLink == 0;
            }
            else if (e.Property.Name == SelectedValueProperty.Name && triggerPropertyChangedEvent)
            {
                triggerSelectionChangedEvent = false;
                // This assignment raises SelectionChanged, which would otherwise write
                // SelectedValue again.
                EthernetItems.SelectedValue = SelectedValue;
                triggerSelectionChangedEvent = true;
            }
        }

        private void RefreshItems()
        {
            Items.Clear();
            for (var index = 0; index < EthernetNum; index++)
            {
                // Keys are zero-based and labels one-based, so EthernetNum 3 gives (0, "Ethernet
                // 1"), (1, "Ethernet 2") and (2, "Ethernet 3").
                Items.Add(new KeyValuePair<int, string>(index, "Ethernet " + (index + 1)));
            }

            // The same list instance is reassigned after clearing; Items is a plain List, so the
            // view is refreshed explicitly for the combo box to learn of changes.
            EthernetItems.ItemsSource = Items;
            EthernetItems.Items.Refresh();

            // Choosing the first entry goes through the selection handler, which sets
            // SelectedValue to its key.
            if (Items.Count > 0)
                EthernetItems.SelectedIndex = 0;
        }
    }
}
