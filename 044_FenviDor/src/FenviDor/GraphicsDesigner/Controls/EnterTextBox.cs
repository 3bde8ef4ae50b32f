/*
 * Text box where Escape reloads the text from its bound source, discarding edits, and Return
 * writes the text to the source and selects all of it.
 */
using System.Windows.Data;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Controls
{
    /// <summary>
    /// Replacement for a TextBox
    /// </summary>
    public class EnterTextBox : System.Windows.Controls.TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // If Text has no binding, Escape changes nothing.
                    var bindingExpressionR = BindingOperations.GetBindingExpressionBase(this, TextProperty);
                    if (bindingExpressionR != null) bindingExpressionR.UpdateTarget();
                    break;
                case Key.Return:
                    var bindingExpressionW = BindingOperations.GetBindingExpressionBase(this, TextProperty);
                    if (bindingExpressionW != null) bindingExpressionW.UpdateSource();
                    // Selecting everything after the commit means the next typing replaces the
                    // whole value.
                    SelectAll();
                    break;
                default:
                    break;
            }
        }
    }
}
