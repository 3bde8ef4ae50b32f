/*
 * Option page for the pipeline block animation switch only. LoadOptions copies the stored value
 * into the checkbox. SaveOptions writes it back before the base class finishes saving. The two
 * shadow settings are not edited on this page.
 */
using System;
using Torvoto.Annotations;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.Hmi.Options
{
    /// <summary>
    ///     WindowDesignerOptionsPanel.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDesignerOptionsPanel : OptionPanel
    {
        private readonly WindowDesignerOptions _windowDesignerOptions;

        // The host makes the page from the manifest's class name, so it takes its options from IoC.
        public WindowDesignerOptionsPanel() : this(Torvoto.Infrastructure.IoC.Resolve<WindowDesignerOptions>())
        {
        }

        public WindowDesignerOptionsPanel([NotNull] WindowDesignerOptions windowDesignerOptions)
        {
            // Fails early, because the load and save methods read these options without a null
            // check.
            if (windowDesignerOptions == null) throw new ArgumentNullException(nameof(windowDesignerOptions));
            _windowDesignerOptions = windowDesignerOptions;
            InitializeComponent();
        }

        public override void LoadOptions()
        {
            base.LoadOptions();
            UsePipelineBlockAnimationCheckBox.IsChecked = _windowDesignerOptions.UsePipelineBlockAnimation;
        }

        public override bool SaveOptions()
        {
            // An indeterminate (null) checkbox state is saved as false.
            _windowDesignerOptions.UsePipelineBlockAnimation = UsePipelineBlockAnimationCheckBox.IsChecked.GetValueOrDefault();

            return base.SaveOptions();
        }
    }
}
