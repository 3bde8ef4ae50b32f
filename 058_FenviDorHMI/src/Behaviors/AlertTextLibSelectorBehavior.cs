/*
 * Filters a ComboBox's text item list as the user types, when the ComboBox carries the attached
 * ComboBoxType value "TextItem". On each non-navigation KeyUp, the text before the caret narrows
 * the view model's TextItemsList. The drop-down is then opened, the typed text and its matching
 * key are restored, and the caret is put back. On LostFocus the full list is reassigned and the
 * key is looked up again. GetChildObject returns its result through the shared _obj field, so
 * every search must be followed at once by a read of _obj; the IsOpenTextLib attached property
 * reassigns the full list when it becomes true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using FenviDor.HMI.Resources;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Behaviors
{
    public class AlertTextLibSelectorBehavior : BehaviorBase<AlertTextLibSelectorBehavior, ComboBox>
    {
        /// <summary>
        /// Only the exact value "TextItem" turns on filtering, list restoring and rebinding; any
        /// other value, or none, leaves the items alone, though the arrow-key handling in KeyUp
        /// still runs.
        /// </summary>
        public static readonly DependencyProperty ComboBoxTypeProperty = DependencyProperty.RegisterAttached(
            "ComboBoxType", typeof(string), typeof(AlertTextLibSelectorBehavior));

        /// <summary>
        /// Registered with a change callback, so rebinding runs only when the value actually
        /// changes; a binding that stays true does not rebind again.
        /// </summary>
        public static readonly DependencyProperty IsOpenTextLibProperty = DependencyProperty.RegisterAttached(
            "IsOpenTextLib", typeof(bool), typeof(AlertTextLibSelectorBehavior), new UIPropertyMetadata(false, IsOpenTextLib));

        /// <summary>
        /// Output slot of GetChildObject; it is not cleared before a search, so when no match is
        /// found it keeps whatever the previous search stored.
        /// </summary>
        private DependencyObject _obj;

        public static string GetComboBoxType(DependencyObject obj)
        {
            return (string)obj.GetValue(ComboBoxTypeProperty);
        }

        public static void SetComboBoxType(DependencyObject obj, string value)
        {
            obj.SetValue(ComboBoxTypeProperty, value);
        }


        public static bool GetIsOpenTextLib(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsOpenTextLibProperty);
        }

        public static void SetIsOpenTextLib(DependencyObject obj, bool value)
        {
            obj.SetValue(IsOpenTextLibProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.KeyUp += this.AssociatedObject_KeyUp;
            this.AssociatedObject.LostFocus += this.AssociatedObject_LostFocus;
        }



        /// <summary>
        /// Acts only on a true new value for a "TextItem" box; setting false does nothing. The
        /// DataContext must be an AlertAndEventItemViewModel, otherwise the as-cast gives null and
        /// reading TextItemsList throws.
        /// </summary>
        private static void IsOpenTextLib(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //もし画面を切り替え、もう一度画面に戻った場合、データを紐づける
            var comboBox = sender as ComboBox;
            if(GetComboBoxType(comboBox) != "TextItem")
                return;
            if ((bool)e.NewValue)
            {
                var textItemCollection = (comboBox.DataContext as AlertAndEventItemViewModel).TextItemsList;
                comboBox.ItemsSource = textItemCollection;
            }
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            var combobox = sender as ComboBox;
            var type = GetComboBoxType(combobox);
            
            // The text is read before ItemsSource is replaced and written back afterwards so the
            // typed text survives the swap; the key is then found by exact, case-sensitive match
            // on Value, and with no match SelectedValue is left as it was.
            var txt = combobox.Text;
            if (type == "TextItem")
            {
                //もともとのデータをスイチング
                var textItemCollection = (combobox.DataContext as AlertAndEventItemViewModel).TextItemsList;
                combobox.ItemsSource = textItemCollection;
                combobox.Text = txt;

                //TextIDの再取得
                var textItemId = textItemCollection.FirstOrDefault(p => p.Value == txt)?.Key;
                if (textItemId != null)
                {
                    combobox.SelectedValue = textItemId;
                }
            }
        }

        private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {
            var combobox = sender as ComboBox;
            // Arrow and Return keys never refilter; Up or Down with nothing selected selects index
            // 0 so stepping through the list starts at the first item.
            if (e != null && (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return))
            {
                if (combobox.SelectedIndex < 0)
                {
                    if (e.Key == Key.Up || e.Key == Key.Down)
                    {
                        combobox.SelectedIndex = 0;
                    }
                }
                return;
            }

            var type = GetComboBoxType(combobox);
            var txt = combobox.Text;
            

            if (type == "TextItem")
            {
                this.GetChildObject<TextBox>(combobox);
                var strInput = string.Empty;
                var textBox = this._obj as TextBox;
                if (textBox != null)
                {
                    // Only the text before the caret is used as the filter; text after the
                    // caret stays in the box.
                    var index = textBox.SelectionStart;
                    // If the caret is reported past the text length the filter stays empty, and
                    // Contains with an empty string keeps every item. Example: text "Pump" with
                    // the caret at 2 gives the filter "Pu".
                    if (txt.Length >= index)
                    {
                        strInput = txt.Substring(0, index);
                    }
                }
                //とりあえず現在入力文字を全て含んでいるもののみ探出す。
                var textList = (combobox.DataContext as AlertAndEventItemViewModel).TextItemsList.Where(p => p.Value.Contains(strInput)).ToList();
                combobox.ItemsSource = textList;
                combobox.IsDropDownOpen = true;
                // The whole typed text, including anything after the caret, is written back after
                // the source swap and then matched exactly against the filtered list to reselect
                // its key.
                combobox.Text = txt;
                //IDを再取得
                var textItemId = textList.FirstOrDefault(p => p.Value == txt)?.Key;
                if (textItemId != null)
                {
                    combobox.SelectedValue = textItemId;
                }
                // The inner TextBox is looked up again after the items and text are replaced, then
                // the caret is put back at the end of the filter text.
                this.GetChildObject<TextBox>(combobox);
                var refreshedTextBox = this._obj as TextBox;

                if (refreshedTextBox != null)
                {
                    // With the filter "Pu" the caret goes to index 2, so the next key press
                    // extends the same prefix.
                    refreshedTextBox.SelectionStart = strInput.Length;
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.KeyUp -= this.AssociatedObject_KeyUp;
            this.AssociatedObject.LostFocus -= this.AssociatedObject_LostFocus;
        }

        /// <summary>
        /// Depth-first search that starts with obj itself: a match is stored and its children are
        /// not visited; otherwise every child subtree is searched without stopping, so the last
        /// match in visit order ends up in _obj.
        /// </summary>
        public void GetChildObject<T>(DependencyObject obj)
            where T : DependencyObject
        {
            var child = obj as T;

            if (child != null)
            {
                this._obj = child;
                return;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var ch = VisualTreeHelper.GetChild(obj, i);
                this.GetChildObject<T>(ch);
            }
        }
    }
}
