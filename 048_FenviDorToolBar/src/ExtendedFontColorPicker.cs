/*
 * Connects a colour picker to the font commands. A colour the user picks runs SetFontColor,
 * hovering previews the colour, and cancelling the preview runs the cancel command. The picker's
 * enabled state follows whether SetFontColor can run. SetFontColor(string) lets outside code show
 * a colour without running the command.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using System;
    using System.Windows;
    using System.Windows.Media;
    using Torvoto.Controls;

    public sealed class ExtendedFontColorPicker : FontColorPicker
    {
        static ExtendedFontColorPicker()
        {
            // For this type only, the null option of the base picker defaults to collapsed. A
            // style or a local value can still show it.
            ColorPicker.NullOperationVisibilityProperty.OverrideMetadata(
                typeof(ExtendedFontColorPicker),
                new FrameworkPropertyMetadata(Visibility.Collapsed));
        }

        /// <summary>
        /// Keeps a strong reference to the delegate given to the command's CanExecuteChanged, so
        /// the handler lives as long as this picker.
        /// </summary>
        private readonly EventHandler _canExecuteChangedHandler;

        /// <summary>
        /// True by default. It is false only while SetFontColor(string) assigns SelectedColor.
        /// </summary>
        private bool _isSettingFontColor = true;

        public ExtendedFontColorPicker()
        {
            var canExecuteChangedHandler = new EventHandler(CanExecuteChanged);
            this._canExecuteChangedHandler = canExecuteChangedHandler;
            FontCommands.SetFontColor.CanExecuteChanged += this._canExecuteChangedHandler;
        }

        private void CanExecuteChanged(object sender, EventArgs e)
        {
            // The enabled state is recomputed on each CanExecuteChanged by asking the command
            // whether it can run with the colour currently selected.
            this.IsEnabled = FontCommands.SetFontColor.CanExecute(base.SelectedColor, null);
        }

        protected override void OnColorChecked(Color oldValue, Color newValue)
        {
            base.OnColorChecked(oldValue, newValue);
            // A colour shown through SetFontColor(string) reaches here with the flag false, so no
            // SetFontColor command runs for it.
            if (!_isSettingFontColor)
            {
                return;
            }

            FontCommands.SetFontColor.Execute(newValue, null);
        }

        protected override void OnPreviewColor(Color oldValue, Color newValue)
        {
            base.OnPreviewColor(oldValue, newValue);
            FontCommands.PreviewFontColor.Execute(newValue, null);
        }

        protected override void OnCancelPreviewColor(Color oldValue, Color newValue)
        {
            base.OnCancelPreviewColor(oldValue, newValue);
            FontCommands.CancelPreviewFontColor.Execute(newValue, null);
        }

        public void SetFontColor(string _color)
        {
            // Null or "" becomes Transparent. Other text goes through ColorConverter, so "#FF0000"
            // and "Red" both parse, and text it cannot parse throws.
            Color color = string.IsNullOrEmpty(_color) ? Colors.Transparent : (Color)ColorConverter.ConvertFromString(_color);
            // The flag is cleared only for this assignment. If the base raises OnColorChecked from
            // it, the command is skipped.
            this._isSettingFontColor = false;
            base.SelectedColor = color;
            this._isSettingFontColor = true;
        }
    }
}
