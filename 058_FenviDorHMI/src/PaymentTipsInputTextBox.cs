/*
 * A TextBox that limits its content to 64 bytes in the system default encoding. Preview input
 * drops any single composition longer than 64 characters. The text-changed check undoes the first
 * change when the encoded byte length goes over 64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI
{
    public class PaymentTipsInputTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            if (e.Text.Length > 64)  //自定义
            {
                e.Handled = true;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            // This counts bytes rather than characters, so a character that takes several bytes in
            // the default encoding uses up more of the 64.
            if (System.Text.Encoding.Default.GetBytes(this.Text).Length > 64)  //自定义
            {
                this.Text = this.Text.Remove(change[0].Offset, change[0].AddedLength);
                this.Select(change[0].Offset, 0);
            }
        }
    }
}
