/*
 * Code-behind for the ratio input box that rejects any keystroke which would make the box's text
 * non-numeric.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio
{
    /// <summary>
    /// RatioCaculateView.xaml 的交互逻辑
    /// </summary>
    public partial class RatioCaculateView : UserControl
    {
        public RatioCaculateView()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var txt = sender as TextBox;
            // Builds the text the box would hold after this keystroke: the selection is cut, the
            // typed text goes in at the caret, and "0" is appended, so a prefix such as "-" or
            // "1." is tested as "-0" or "1.0".
            var str = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength).Insert(txt.SelectionStart, e.Text) + "0";
            e.Handled = !str.IsNumber();
        }
    }
}
