/*
 * A TextBox that accepts only decimal digits. Typed text that is not all digits is rejected in
 * preview. Any change that makes the whole text non-numeric, such as a paste, is undone.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI
{
    public class PasswordTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^\\d+$");  //自定义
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

            // On a mismatch, the span inserted by the first change is removed and the caret goes
            // back to its offset.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^\\d+$");  //自定义
            if (!re.IsMatch(this.Text))
            {
                this.Text = this.Text.Remove(change[0].Offset, change[0].AddedLength);
                this.Select(change[0].Offset, 0);
            }
        }
    }
}
