/*
 * A TextBox that commits its Text binding on Enter and reverts it on Escape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class EnterTextBox : TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            Key key = e.Key;
            BindingExpressionBase btw;
            BindingExpressionBase bte;
            switch (key)
            {
                case Key.Return:
                    bte = BindingOperations.GetBindingExpressionBase(this, TextBox.TextProperty);
                    // With no Text binding, Enter only selects the text.
                    if (bte != null) bte.UpdateSource();
                    // Selecting everything lets the next typing replace the value that was just
                    // committed.
                    this.SelectAll();
                    break;
                case Key.Escape:
                    btw = BindingOperations.GetBindingExpressionBase(this, TextBox.TextProperty);
                    // Escape reloads Text from the binding source, which discards uncommitted
                    // edits.
                    if (btw != null) btw.UpdateTarget();
                    break;
            }
        }
    }
}
