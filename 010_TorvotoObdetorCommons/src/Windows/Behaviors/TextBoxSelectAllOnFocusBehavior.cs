/*
 * Selects all text in a text box when it receives keyboard focus, including focus taken by a mouse
 * click, while later clicks on an already focused box place the caret normally. Enabling
 * subscribes three handlers. PreviewGotKeyboardFocus queues a SelectAll at ContextIdle priority.
 * GotKeyboardFocus selects everything and raises the IsFocusing flag, with a reset queued at Input
 * priority. GotMouseCapture, if the flag is still raised, selects all again and releases capture
 * so the click does not collapse the selection. The two non-preview handlers act only on TextBox,
 * so another TextBoxBase gets just the queued SelectAll.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    /// <summary>
    ///     TextBox 选中所有文本
    /// </summary>
    /// <remarks>
    ///     1. mouse clicks fire after the gotkeyboardfocus
    ///     2. clicking a second time after being focused should not select all the text
    ///     3. that's the purpose of using the dirty flag (isFocusing in this example)
    /// </remarks>
    public class TextBoxSelectAllOnFocusBehavior
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(TextBoxSelectAllOnFocusBehavior),
                new UIPropertyMetadata(false, OnSelectAllOnFocusPropertyChanged));

        /// <summary>
        /// Per-box flag that is true from keyboard focus until the queued reset runs or the first
        /// mouse capture consumes it.
        /// </summary>
        public static readonly DependencyProperty IsFocusingProperty =
            DependencyProperty.RegisterAttached(
                "IsFocusing",
                typeof(bool),
                typeof(TextBoxSelectAllOnFocusBehavior),
                new UIPropertyMetadata(false));

        /// <summary>
        /// A typed delegate is needed because Dispatcher.BeginInvoke takes a Delegate, to which a
        /// method group does not convert.
        /// </summary>
        private static OnFocusCompleteDelegate OnFocusCompleteInvoker = OnFocusComplete;

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static bool GetIsFocusing(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusingProperty);
        }

        public static void SetIsFocusing(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusingProperty, value);
        }

        private static void OnSelectAllOnFocusPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            var textBoxBase = dpo as TextBoxBase;
            if (textBoxBase == null)
            {
                return;
            }

            if ((bool)args.NewValue)
            {
                textBoxBase.GotKeyboardFocus += textBox_GotKeyboardFocus;
                textBoxBase.GotMouseCapture += textBox_GotMouseCapture;

                // Removed before adding so this handler is not attached twice to the same box.
                textBoxBase.PreviewGotKeyboardFocus -= OnTextBoxPreviewGotKeyboardFocus;
                textBoxBase.PreviewGotKeyboardFocus += OnTextBoxPreviewGotKeyboardFocus;
            }
            else
            {
                textBoxBase.GotKeyboardFocus -= textBox_GotKeyboardFocus;
                textBoxBase.GotMouseCapture -= textBox_GotMouseCapture;
                textBoxBase.PreviewGotKeyboardFocus -= OnTextBoxPreviewGotKeyboardFocus;
            }
        }

        private static void textBox_GotMouseCapture(object sender, MouseEventArgs e)
        {
            if (!(sender is TextBox tb))
            {
                return;
            }

            if (GetIsFocusing(tb))
            {
                tb.SelectAll();
                // Releasing the capture stops the pressed button from dragging out a new selection
                // over the selected text.
                tb.ReleaseMouseCapture();
                SetIsFocusing(tb, false);
            }
        }

        private static void OnFocusComplete(TextBox txt)
        {
            SetIsFocusing(txt, false);
        }

        private static void textBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(sender is TextBox tb))
            {
                return;
            }

            tb.SelectAll();

            SetIsFocusing(tb, true);

            // The reset is queued rather than done now, so the mouse capture that follows a
            // click-to-focus still sees the flag.
            tb.Dispatcher.BeginInvoke(OnFocusCompleteInvoker, DispatcherPriority.Input, tb);
        }

        private static void OnFocusCompleted(TextBox tb)
        {
            SetIsFocusing(tb, false);
        }

        private static void OnTextBoxPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs keyboardFocusChangedEventArgs)
        {
            var textBoxBase = (TextBoxBase)sender;
            // Assigned to Action for the same reason as OnFocusCompleteInvoker. ContextIdle runs
            // after higher-priority input work, so it selects again any text the focusing click
            // may have collapsed.
            Action selectAction = textBoxBase.SelectAll;
            textBoxBase.Dispatcher.BeginInvoke(selectAction, DispatcherPriority.ContextIdle);
        }

        private delegate void OnFocusCompleteDelegate(TextBox txt);
    }
}
