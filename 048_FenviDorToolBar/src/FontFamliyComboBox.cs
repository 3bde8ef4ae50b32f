/*
 * A combo box of font family names. Choosing an entry runs SetFontName with the family name as
 * parameter. Hovering an entry in the open list calls PreviewFontName, and closing the list
 * without choosing calls CancelPreviewFontName. SetFontName(string) lets outside code show the
 * current family. While it does, CanExcuteCommand reports false.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Csla;
    using ICSharpCode.Core;
    using FenviDor.Models.HMI;
    using FenviDor.Services;

    internal class FontFamliyComboBox : PreviewableComboBox
    {
        /// <summary>
        /// True only while SetFontName assigns SelectedValue.
        /// </summary>
        private bool _isSettingFontName;

        static FontFamliyComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontFamliyComboBox), new FrameworkPropertyMetadata(typeof(FontFamliyComboBox)));
        }
        public FontFamliyComboBox()
        {
            this.Init();
        }
        private void Init()
        {
            this.Command = FontCommands.SetFontName;
            // The selected value is the pair's key, the family name, as the zoom box's is.
            this.SelectedValuePath = "Key";
            // The parameter is bound to this control's own SelectedValue, so the command receives
            // the selected pair's key.
            this.SetBinding(CommandParameterProperty, new Binding(SelectedValueProperty.Name) { Source = this });
            FontNameCollection families = FontNameCollection.Fetch();
            // The blank first entry has key "", so choosing it sends "" as the parameter.
            Items.Add(new NameValueListBase<string, string>.NameValuePair("", string.Empty));
            foreach (var family in families)
            {
                Items.Add(family);
            }
        }

        public void SetFontName(string fontName)
        {
            // Returns without any change when that name is already shown. The cast gives null when
            // nothing is selected, so SetFontName(null) then does nothing too.
            if ((string)this.SelectedValue == fontName)
            {
                return;
            }
            // The flag makes the command check fail while this programmatic change is made. The
            // finally block clears it even if the assignment throws.
            this._isSettingFontName = true;
            try
            {
                SelectedValue = fontName;
            }
            finally
            {
                this._isSettingFontName = false;
            }
        }

        protected override bool CanExcuteCommand()
        {
            if (this._isSettingFontName)
            {
                return false;
            }

            return base.CanExcuteCommand();

        }

        protected override void ExcutePreviewCommand(object data)
        {
            base.ExcutePreviewCommand(data);
            // data is the hovered item from ItemFromContainer. Only name/value pairs trigger a
            // preview, and the preview receives the family name (Key).
            var nameValuePair = data as NameValueListBase<string, string>.NameValuePair;
            if (nameValuePair != null)
            {
                FontCommands.PreviewFontName.Execute(nameValuePair.Key, null);
            }
        }

        protected override void ExcuteCancelPreviewCommand()
        {
            base.ExcuteCancelPreviewCommand();
            // The cancel command gets no parameter.
            FontCommands.CancelPreviewFontName.Execute(null, null);
        }
    }
}
