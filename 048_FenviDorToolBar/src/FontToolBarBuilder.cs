/*
 * Creates all controls of the font toolbar once, in the constructor: the family and size boxes,
 * the bold, italic and underline check boxes, the colour picker and three alignment check boxes.
 * It then stores delegates on the static FontToolBarService so outside code can push the current
 * font state into these controls. Pushed values change what the controls show without clicking
 * them. BuildItems returns these same instances on every call, with a separator before the
 * alignment group. The service holds one delegate per setting, so the builder constructed last is
 * the one that receives updates.
 */
namespace FenviDor.ToolBar
{
    using FenviDor.Commands;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;
    using FenviDor.Services;

    public class FontToolBarBuilder : IMenuItemBuilder
    {
        /// <summary>
        /// The first six controls are created directly in the constructor. The alignment fields are
        /// assigned by the Init helpers, which the constructor also calls.
        /// </summary>
        private readonly FontFamliyComboBox _fontFamliyComboBox;
        private readonly FontSizeComboBox _fontSizeComboBox;
        private readonly ToolBarCheckBox _boldButton;
        private readonly ToolBarCheckBox _italicButton;
        private readonly ToolBarCheckBox _underlineButton;
        private readonly ExtendedFontColorPicker _colorPicker;
        private ToolBarCheckBox _alignLeftButton;
        private ToolBarCheckBox _alignRightButton;
        private ToolBarCheckBox _alignCenterButton;

        public FontToolBarBuilder()
        {
            this._fontFamliyComboBox = new FontFamliyComboBox();
            this._fontSizeComboBox = new FontSizeComboBox();
            // The command overload of ToolBarCheckBox binds CommandParameter to IsChecked.
            // Clicking bold therefore sends its new checked state.
            this._boldButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_Bold",
                FontCommands.SetFontBold)
            {
                Margin = new Thickness(0, 0, 1, 0)
            };
            this._italicButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_Italic",
                FontCommands.SetFontItalic)
            {
                Margin = new Thickness(0, 0, 1, 0)
            };
            this._underlineButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_Underline",
                FontCommands.SetFontUnderline)
            {
                Margin = new Thickness(0, 0, 1, 0)
            };
            // Underline is created, wired to its command and to the service, and returned by
            // BuildItems, but it starts collapsed.
            this._underlineButton.Visibility = Visibility.Collapsed;
            this._colorPicker = new ExtendedFontColorPicker();
            // Each alignment Click handler reads the other two alignment fields when it runs. All
            // three are assigned here, before any click can happen.
            this.InitTextAlignment();
            this.InitFontToolbarService();
        }

        private void InitTextAlignment()
        {
            InitAlignLeft();
            InitAlignCenter();
            InitAlignRight();
        }

        private void InitAlignRight()
        {
            // These buttons use the tooltip-key overload, so CommandParameter is a fixed
            // TextAlignment and is not bound to IsChecked. Right is the last button and gets no
            // margin.
            this._alignRightButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_RightAlignment",
                "${res:右对齐}")
             {
                 Command = FontCommands.SetTextAlignment,
                 CommandParameter = TextAlignment.Right,
             };
            // Makes the three buttons act as one choice. The checkbox has already toggled when
            // Click fires, so clicking an already checked Right turns it off and this handler
            // turns it back on.
            this._alignRightButton.Click += (sende, e) =>
            {
                this._alignRightButton.IsChecked = true;
                this._alignLeftButton.IsChecked = false;
                this._alignCenterButton.IsChecked = false;
            };
        }

        private void InitAlignCenter()
        {
            this._alignCenterButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_CenterAlignment",
                "${res:居中}")
            {
                Margin = new Thickness(0, 0, 1, 0),
                Command = FontCommands.SetTextAlignment,
                CommandParameter = TextAlignment.Center,
            };
            this._alignCenterButton.Click += (sende, e) =>
            {
                this._alignCenterButton.IsChecked = true;
                this._alignLeftButton.IsChecked = false;
                this._alignRightButton.IsChecked = false;
            };
        }

        private void InitAlignLeft()
        {
            this._alignLeftButton = new ToolBarCheckBox(
                "Icon.FenviDor.Font_LeftAlignment",
                "${res:左对齐}")
            {
                Margin = new Thickness(0, 0, 1, 0),
                Command = FontCommands.SetTextAlignment,
                CommandParameter = TextAlignment.Left,
            };
            this._alignLeftButton.Click += (sende, e) =>
            {
                this._alignLeftButton.IsChecked = true;
                this._alignCenterButton.IsChecked = false;
                this._alignRightButton.IsChecked = false;
            };
        }

        private void InitFontToolbarService()
        {
            // Each lambda captures this builder and replaces whatever delegate the service held
            // before.
            FontToolBarService.SetFontName = (str) => this._fontFamliyComboBox.SetFontName(str);
            FontToolBarService.SetFontSize = (size) => this._fontSizeComboBox.SetFontSize(size);
            // Setting IsChecked in code raises no Click, so bold, italic and underline only change
            // their display here. Their IsChecked-bound CommandParameter still follows.
            FontToolBarService.SetFontBold = (t) => this._boldButton.IsChecked = t;
            FontToolBarService.SetFontItalic = (t) => this._italicButton.IsChecked = t;
            FontToolBarService.SetFontUnderline = (t) => this._underlineButton.IsChecked = t;
            FontToolBarService.SetFontColor = (c) => this._colorPicker.SetFontColor(c);
            // A null alignment unchecks all three buttons. So does Justify, since it matches none
            // of them. Left checks only the left button.
            FontToolBarService.SetTextAlignment = (t) =>
            {
                this._alignLeftButton.IsChecked = t.HasValue && t.Value == TextAlignment.Left;
                this._alignRightButton.IsChecked = t.HasValue && t.Value == TextAlignment.Right;
                this._alignCenterButton.IsChecked = t.HasValue && t.Value == TextAlignment.Center;
            };
        }

        #region IMenuItemBuilder Members

        /// <summary>
        /// build sub items
        /// </summary>
        public ICollection BuildItems(Codon codon, object owner)
        {
            // The same control instances are returned on every call. WPF gives an element only one
            // logical parent, so these belong in a single toolbar.
            return new ArrayList
                {
                    _fontFamliyComboBox,
                    _fontSizeComboBox,
                    _boldButton,
                    _italicButton,
                    _underlineButton,
                    _colorPicker,
                    new Separator(),
                    this._alignLeftButton,
                    this._alignCenterButton,
                    this._alignRightButton,
                };
        }

        #endregion
    }
}
