/*
 * A check box styled like a toolbar button. It can show a 16-pixel icon, run a command whose
 * parameter is its own checked state, and take its tooltip from a resource key or from the
 * command's text. The overloads with arguments chain into the three-argument constructor; the
 * parameterless one sets none of these.
 */
namespace FenviDor.ToolBar
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;

    internal class ToolBarCheckBox : CheckBox, IStatusUpdate
    {
        /// <summary>
        /// Parsed with StringParser. When present, it takes priority over the command text.
        /// </summary>
        private readonly string _toolTipKey;

        static ToolBarCheckBox()
        {
            // Uses WPF's toolbar check box style key, so the control looks like a toolbar item
            // wherever it is placed.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarCheckBox), new FrameworkPropertyMetadata(System.Windows.Controls.ToolBar.CheckBoxStyleKey));
        }

        public ToolBarCheckBox()
        {

        }

        public ToolBarCheckBox(string iconName)
            : this(iconName, null, null)
        {

        }

        public ToolBarCheckBox(string iconName, string toolTipKey)
            : this(iconName, null, toolTipKey)
        {

        }

        public ToolBarCheckBox(string iconName, ICommand command)
            : this(iconName, command, null)
        {

        }

        public ToolBarCheckBox(string iconName, ICommand command, string toolTipKey)
        {
            this._toolTipKey = toolTipKey;
            // The tooltip still appears when the control is disabled, for example when its command
            // cannot run.
            ToolTipService.SetShowOnDisabled(this, true);
            if (!string.IsNullOrWhiteSpace(iconName))
            {
                var image = PresentationResourceService.GetImage(iconName);
                // The image is fixed at 16 high, and its style comes from a resource reference, so
                // it is resolved from the surrounding resources.
                image.Height = 16;
                image.SetResourceReference(StyleProperty, ICSharpCode.Core.Presentation.ToolBarService.ImageStyleKey);
                this.Content = image;
            }
            if (command != null)
            {
                this.Command = command;
                // The command parameter follows IsChecked, so a click sends the state after the
                // toggle, true or false.
                this.SetBinding(CommandParameterProperty, new Binding(IsCheckedProperty.Name) { Source = this });
            }
            // Runs after the command is set, so the command-text fallback can see it.
            this.UpdateText();
        }

        public void UpdateText()
        {
            // A key such as "${res:...}" is resolved through StringParser. Without a key, only a
            // RoutedUICommand supplies text. A plain ICommand leaves the tooltip unset.
            if (!string.IsNullOrEmpty(this._toolTipKey))
            {
                this.ToolTip = ICSharpCode.Core.StringParser.Parse(this._toolTipKey);
                return;
            }
            var command = this.Command as RoutedUICommand;
            if (command != null)
            {
                this.ToolTip = command.Text;
            }
        }

        /// <summary>
        /// Empty: status needs no refresh here, but IStatusUpdate requires the method.
        /// </summary>
        public void UpdateStatus()
        {
        }
    }
	
}
