using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Controls
{
    /// <summary>
    /// A combo box that tolerates a value missing from its list: while nothing is selected it shows
    /// NullSelectionContent as its text (a font name not installed here, for example). The text box is
    /// read-only, so only the list sets the value.
    /// </summary>
    public class TolerantComboBox : ComboBox
    {
        public static readonly DependencyProperty NullSelectionContentProperty =
            DependencyProperty.Register("NullSelectionContent", typeof(object), typeof(TolerantComboBox),
                new PropertyMetadata(null, (d, e) => ((TolerantComboBox)d).ShowNullSelectionContent()));

        public TolerantComboBox()
        {
            IsEditable = true;
            IsReadOnly = true;
        }

        public object NullSelectionContent
        {
            get { return GetValue(NullSelectionContentProperty); }
            set { SetValue(NullSelectionContentProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ShowNullSelectionContent();
        }

        private void ShowNullSelectionContent()
        {
            if (SelectedItem == null)
                Text = NullSelectionContent == null ? string.Empty : NullSelectionContent.ToString();
        }
    }
}
