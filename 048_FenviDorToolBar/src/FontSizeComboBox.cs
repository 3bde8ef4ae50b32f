/*
 * A combo box of font sizes, built the same way as the family box. Choosing an entry runs
 * SetFontSize with the size key as parameter. Hovering an entry calls PreviewFontSize, and closing
 * the list calls CancelPreviewFontSize. SetFontSize(double) lets outside code show a size while
 * CanExcuteCommand reports false.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Csla;
    using ICSharpCode.Core;
    using FenviDor.Models.HMI;
    using FenviDor.Services;

    internal class FontSizeComboBox : PreviewableComboBox
    {
        /// <summary>
        /// True only while SetFontSize assigns SelectedValue.
        /// </summary>
        private bool _isSettingFontSize;

        static FontSizeComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontSizeComboBox), new FrameworkPropertyMetadata(typeof(FontSizeComboBox)));
        }
        public FontSizeComboBox()
        {
            this.Init();
        }
        private void Init()
        {
            this.Command = FontCommands.SetFontSize;
            // The selected value is the pair's key, the size, as the zoom box's is.
            this.SelectedValuePath = "Key";
            // CommandParameter follows SelectedValue, so the command receives the selected pair's
            // double key.
            this.SetBinding(CommandParameterProperty, new Binding(SelectedValueProperty.Name) { Source = this });
            DefaultFontSizeCollection sizes = DefaultFontSizeCollection.Fetch();
            // The blank first entry uses the key -999. Choosing it sends -999 as the parameter.
            Items.Add(new NameValueListBase<double, string>.NameValuePair(-999, string.Empty));
            foreach (var size in sizes)
            {
                Items.Add(size);
            }
        }

        /// <summary>
        /// Unlike the family box, there is no equality check, so every call assigns SelectedValue,
        /// even for the size already shown.
        /// </summary>
        public void SetFontSize(double fontSize)
        {
            this._isSettingFontSize = true;
            try
            {
                SelectedValue = fontSize;
            }
            finally
            {
                this._isSettingFontSize = false;
            }
        }

        /// <summary>
        /// Reports false during SetFontSize, so a size pushed in from outside does not run the
        /// command.
        /// </summary>
        protected override bool CanExcuteCommand()
        {
            if (this._isSettingFontSize)
            {
                return false;
            }

            return base.CanExcuteCommand();
        }

        protected override void ExcutePreviewCommand(object data)
        {
            base.ExcutePreviewCommand(data);
            // Only pairs preview, and the preview receives the size key as a double.
            var nameValuePair = data as NameValueListBase<double, string>.NameValuePair;
            if (nameValuePair != null)
            {
                FontCommands.PreviewFontSize.Execute(nameValuePair.Key, null);
            }
        }

        protected override void ExcuteCancelPreviewCommand()
        {
            base.ExcuteCancelPreviewCommand();
            // The cancel command gets no parameter.
            FontCommands.CancelPreviewFontSize.Execute(null, null);
        }
    }
}
