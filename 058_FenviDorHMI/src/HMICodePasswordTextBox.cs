/*
 * A TextBox that accepts only ASCII letters and digits. Typed input is filtered before it is
 * inserted. Any text change that leaves content outside that set, such as a paste, is undone.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI
{
    public class HMICodePasswordTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");  //自定义
            if (!re.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            // On a mismatch, the text added by the first change is cut out and the caret is put
            // back at that offset.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");  //自定义
            if (!re.IsMatch(this.Text))
            {
                this.Text = this.Text.Remove(change[0].Offset, change[0].AddedLength);
                this.Select(change[0].Offset, 0);
            }
        }
    }
}
