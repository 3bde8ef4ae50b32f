/*
 * Blocks typing and pasting into a TextBox when the text that would result does not match a
 * regular expression. Setting Regex hooks PreviewTextInput and the paste handler, and a null value
 * unhooks them. Both handlers pass the input to Validate, which builds the text as it would be
 * after inserting the input at the caret or over the selection, then tests it against the pattern.
 * Under an active IME the input may already be in the box, so Validate also returns the text with
 * that input removed, and the typing handler writes it back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public static class TextBoxEnforcedRegexValidationBehavior
    {
        /// <summary>
        /// Pattern the whole resulting text is tested against; null disables the behavior.
        /// </summary>
        public static readonly DependencyProperty RegexProperty =
           DependencyProperty.RegisterAttached(
           "Regex",
           typeof(string),
           typeof(TextBoxEnforcedRegexValidationBehavior),
           new UIPropertyMetadata(null, OnEnabledStateChanged));

        public static string GetRegex(DependencyObject source)
        {
            return (string)source.GetValue(RegexProperty);
        }

        public static void SetRegex(DependencyObject source, string value)
        {
            source.SetValue(RegexProperty, value);
        }

        private static void OnClipboardPaste(object sender, DataObjectPastingEventArgs e)
        {
            var tb = sender as TextBox;
            var regex = GetRegex(tb);
            if (regex == null)
            {
                return;
            }
            // Data in the format being pasted is read as a string; data that is not a string, or
            // empty, is let through.
            var clipboardText = e.SourceDataObject.GetData(e.FormatToApply) as string;
            string replaceText;
            if (tb != null && !string.IsNullOrEmpty(clipboardText) && !Validate(tb, clipboardText, out replaceText, regex))
            {
                // Cancelling the command stops the whole paste, so no part of the clipboard text
                // is inserted.
                e.CancelCommand();
            }
        }

        private static void OnEnabledStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;
            // Unhooking before hooking means a changed pattern leaves each TextBox with one
            // subscription per event.
            tb.PreviewTextInput -= tbb_PreviewTextInput;
            DataObject.RemovePastingHandler(tb, OnClipboardPaste);

            if (e.NewValue != null)
            {
                tb.PreviewTextInput += tbb_PreviewTextInput;
                DataObject.AddPastingHandler(tb, OnClipboardPaste);
            }
        }

        /// <summary>
        /// Returns whether the pattern matches the predicted text; replaceText is set only when an
        /// IME is on and the text before the insertion point already ends with the new input.
        /// </summary>
        private static bool Validate(TextBox tb, string newContent, out string replaceText, string regex)
        {
            replaceText = null;
            string nextText;

            if (!string.IsNullOrEmpty(tb.SelectedText))
            {
                var selSt = tb.Text.Substring(0, tb.SelectionStart);
                var selEd = tb.Text.Substring(tb.SelectionStart + tb.SelectionLength,
                                      tb.Text.Length - (tb.SelectionStart + tb.SelectionLength));
                // E.g. text "abcd" with selection start 1 and length 2 gives "a" and "d", and
                // typing "x" predicts "axd".
                nextText = selSt + newContent + selEd;

                if (InputMethod.Current != null && InputMethod.Current.ImeState == InputMethodState.On &&
                    selSt.Length >= newContent.Length &&
                    selSt.Substring(selSt.Length - newContent.Length, newContent.Length) == newContent)
                {
                    // remember that its just test upfront - it can be IME input that is the reason
                    // that you get your value updated - thats why I add it in the replaceText 
                    // that the sender can override the value set in PreviewTextInput
                    replaceText = selSt.Substring(0, selSt.Length - newContent.Length) + selEd;
                }
            }
            else
            {
                var st = tb.Text.Substring(0, tb.CaretIndex);
                var ed = tb.Text.Substring(tb.CaretIndex, tb.Text.Length - tb.CaretIndex);
                nextText = st + newContent + ed;

                if (InputMethod.Current != null && InputMethod.Current.ImeState == InputMethodState.On
                    && st.Length >= newContent.Length
                    && st.Substring(st.Length - newContent.Length, newContent.Length) == newContent)
                {
                    replaceText = st.Substring(0, st.Length - newContent.Length) + ed;
                }
            }
            // Match finds the pattern anywhere in the text, so only anchors inside the pattern
            // make it cover the whole value. The pattern is parsed again on each call.
            var reg = new System.Text.RegularExpressions.Regex(regex);
            var m = reg.Match(nextText);
            if (m.Success)
            {
                return true;
            }
            return false;
        }
        private static void tbb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var tb = sender as TextBox;
            var regex = GetRegex(tb);
            if (regex == null)
            {
                return;
            }
            string replaceText;
            if (tb != null && !Validate(tb, e.Text, out replaceText, regex))
            {
                if (replaceText != null)
                {
                    var currentCaret = tb.CaretIndex;
                    // The text is reset to its state without the IME input, and the caret moves
                    // back by the input length; e.g. caret 5 and input "ab" give 3.
                    tb.Text = replaceText;
                    tb.CaretIndex = currentCaret - e.Text.Length;
                }
                // Marking the event handled keeps the rejected input out of the box.
                e.Handled = true;
            }
        }

    }

}
