/*
 * Trims whitespace from a TextBox's text when it loses focus. A TrimMode other than None hooks
 * LostFocus and None unhooks it. The handler reads the current mode each time and trims the start,
 * the end or both.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class TextBoxLostFocusTrimStringBehavior
    {
        public static readonly DependencyProperty TrimModeProperty =
            DependencyProperty.RegisterAttached(
            "TrimMode"
            , typeof(TextBoxStringTrimMode),
            typeof(TextBoxLostFocusTrimStringBehavior),
            new UIPropertyMetadata(TextBoxStringTrimMode.None, OnTrimModeChanged));

        public static TextBoxStringTrimMode GetTrimMode(DependencyObject obj)
        {
            return (TextBoxStringTrimMode)obj.GetValue(TrimModeProperty);
        }

        public static void SetTrimMode(DependencyObject obj, TextBoxStringTrimMode value)
        {
            obj.SetValue(TrimModeProperty, value);
        }


        private static void OnTrimModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = d as TextBox;
            if (textbox == null)
                return;
            if (!TextBoxStringTrimMode.None.Equals(e.NewValue))
            {
                textbox.LostFocus += tb_LostFocus;
            }
            else
            {
                textbox.LostFocus -= tb_LostFocus;
            }
        }

        private static void tb_LostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null) return;
            var text = textbox.Text;
            if (text == null) return;

            // Read at event time, so switching between two non-None modes takes effect without
            // hooking the event again.
            var mode = GetTrimMode(textbox);

            if (mode == TextBoxStringTrimMode.Both)
            {
                // SetCurrentValue changes the text without replacing a binding on Text with a
                // local value.
                textbox.SetCurrentValue(TextBox.TextProperty, text.Trim());
            }
            else if (mode == TextBoxStringTrimMode.End)
            {
                textbox.SetCurrentValue(TextBox.TextProperty, text.TrimEnd());
            }
            else if (mode == TextBoxStringTrimMode.Start)
            {
                textbox.SetCurrentValue(TextBox.TextProperty, text.TrimStart());
            }
        }
    }
}
