/*
 * Option page that shows the saved new-window position as two radio buttons and writes the choice
 * back. LoadOptions maps the stored integer onto the buttons, and SaveOptions turns the buttons
 * back into 0 or 1 and hands that value to both the options store and OptionManager.
 */
using System;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Annotations;
using FenviDor.Basic;

namespace FenviDor.Hmi.Options
{
    public partial class NewWindowPositionOptionsPanel : OptionPanel
    {
        private readonly NewWindowPositionOptions newWindowPositionOptions;

        // The host makes the page from the manifest's class name, so it takes its options from IoC.
        public NewWindowPositionOptionsPanel() : this(Torvoto.Infrastructure.IoC.Resolve<NewWindowPositionOptions>())
        {
        }

        public NewWindowPositionOptionsPanel([NotNull] NewWindowPositionOptions newWindowPositionOptions)
        {
            if (newWindowPositionOptions == null) throw new ArgumentNullException("newWindowPositionOptions");

            this.newWindowPositionOptions = newWindowPositionOptions;

            InitializeComponent();
        }

        public override void LoadOptions()
        {
            base.LoadOptions();
            // Only 1 selects Right; 0 and any other stored value fall back to Left.
            if (newWindowPositionOptions.NewWindowPosition != 1)
            {
                NewWindowPositionLeft.IsChecked = true;
            }
            else
            {
                NewWindowPositionRight.IsChecked = true;
            }
        }

        public override bool SaveOptions()
        {
            // A null IsChecked counts as unchecked, so it saves 0 (Left).
            newWindowPositionOptions.NewWindowPosition = NewWindowPositionRight.IsChecked.GetValueOrDefault() ? 1 : 0;
            OptionManager.Instance.NewWindowPosition = newWindowPositionOptions.NewWindowPosition;
            return base.SaveOptions();
        }
    }
}
