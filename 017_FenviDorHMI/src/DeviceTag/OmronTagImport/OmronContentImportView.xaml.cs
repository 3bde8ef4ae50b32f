/*
 * Code-behind for the paste-in text view: it loads the XAML layout, handles a command binding that
 * puts clipboard text into tb_Input, and swallows Ctrl+A in that box.
 */
using Caliburn.Micro;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Torvoto.Presentation.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using FenviDor.Macro;
using System.Windows.Input;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    /// <summary>
    /// Interaction logic for OmronContentImportView.xaml
    /// </summary>
    public partial class OmronContentImportView : UserControl
    {
        public OmronContentImportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If text is selected, the selection is replaced by the clipboard text and the command is
        /// marked handled. With no selection, the clipboard text is inserted at the caret
        /// (SelectionStart plus a zero SelectionLength) and e.Handled stays false. When the
        /// clipboard has no text, only a console message is written.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (System.Windows.Clipboard.ContainsText())
            {
                // 获取剪贴板上的文本内容
                string clipboardText = Clipboard.GetText();
                string text = tb_Input.SelectedText;
                // 使用剪贴板上的文本进行粘贴操作
                if (!String.IsNullOrEmpty(text))
                {
                    tb_Input.SelectedText = tb_Input.SelectedText.Replace(text, clipboardText);
                    e.Handled = true;
                }
                else
                {
                    tb_Input.Text = tb_Input.Text.Insert(tb_Input.SelectionStart + tb_Input.SelectionLength, clipboardText);
                }
                tb_Input.Focus();
            }
            else
            {
                Console.WriteLine("剪贴板上没有文本内容。");
            }

        }

        /// <summary>
        /// Only exact Ctrl+A is blocked; Ctrl+Shift+A passes, because Modifiers must equal Control
        /// alone.
        /// </summary>
        private void tb_Input_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        

    }
}
