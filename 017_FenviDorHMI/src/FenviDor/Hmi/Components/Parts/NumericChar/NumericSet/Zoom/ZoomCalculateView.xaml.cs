/*
 * Code-behind for the zoom calculation view, which filters typing in its text boxes so that a
 * keystroke is accepted only if the resulting text still passes the IsNumber check.
 */
namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom
{
    using System.Windows.Controls;
    using System.Windows.Input;

    using Torvoto;

    /// <summary>
    /// Interaction logic for ZoomCalculateView.xaml
    /// </summary>
    public partial class ZoomCalculateView : UserControl
    {
        #region Constructors

        public ZoomCalculateView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var txt = sender as TextBox;
            // The candidate text is the current text with the selection replaced by the typed
            // characters; the trailing "0" makes it end in a digit, so an entry that ends in a
            // sign or separator is judged as if a digit followed.
            var text = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength).Insert(txt.SelectionStart, e.Text) + "0";
            // Setting Handled to true discards the keystroke, leaving the box unchanged.
            e.Handled = !text.IsNumber();
        }

        #endregion
    }
}
