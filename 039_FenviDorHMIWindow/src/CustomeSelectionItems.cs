/*
 * An attached property that keeps a multi-select ListBox, whose items are pairs of window effect
 * type and display name, in two-way sync with an HMIWindowEffectCollection. Setting the property
 * rebuilds the ListBox selection from the collection and then attaches a SelectionChanged handler.
 * After that, each selection the user makes adds or removes effect items in the same collection.
 * The pairs put into SelectedItems come from
 * HMIWindowEffctNameValuePairCollection.SetSelectedItem, which uses the same type-to-name mapping
 * as its GetDataSource list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Window;

namespace  FenviDor.HMI.Window
{
    public class CustomeSelectionItems
    {

        /// <summary>
        /// Typed as HMIWindowEffectCollection; every change goes through OnSelectedItemsChanged,
        /// which does all the wiring.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(HMIWindowEffectCollection), typeof(CustomeSelectionItems),
                                                new PropertyMetadata(OnSelectedItemsChanged));

        /// <summary>
        /// Returns the attached collection through its
        /// ObservableCollection&lt;HMIWindowEffectItem&gt; base type, or null when the property was
        /// never set.
        /// </summary>
        public static ObservableCollection<HMIWindowEffectItem> GetSelectedItems(DependencyObject obj)
        {
            return (HMIWindowEffectCollection)obj.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject obj, HMIWindowEffectCollection value)
        {
            obj.SetValue(SelectedItemsProperty, value);
        }

        public static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listBox = d as ListBox;
            // Only a ListBox in SelectionMode.Multiple is synced; on any other element the value
            // is stored and nothing more happens.
            if (listBox == null || listBox.SelectionMode != SelectionMode.Multiple) return;

            // Detaching before reattaching stops the handler from being subscribed twice when one
            // collection replaces another.
            if (e.OldValue != null)
            {
                listBox.SelectionChanged -= OnlistBoxSelectionChanged;
            }

            var newItems = e.NewValue as HMIWindowEffectCollection;
            // The handler is detached at this point, so clearing and refilling the selection does
            // not write back into either collection.
            listBox.SelectedItems.Clear();
            if (newItems == null) return;
            foreach (var item in newItems)
            {
                listBox.SelectedItems.Add(HMIWindowEffctNameValuePairCollection.SetSelectedItem(item));
            }
            // Subscribing only after the fill means the Add calls above are not echoed back into
            // newItems.
            listBox.SelectionChanged += OnlistBoxSelectionChanged;
        }

        private static void OnlistBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItems = GetSelectedItems(sender as DependencyObject);

            // Added items must be KeyValuePair<HMIWindowEffectType, string>; an effect item is
            // created only when none of that type exists yet, so a type is never added twice.
            foreach (KeyValuePair<HMIWindowEffectType, string> item in e.AddedItems)
            {
                if (selectedItems.All(selected => selected.EffectType != item.Key))
                    selectedItems.Add(HMIWindowEffectItem.CreateAsChild(item.Key));
            }

            foreach (KeyValuePair<HMIWindowEffectType, string> item in e.RemovedItems)
            {
                // ToList copies the matches first, since removing from selectedItems while the
                // Where query is still enumerating it would break the enumeration; every item of
                // the removed type goes.
                foreach (var select in selectedItems.Where(selected => selected.EffectType == item.Key).ToList())
                {
                    selectedItems.Remove(select);
                }
            }
        }
    }
}
