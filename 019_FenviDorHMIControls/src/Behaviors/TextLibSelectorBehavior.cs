/*
 * Attaches to a ComboBox and turns it into a filter-as-you-type picker over a
 * TextItemInfoCollection supplied through the attached TextItems property. OnAttached hooks KeyUp
 * and LostFocus, and OnDetaching unhooks them. On each typing key, the handler finds the inner
 * TextBox with GetChildObject, narrows ItemsSource to items whose Name contains the text before
 * the caret, and opens the drop-down. On losing focus, the full collection is put back. Both
 * handlers keep the typed Text and select the item whose Name matches it exactly by setting
 * SelectedValue to its Id.
 */
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FenviDor.HMI.Controls.Behaviors
{
    /// <summary>
    /// TextLibComboBox控件的行为类
    /// </summary>
    public class TextLibSelectorBehavior : BehaviorBase<TextLibSelectorBehavior, ComboBox>
    {
        #region RegisterDependency

        /// <summary>
        /// 文本信息集合
        /// </summary>
        public static readonly DependencyProperty TextItemsProperty = DependencyProperty.RegisterAttached(
            "TextItems", typeof(TextItemInfoCollection), typeof(TextLibSelectorBehavior));

        /// <summary>
        ///  get TextItemsProperty
        /// </summary>
        /// <param name="obj">the element has a TextItemsProperty</param>
        /// <returns>TextItemInfoCollection value</returns>
        public static TextItemInfoCollection GetTextItems(DependencyObject obj)
        {
            return (TextItemInfoCollection)obj.GetValue(TextItemsProperty);
        }

        /// <summary>
        /// set TextItemsProperty
        /// </summary>
        /// <param name="obj">the element has a TextItemsProperty</param>
        /// <param name="value">TextItemInfoCollection value</param>
        public static void SetTextItems(DependencyObject obj, TextItemInfoCollection value)
        {
            obj.SetValue(TextItemsProperty, value);
        }

        #endregion

        /// <summary>
        /// attached method
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.KeyUp += AssociatedObject_KeyUp;
            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
        }

        /// <summary>
        /// lost focus event
        /// </summary>
        /// <param name="sender">object send</param>
        /// <param name="e">RoutedEventArgs e</param>
        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            // The full collection replaces any filtered list left by KeyUp. The text is saved
            // before the swap and written back afterwards so the swap does not leave the box
            // showing something else.
            var txtLib = sender as ComboBox;
            var currentSelectedText = txtLib.Text;
            var itemsSource = GetTextItems(txtLib);
            txtLib.ItemsSource = itemsSource;
            txtLib.Text = currentSelectedText;
            // A match needs Name to equal the text exactly. With no match, SelectedValue is left
            // untouched.
            var selectItem = itemsSource.FirstOrDefault(p => p.Name == currentSelectedText);
            if (selectItem != null)
            {
                txtLib.SelectedValue = selectItem.Id;
            }
        }

        /// <summary>
        /// Set as a side effect by GetChildObject and read right after each call. It is not cleared
        /// before a search, so it keeps its earlier value when no match is found.
        /// </summary>
        DependencyObject _obj;

        /// <summary>
        /// KeyUp event event
        /// </summary>
        /// <param name="sender">object send</param>
        /// <param name="e">KeyEventArgs e</param>
        private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {
            var txtLib = sender as ComboBox;
            // Arrow keys and Return only move through the current list and never refilter it. Up
            // or Down with nothing selected selects the first item so that navigation has a
            // starting point.
            if (e != null && (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return))
            {
                if (txtLib.SelectedIndex < 0 && (e.Key == Key.Up || e.Key == Key.Down))
                {
                    txtLib.SelectedIndex = 0;
                }
                return;
            }
            var currentSelectedText = txtLib.Text;
            // Looks up the editable TextBox in the ComboBox template so the caret position can be
            // read.
            GetChildObject<TextBox>(txtLib);
            string strInput = string.Empty;
            if (_obj is TextBox)
            {
                var textbox = (TextBox)_obj;
                var sstart = textbox.SelectionStart;
                // Guards Substring against a caret index past the end of the text. Only the part
                // before the caret is used as the filter. For example, with Text "Temp1" and the
                // caret at 3, strInput is "Tem".
                if (textbox.Text.Length >= sstart)
                {
                    strInput = textbox.Text.Substring(0, sstart);
                }
            }
            // Uses a substring match, not a prefix match. If the caret is at 0, strInput is empty,
            // and every item passes because Contains("") is true.
            var list = GetTextItems(txtLib).Where(p => p.Name.Contains(strInput)).ToList();
            txtLib.ItemsSource = list;
            txtLib.IsDropDownOpen = true;
            // Puts back the text captured before ItemsSource changed so the user's typing is not
            // overwritten by the new list.
            txtLib.Text = currentSelectedText;
            var selectItem = list.FirstOrDefault(p => p.Name == currentSelectedText);
            if (selectItem != null)
            {
                txtLib.SelectedValue = selectItem.Id;
            }
            // Searches again after the list swap and puts the caret back at the end of the filter
            // prefix, so typing continues where it stopped. In the example above, the caret
            // returns to 3.
            GetChildObject<TextBox>(txtLib);
            var selectText = _obj as TextBox;

            if (selectText != null)
            {
                //设置光标位置
                selectText.SelectionStart = strInput.Length;
            }
        }

        /// <summary>
        /// OnDetaching event
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.KeyUp -= this.AssociatedObject_KeyUp;
            AssociatedObject.LostFocus -= this.AssociatedObject_LostFocus;
        }

        /// <summary>
        /// 获取控件的指定类型子控件
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="obj">需要获取其子控件的控件</param>
        public void GetChildObject<T>(DependencyObject obj) where T : DependencyObject
        {

            // Depth-first walk. A matching node is stored and its children are not searched, but
            // the loop over siblings in the caller keeps running. So when several nodes match,
            // _obj ends up as the last one visited.
            if (obj is T)
            {
                _obj = obj as T;

                return;
            }
            else
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    //因为控件都是继承自visul,所以可以传进来任何控件
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    GetChildObject<T>(child);

                }
            }
        }
    }
}
